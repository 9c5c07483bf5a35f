/*
 * Forwards a GUI matrix by SendMessage to any ChangeGuiMatrix method on the same GameObject, and a
 * missing receiver is not an error.
 */
using System;
using UnityEngine;

[Serializable]
public partial class ScreenManagerGui : MonoBehaviour
{
	public ScreenManagerGui()
	{
	}
	public virtual void ChangeMatrix(Matrix4x4 theGuiMatrix)
	{
		SendMessage("ChangeGuiMatrix", theGuiMatrix, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Main()
	{
	}
}
