/*
 * Draws a TextAsset's text as a label through a GUI matrix from ScreenManager. ChangeGuiMatrix,
 * reached through ScreenManagerGui's SendMessage, replaces the matrix on resize.
 */
using System;
using UnityEngine;

[Serializable]
public partial class VersionDisplay : MonoBehaviour
{
	public TextAsset itsVersionText;
	public GUIStyle itsVersionStyle;
	string itsVersionString;
	Rect itsVersionRect;
	Matrix4x4 itsGuiMatrix;
	public VersionDisplay()
	{
	}
	public virtual void Start()
	{
		itsVersionString = itsVersionText.text;
		// Given in standard-resolution pixels, which the matrix scales and offsets onto the real
		// screen.
		itsVersionRect = new Rect(10, 575, 200, 20);
		//GuiMatrixは全て同じもらうものを指定
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1.0f, 0.0f);
	}
	public virtual void OnGUI()
	{
		GUI.matrix = itsGuiMatrix;
		GUI.Label(itsVersionRect, itsVersionString, itsVersionStyle);
	}
	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}

	public virtual void Main()
	{
	}
}
