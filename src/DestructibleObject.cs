/*
 * A breakable object that reacts when the player touches it. It breaks into a particle prefab and
 * checks for an Objective on its parent. A "bomb" objective flashes the flame effect, pops the
 * player's Bullet and kills the player; any other objective scores a point and adds time. Start
 * caches the player's FirstPersonController and its Bullet, plus a FlamerBuildup found on
 * EffectCamera. Break spawns the effect, disables the collider and destroys the object after
 * deathTime.
 */
using UnityEngine;

public class DestructibleObject : MonoBehaviour {

	public GameObject particlePrefab;
	public float deathTime;
	public Vector3 particlePosition = new Vector3(0,0,0);
	/// <summary>
	/// Set by Break. Update then counts deathTime down and destroys the object once it reaches
	/// zero.
	/// </summary>
	private bool isDying = false;
	
	Transform obj;
	FlamerBuildup flamerBuildup;
	FirstPersonController fpc;
	Bullet bullet;
	
	void OnEnable()
	{
	}
	
	void Start () 
	{		
		fpc = GameObject.FindGameObjectWithTag ("Player").GetComponent<FirstPersonController>();
		Transform effects = GameObject.FindGameObjectWithTag("CrossLevelObjects").transform.Find("EffectCamera");
		if (effects != null)
		{
			flamerBuildup = effects.GetComponent<FlamerBuildup>();
		}
		bullet = fpc.GetComponent<Bullet>();
	}
	
	void Update () 
	{	
		if (isDying)
		{
		   	deathTime -= Time.deltaTime;
		    if (deathTime <= 0)
		    {
				Destroy(gameObject);
			}
		}
	}
	
	void FixedUpdate()
	{
		
	}
	
	public void Break()
	{
		GameObject g = (GameObject)Instantiate(particlePrefab, transform.position + particlePosition, Quaternion.identity);
		// Parented to this object's parent rather than to this object, so the effect outlives this
		// object's destruction.
		g.transform.parent = transform.parent; 
		g.audio.Play();
		
		// Disabled so the trigger cannot fire again during the death delay.
		collider.enabled = false;

		// A deathTime of zero or less destroys the object at once instead of waiting.
		if (deathTime <= 0)
		{
			Destroy(gameObject);
		}
		
		isDying = true;
	}
	
	public void Ragdoll(Vector3 vel, ContactPoint contact) 
	{
	}
	
	private void BumpRagdoll()
	{
	}
	
	void OnTriggerEnter (Collider target)
	{
		if (target.tag == "Player")
		{
			// The Objective that decides the outcome sits on the parent, not on this object.
			GameObject parent = transform.parent.gameObject;
			Person p = parent.GetComponent<Person>();
			DestructibleObject d = GetComponent<DestructibleObject>();
			Objective o = parent.GetComponent<Objective>();
			FirstPersonController fpc = target.GetComponent<FirstPersonController>();
			
			if (!fpc.IsDead())
			{
				if (d != null)
				{
					d.Break();
				}
				if (o != null)
				{
					if (o.type == "bomb")
					{
						if (!fpc.IsDead())
						{
							// Without an EffectCamera there is no heat effect, but the bomb still kills.
							if (flamerBuildup != null)
							{
								flamerBuildup.FlameUp(3f);
							}
							bullet.PopFromFire();	
						}
						// A bomb kills the player whenever it is touched by a living player, after
						// the optional flame flash and the bullet pop.
						fpc.SetDead(true, 0, string.Empty);
					}
					else
					{
						Debug.Log ("trigger enter destruc");
						fpc.points++;
						o.AddScore();
						// Example: 9 seconds remaining plus a bonus of 2, with a max of 10, clamps
						// to 10.
						fpc.timeRemaining = Mathf.Clamp(fpc.timeRemaining + o.timeBonus, 0, fpc.maxTimeRemaining);
					}
				}
			}
		}
	}

}
