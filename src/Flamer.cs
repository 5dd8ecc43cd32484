/*
 * A fire hazard. While enabled, it adds flame to the screen FlamerBuildup and plays its sound
 * whenever a living player enters its trigger. SetEnabled switches both that damage and the
 * emission of every listed particle system.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Flamer : MonoBehaviour {
	
	public ParticleSystem[] systems;
	public float flameTime = 3f;
	public float flameUpPercent = 0.35f;
	
	private FlamerBuildup flamerBuildup;
	private GameObject particles;
	/// <summary>
	/// When false, trigger entries are ignored, and the particle emission is switched off by
	/// SetEnabled.
	/// </summary>
	private bool isEnabled = true;
	
	void Start()
	{
		// Assumes CrossLevelObjects has an EffectCamera child carrying a FlamerBuildup.
		flamerBuildup = GameObject.FindGameObjectWithTag("CrossLevelObjects").transform.Find("EffectCamera").GetComponent<FlamerBuildup>();
		particles = transform.Find("Particles").gameObject;
	}
	
	void OnTriggerEnter (Collider target)
	{
		if (isEnabled)
		{
			if (target.tag == "Player")
			{
				FirstPersonController fpc = target.GetComponent<FirstPersonController>();
				
				if (!fpc.IsDead())
				{
					flamerBuildup.FlameUp(flameTime);
					audio.Play();
				}
			}
		}
	}
	
	public void SetEnabled(bool is_enabled)
	{
		isEnabled = is_enabled;
		Emit (isEnabled);
	}

	void Emit(bool should_emit)
	{
		foreach (ParticleSystem sys in systems)
		{
			sys.enableEmission = should_emit;
		}
	}
}
