/*
 * Tosses an object upward at 3.6 units per second under a downward pull of 10, and destroys it
 * once its height is 0.35 or lower.
 */
using System;
using UnityEngine;

[Serializable]
public class DummyTargetAction : MonoBehaviour
{
	private Transform itsTransform;
	
	private float itsSpeedY;
	
	public DummyTargetAction()
	{
	}
	
	public virtual void Awake()
	{
		itsTransform = transform;
		itsSpeedY = 3.6f;
	}
	
	public virtual void Update()
	{
		if (0.35f < itsTransform.position.y)
		{
			itsSpeedY -= 10 * Time.deltaTime;
			itsTransform.Translate(Vector3.up * itsSpeedY * Time.deltaTime, Space.World);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
