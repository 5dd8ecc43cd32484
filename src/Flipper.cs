/*
 * When a collider tagged "Player" enters, calls FlipControls(flipTime) on its
 * FirstPersonController and plays the AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Flipper : MonoBehaviour {

	public GameObject flipperScreenPrefab;
	public float flipTime = 3f;
	
	void OnTriggerEnter (Collider target)
	{
		if (target.tag == "Player")
		{
			FirstPersonController fpc = target.GetComponent<FirstPersonController>();
			fpc.FlipControls(flipTime);
			audio.Play();
		}
	}
}
