/*
 * Spins and slides a cube that shows the remaining game time. Start ramps the spin up to 180
 * degrees per second, and Update applies the spin plus any seek motion. SeekPosX glides the cube
 * to a target x, while MovePosX snaps it there and sets the count. OnGUI draws that count beside
 * the cube only while the count is zero or more.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CubeMotor : MonoBehaviour
{
	public GUIStyle itsTimeStyle;
	
	private Transform itsTransform;
	
	private Camera itsMainCamera;
	
	private float itsBasePosX;
	
	private float itsTargetPosX;
	
	private float itsSeekSpeed;
	
	private bool isSeeking;
	
	private int itsRemainTime;
	
	private float itsTurnSpeed;
	
	private Matrix4x4 itsGuiMatrix;
	
	public CubeMotor()
	{
	}
	
	public virtual void Awake()
	{
		itsTransform = transform;
		itsBasePosX = itsTransform.position.x;
		isSeeking = false;
		itsRemainTime = -1;
		itsTurnSpeed = 0;
	}
	
	public virtual IEnumerator Start()
	{
		itsMainCamera = Camera.main;
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		yield return new WaitForSeconds(0.3f);
		while (itsTurnSpeed < 180)
		{
			yield return null;
			// The spin rises by 180 per second, so after the 0.3 s delay it reaches full speed in
			// about one second.
			itsTurnSpeed += 180 * Time.deltaTime;
		}
		itsTurnSpeed = 180;
	}
	
	public virtual void Update()
	{
		itsTransform.RotateAround(itsTransform.position, Vector3.up, itsTurnSpeed * Time.deltaTime);
		if (isSeeking)
		{
			itsTransform.Translate(Vector3.right * itsSeekSpeed * Time.deltaTime, Space.World);
		}
	}
	
	public virtual void OnGUI()
	{
		if (0 <= itsRemainTime)
		{
			GUI.matrix = itsGuiMatrix;
			GUI.Label(new Rect(itsMainCamera.WorldToViewportPoint(itsTransform.position).x * 800 + 15, (float)43, (float)15, (float)15), itsRemainTime.ToString(), itsTimeStyle);
		}
	}
	
	public virtual IEnumerator SeekPosX(float theRate)
	{
		itsTargetPosX = itsBasePosX + (3 * theRate);
		// The cube moves one unit per second toward the target, and a target equal to the current
		// x counts as leftward.
		itsSeekSpeed = ((0 >= (itsTargetPosX - transform.position.x)) ? -1 : 1);
		isSeeking = true;
		// Dividing by the signed speed gives the seconds still to travel, which stay positive
		// while the cube is short of the target. Polling ends within 0.04 s of arrival or after an
		// overshoot, and then x is snapped exactly.
		while (0.04f < ((itsTargetPosX - itsTransform.position.x) / itsSeekSpeed))
		{
			yield return new WaitForSeconds(0.1f);
		}
		isSeeking = false;
		Vector3 position = itsTransform.position;
		position.x = itsTargetPosX;
		itsTransform.position = position;
	}
	
	public virtual void MovePosX(float theRate, int theRemainTime)
	{
		itsRemainTime = theRemainTime;
		Vector3 position = itsTransform.position;
		position.x = itsBasePosX + (3 * theRate);
		itsTransform.position = position;
	}
	
	public virtual IEnumerator SpinDownSequence()
	{
		// Waits for Start's spin-up to reach 180, so the slowdown begins from full speed.
		while (itsTurnSpeed < 180)
		{
			yield return null;
		}
		while (0 < itsTurnSpeed)
		{
			yield return null;
			itsTurnSpeed -= 180 * Time.deltaTime;
		}
		itsTurnSpeed = 0;
		yield return null;
	}
	
	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}
}
