/*
 * Drives a physics ball. Awake tunes its rigidbody once, FixedUpdate sweeps ahead on each physics
 * step and calls BallHit on objects tagged GameTarget, and OnCollisionStay pushes it away from
 * whatever it touches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BallAction : MonoBehaviour
{
	private Transform itsTransform;
	
	private Rigidbody itsRigidbody;
	
	public BallAction()
	{
	}
	
	public virtual void Awake()
	{
		itsTransform = transform;
		itsRigidbody = GetComponent<Rigidbody>();
		itsRigidbody.solverIterations = 10;
		itsRigidbody.sleepThreshold = 0.001f;
		GetComponent<Rigidbody>().inertiaTensor = GetComponent<Rigidbody>().inertiaTensor * (float)10;
	}
	
	public virtual void FixedUpdate()
	{
		// The sweep length is 1.1 times one step's travel, so a target that the ball would pass
		// between steps is still found.
		RaycastHit[] hits = itsRigidbody.SweepTestAll(itsRigidbody.velocity.normalized, itsRigidbody.velocity.magnitude * Time.deltaTime * 1.1f);
		if (hits != null)
		{
			foreach (RaycastHit hit in hits)
			{
				if (hit.transform.tag == "GameTarget")
				{
					hit.transform.GetComponent<TargetAction>().BallHit(hit.point, itsRigidbody.velocity, gameObject);
				}
			}
		}
	}
	
	public virtual void OnCollisionStay(Collision theOther)
	{
		itsRigidbody.MovePosition(itsTransform.position + ((itsTransform.position - theOther.transform.position).normalized * Time.deltaTime));
	}
}
