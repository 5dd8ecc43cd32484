/*
 * When a collider tagged "Player" enters, calls Lift(liftTime, liftAccel) on its
 * FirstPersonController and plays the AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Lifter : MonoBehaviour {

	public float liftTime = 1f;
	public float liftAccel = 3f;
	
	void OnTriggerEnter (Collider target)
	{
		if (target.tag == "Player")
		{
			FirstPersonController fpc = target.GetComponent<FirstPersonController>();
			fpc.Lift(liftTime, liftAccel);
			audio.Play();
		}
	}
}
