/*
 * Fits this camera's viewport to the standard aspect inside the current screen, with bars on the
 * sides or top and bottom, then nests a base rect inside that area. Awake takes the inspector rect
 * as the base, Start reads the scale from ScreenManager, ScreenManager calls ChangeAspect on
 * resize, and ChangeRect replaces the base and reapplies it.
 */
using System;
using UnityEngine;

[Serializable]
public partial class ScreenManagerCamera : MonoBehaviour
{
	Camera itsCamera;
	Rect itsCameraRect;
	Rect itsBaseRect;
	float itsAspectScale;
	public ScreenManagerCamera()
	{
	}
	public virtual void Awake()
	{
		itsCamera = GetComponent<Camera>();
		itsCameraRect = itsCamera.rect;
		itsBaseRect = itsCameraRect;
	}
	public virtual void Start()
	{
		//スクリーンのアスペクトの調整係数を受け取る
		itsAspectScale = ScreenManager.GetAspectScale();
		ChangeAspect(itsAspectScale);
	}
	public virtual void ChangeRect(Rect theValue)
	{
		itsBaseRect = theValue;
		ChangeAspect(itsAspectScale);
	}
	public virtual void ChangeAspect(float theScale)
	{
		itsAspectScale = theScale;
		if (itsAspectScale == 1)
		{
			// At equal aspect the base rect is used unchanged, not fitted.
			itsCameraRect = itsBaseRect;
		}
		else
		{
			if (!(1 >= itsAspectScale))
			{
				itsCameraRect.y = 0.0f;
				itsCameraRect.height = 1.0f;
				// A scale of 1.333 gives width 0.75 and x 0.125.
				itsCameraRect.width = 1 / itsAspectScale;
				itsCameraRect.x = (1 - itsCameraRect.width) / 2;
			}
			else
			{
				//現在のゲームスクリーンの幅で設定されているのでそれを基準にして高さを調整
				itsCameraRect.x = 0.0f;//Rect大きさの原点座標
				itsCameraRect.width = 1.0f;
				itsCameraRect.height = itsAspectScale;//縦横比
				itsCameraRect.y = (1 - itsCameraRect.height) / 2;//カメラの原点座標
			}
			//↓新たに追加で調整するもの
			if (itsBaseRect != new Rect(0.0f, 0.0f, 1.0f, 1.0f))
			{
				//調整後の値に対して追加で調整を行う
				itsCameraRect.x = itsCameraRect.x + itsBaseRect.x * itsCameraRect.width;
				itsCameraRect.y = itsCameraRect.y + itsBaseRect.y * itsCameraRect.height;
				itsCameraRect.width = itsCameraRect.width * itsBaseRect.width;
				itsCameraRect.height = itsCameraRect.height * itsBaseRect.height;
			}
		}
		//調整した値での画面領域
		itsCamera.rect = itsCameraRect;
	}

	public virtual void Main()
	{
	}
}
