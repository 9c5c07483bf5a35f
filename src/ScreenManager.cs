/*
 * Keeps the game laid out for a fixed standard resolution as the window size changes. Awake
 * records the standard size and computes state for it. The Start coroutine polls the screen size
 * every 0.1 seconds, and on each change it recomputes the aspect scale and the GUI scale, offset
 * and view into static fields. It then pushes the scale to every ScreenManagerCamera and a new GUI
 * matrix to every ScreenManagerGui. The static getters expose the same state, which all instances
 * share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public partial class ScreenManager : MonoBehaviour
{
	public int itsStandardWidth;
	public int itsStandardHeight;
	[NonSerialized]
	static float itsAspectScale;
	[NonSerialized]
	static float itsGuiScale;
	[NonSerialized]
	static Vector2 itsGuiOffset;
	[NonSerialized]
	static Vector2 itsGuiView;
	[NonSerialized]
	static Vector2 itsStandardSize;
	[NonSerialized]
	static Vector2 itsCurrentSize;
	Camera itsCamera;
	int itsCurrentWidth;
	int itsCurrentHeight;
	float itsCurrentAspect;
	float itsStandardAspect;
	public ScreenManager()
	{
	}
	static ScreenManager()
	{
	}
	public virtual void Awake()
	{
		itsCamera = GetComponent<Camera>();
		itsStandardSize = new Vector2((float)itsStandardWidth, (float)itsStandardHeight);
		// Aspect is width over height times 90, and the factor cancels in itsAspectScale.
		itsStandardAspect = 90.0f * itsStandardWidth / itsStandardHeight;
		// Starting from the standard size means the first poll in Start sees any real difference
		// and broadcasts it.
		itsCurrentWidth = itsStandardWidth;
		itsCurrentHeight = itsStandardHeight;
		SetupAspect();
	}
	public virtual IEnumerator Start()
	{
		ScreenManagerCamera[] theScreenManagerCameras = null;
		ScreenManagerCamera theScreenManagerCamera = null;
		ScreenManagerGui[] theScreenManagerGuis = null;
		while (true)
		{
			if (itsCurrentWidth != Screen.width || itsCurrentHeight != Screen.height)
			{
				itsCurrentWidth = Screen.width;
				itsCurrentHeight = Screen.height;
				SetupAspect();
				theScreenManagerCameras = (ScreenManagerCamera[])(object)UnityEngine.Object.FindObjectsOfType(typeof(ScreenManagerCamera));
				if (theScreenManagerCameras != null)
				{
					//各カメラにアスペクトを渡す
					foreach (ScreenManagerCamera item in theScreenManagerCameras)
					{
						theScreenManagerCamera = item;
						theScreenManagerCamera.ChangeAspect(itsAspectScale);
					}
				}
				theScreenManagerGuis = (ScreenManagerGui[])(object)UnityEngine.Object.FindObjectsOfType(typeof(ScreenManagerGui));
				if (theScreenManagerGuis != null)
				{
					int index = 0;
					ScreenManagerGui[] guis = theScreenManagerGuis;
					int count = guis.Length;
					while (index < count)
					{
						//GuiMatrixを更新する
						guis[index].ChangeMatrix(GetGuiMatrix(Vector2.zero, 1.0f, 0.0f));
						index++;
					}
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
	void SetupAspect()
	{
		float relativeWidth = default(float);
		itsCurrentAspect = 90.0f * itsCurrentWidth / itsCurrentHeight;
		// For example, a standard 800x600 on a 1600x900 screen gives 1.778 / 1.333, about 1.333,
		// meaning the screen is wider.
		itsAspectScale = itsCurrentAspect / itsStandardAspect;
		itsCurrentSize = new Vector2((float)itsCurrentWidth, (float)itsCurrentHeight);
		// This is exact float equality, so only identical ratios skip the camera and keep the full
		// view.
		if (itsAspectScale == 1)
		{
			//アスペクト比が同じならカメラを無効とする
			if ((bool)((UnityEngine.Object)itsCamera))
			{
				((Behaviour)itsCamera).enabled = false;
			}
			itsGuiScale = 1.0f * itsCurrentWidth / itsStandardWidth;
			itsGuiOffset = Vector2.zero;
			itsGuiView = Vector2.one;
		}
		else
		{
			if ((bool)((UnityEngine.Object)itsCamera))
			{
				//アスペクト比が異なる場合カメラを有効化する
				((Behaviour)itsCamera).enabled = true;
			}
			if (!(1 >= itsAspectScale))
			{
				// On a wider screen the GUI scales by height: 900/600 = 1.5, relative width
				// 800*1.5/1600 = 0.75, so the offset x is 0.125 and the GUI sits in the middle
				// 75%.
				itsGuiScale = 1.0f * itsCurrentHeight / itsStandardHeight;
				relativeWidth = itsStandardWidth * itsGuiScale / itsCurrentWidth;
				itsGuiOffset = new Vector2((1 - relativeWidth) / 2, 0.0f);
				itsGuiView = new Vector2(relativeWidth, 1.0f);
			}
			else
			{
				itsGuiScale = 1.0f * itsCurrentWidth / itsStandardWidth;
				// On a taller screen the GUI scales by width, and this value is the relative
				// height, used for y.
				relativeWidth = itsStandardHeight * itsGuiScale / itsCurrentHeight;
				itsGuiOffset = new Vector2(0.0f, (1 - relativeWidth) / 2);
				itsGuiView = new Vector2(1.0f, relativeWidth);
			}
		}
	}
	public static float GetAspectScale()
	{
		//アスペクトの調整を返す
		return itsAspectScale;
	}
	public static Matrix4x4 GetGuiMatrix(Vector2 thePosition, float theSize, float theAngle)
	{
		Vector3 position = default(Vector3);
		Quaternion rotation = default(Quaternion);
		Vector3 scale = default(Vector3);
		// itsGuiScale is 0 until SetupAspect has run, and in that case the fallback stretches each
		// axis by the screen-to-standard ratio.
		if (!(0.0f >= itsGuiScale))
		{
			// thePosition is a 0..1 point in the standard view mapped into screen pixels, so (0,
			// 0) with offset 0.125 on a 1600-wide screen lands at x 200.
			position = Vector3.Scale(itsCurrentSize, itsGuiOffset + Vector2.Scale(thePosition, itsGuiView));
			rotation = Quaternion.Euler(0.0f, 0.0f, theAngle);
			scale = new Vector3(itsGuiScale, itsGuiScale, 1.0f) * theSize;
		}
		else
		{
			position = Vector3.zero;
			rotation = Quaternion.Euler(0.0f, 0.0f, theAngle);
			scale = new Vector3(1.0f * Screen.width / itsStandardSize.x, 1.0f * Screen.height / itsStandardSize.y, 1.0f) * theSize;
		}
		return Matrix4x4.TRS(position, rotation, scale);
	}

	public virtual void Main()
	{
	}
}
