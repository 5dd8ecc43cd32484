/*
 * Plays a shot effect on request: Start caches an audio source and two particle emitters from the
 * assigned objects, and PlaySound starts the sound and an emission from both emitters together.
 */
using UnityEngine;
using System.Collections;

public class GunBarrel : MonoBehaviour {
	public GameObject soundOrigin;
	public GameObject coreParticle;
	public GameObject outerParticle;
	
	private AudioSource sound;
	private ParticleEmitter peCore;
	private ParticleEmitter peOuter;
	
	private bool start = true;
	
	// Use this for initialization
	void Start () {
		// When the saved thugMode flag is set, the barrel is rolled 70 degrees about its local z
		// axis, once.
		if (SaveScript.thugMode) {
			transform.Rotate (new Vector3(0, 0, 70));
		}

		sound = soundOrigin.GetComponent<AudioSource>();
		peCore = coreParticle.GetComponent<ParticleEmitter>();
		peOuter = outerParticle.GetComponent<ParticleEmitter>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void PlaySound() {
		sound.Play ();
		peCore.Emit();
		peOuter.Emit();
	}
	
	IEnumerator WaitThenPlaySound(float sec) {
		yield return new WaitForSeconds (sec);
		sound.Play ();
		peCore.Emit();
		peOuter.Emit();
	}
}
