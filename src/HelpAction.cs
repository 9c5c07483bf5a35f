/*
 * Draws paged help text over a backdrop whenever the help camera is enabled. Its close button
 * disables that camera, which ends the controller's help wait. Pages come from the text assets in
 * array order.
 */
using System;
using UnityEngine;

[Serializable]
public class HelpAction : MonoBehaviour
{
	public TextAsset[] itsHelpTexts;
	
	public Texture itsBackdrop;
	
	public GUIStyle itsTextStyle;
	
	public GUIStyle itsButtonStyle;
	
	private GameObject itsCamera;
	
	private int itsCurrentPage;
	
	private Matrix4x4 itsGuiMatrix;
	
	public HelpAction()
	{
	}
	
	public virtual void Awake()
	{
		// Only Awake resets the page, so reopening help shows the last page viewed.
		itsCurrentPage = 0;
	}
	
	public virtual void Start()
	{
		itsCamera = GameObject.Find("HelpCamera");
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
	}
	
	public virtual void OnGUI()
	{
		if (((Camera)itsCamera.GetComponent<Camera>()).enabled)
		{
			GUI.matrix = itsGuiMatrix;
			GUI.depth = 0;
			GUI.BeginGroup(new Rect((float)9, (float)7, (float)782, (float)586), string.Empty);
			GUI.DrawTexture(new Rect((float)0, (float)0, (float)782, (float)586), itsBackdrop);
			GUI.Label(new Rect((float)10, (float)10, (float)762, (float)536), itsHelpTexts[itsCurrentPage].text, itsTextStyle);
			// Back buttons appear only past the first page, so the index never drops below 0.
			if (0 < itsCurrentPage)
			{
				if (GUI.Button(new Rect((float)10, (float)546, (float)120, (float)30), "最初のページ", itsButtonStyle))
				{
					itsCurrentPage = 0;
				}
				if (GUI.Button(new Rect((float)150, (float)546, (float)120, (float)30), "前のページ", itsButtonStyle))
				{
					itsCurrentPage--;
				}
			}
			// Forward buttons appear only before the last page, so with three pages, index 2 shows
			// neither.
			if (itsCurrentPage < itsHelpTexts.Length - 1)
			{
				if (GUI.Button(new Rect((float)512, (float)546, (float)120, (float)30), "次のページ", itsButtonStyle))
				{
					itsCurrentPage++;
				}
				if (GUI.Button(new Rect((float)652, (float)546, (float)120, (float)30), "最後のページ", itsButtonStyle))
				{
					itsCurrentPage = itsHelpTexts.Length - 1;
				}
			}
			// Disabling the camera hides this panel from the next frame on and lets the
			// controller's HelpSequence return.
			if (GUI.Button(new Rect((float)290, (float)546, (float)202, (float)30), "閉じる", itsButtonStyle))
			{
				((Camera)itsCamera.GetComponent<Camera>()).enabled = false;
			}
			GUI.EndGroup();
		}
	}
	
	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}
}
