/*
 * When a collider tagged "Player" enters the trigger, calls Boost(boostTime, boostAccel) on its
 * FirstPersonController and plays the required AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Booster : MonoBehaviour {

	public float boostTime = 1f;
	public float boostAccel = 50f;
	
	void OnTriggerEnter (Collider target)
	{
		if (target.tag == "Player")
		{
			FirstPersonController fpc = target.GetComponent<FirstPersonController>();
			fpc.Boost(boostTime, boostAccel);
			audio.Play();
		}
	}
}
