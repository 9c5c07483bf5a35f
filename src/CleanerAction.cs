/*
 * Destroys the game object of every collider that enters this trigger.
 */
using System;
using UnityEngine;

[Serializable]
public class CleanerAction : MonoBehaviour
{
	public CleanerAction()
	{
	}
	
	public virtual void OnTriggerEnter(Collider theOther)
	{
		Destroy(theOther.gameObject);
	}
}
