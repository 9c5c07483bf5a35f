/*
 * Queues screenshots. The static Capture raises a shared pending count, and the registered
 * instance takes one from it on each LateUpdate and saves a PNG at the end of that frame. Because
 * the count and instance are static, only the most recently awakened instance captures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public partial class ScreenCapture : MonoBehaviour
{
	[NonSerialized]
	static ScreenCapture itsInstance;
	[NonSerialized]
	static int itsCaptureCount;
	public ScreenCapture()
	{
	}
	[NonSerialized]
	static string itsCapturePath = string.Empty;
	public virtual void Awake()
	{
		//デスクトップに保存
		if (itsCapturePath == string.Empty)
		{
			// Used as a file-name prefix, so frame 120 is saved as ScreenShot120.png in the
			// Desktop folder.
			itsCapturePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/ScreenShot";
		}
		itsInstance = this;
	}
	public virtual void LateUpdate()
	{
		//itsCaptureCountが1以上ならキャプチャを行う
		if (((UnityEngine.Object)itsInstance == (UnityEngine.Object)this) && 0 < itsCaptureCount)
		{
			itsCaptureCount--;
			StartCoroutine(CaptureSequence());
		}
	}
	public virtual IEnumerator CaptureSequence()
	{
		//フレームの終わりまで待機
		yield return new WaitForEndOfFrame();
		// Fully qualified because this class hides Unity's own ScreenCapture.
		UnityEngine.ScreenCapture.CaptureScreenshot(itsCapturePath + UnityEngine.Time.frameCount.ToString() + ".png");
	}
	public static void Capture(int theFrames)
	{
		// Takes the larger value rather than adding, so Capture(3) while 5 are pending leaves 5.
		itsCaptureCount = Mathf.Max(theFrames, itsCaptureCount);
	}

	public virtual void Main()
	{
	}
}
