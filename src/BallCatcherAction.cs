/*
 * Spawns the configured effect where an entering collider is, then destroys that collider's game
 * object.
 */
using System;
using UnityEngine;

[Serializable]
public class BallCatcherAction : MonoBehaviour
{
	public GameObject itsBallEffect;
	
	public BallCatcherAction()
	{
	}
	
	public virtual void OnTriggerEnter(Collider theOther)
	{
		Instantiate(itsBallEffect, theOther.transform.position, Quaternion.identity);
		Destroy(theOther.gameObject);
	}
}
