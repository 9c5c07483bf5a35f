/*
 * Plays a one-shot sound at the first contact point when something hits this object faster than 1
 * unit per second. The ball clip plays for objects tagged GameBall, the fragment clip for objects
 * named exactly Fragment, and nothing plays otherwise.
 */
using System;
using UnityEngine;

[Serializable]
public partial class WallAction : MonoBehaviour
{
	public AudioClip itsFragmentSoundClip;
	public float itsFragmentSoundVolume;
	public AudioClip itsBallSoundClip;
	public float itsBallSoundVolume;
	public WallAction()
	{
	}
	public virtual void OnCollisionEnter(Collision theOther)
	{
		GameObject gameObject = null;
		Vector3 point = default(Vector3);
		// A relative speed of 1 or below makes no sound.
		if (!(1 >= theOther.relativeVelocity.magnitude))
		{
			gameObject = theOther.gameObject;
			point = theOther.contacts[0].point;
			// The tag is checked first, so a GameBall named Fragment plays the ball sound.
			if (gameObject.tag == "GameBall")
			{
				//衝突点で音を出す
				AudioSource.PlayClipAtPoint(itsBallSoundClip, point, itsBallSoundVolume);
			}
			else if (((UnityEngine.Object)gameObject).name == "Fragment")
			{
				AudioSource.PlayClipAtPoint(itsFragmentSoundClip, point, itsFragmentSoundVolume);
			}
		}
	}

	public virtual void Main()
	{
	}
}
