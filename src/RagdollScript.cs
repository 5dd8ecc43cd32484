using UnityEngine;

/// <summary>
/// The AudioSource is required because Rag plays it without a null check.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class RagdollScript : MonoBehaviour {
	float lifeSpan = 10.0f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		// Counts down real seconds, so the ragdoll is removed about 10 seconds after it appears.
		lifeSpan -= Time.deltaTime;
		if (lifeSpan <= 0)
		{
			Destroy(this.gameObject);
		}
	}

	// Custom function that adds velocity to stomach (Also plays a sound)
	public void Rag(Vector3 vel)
	{
		this.audio.Play ();
		Rigidbody[] bodies = this.transform.GetComponentsInChildren<Rigidbody>();
		int ind = 0;
		for (ind = 0; ind < bodies.Length; ind++)
		{
			if(bodies[ind].name == "Stomach")
			{
				// Lifts the stomach by 10 and scales forward speed by 6.5, e.g. vel (0,0,20)
				// becomes (0,10,130).
				bodies[ind].velocity = new Vector3(vel.x, vel.y + 10, vel.z * 6.5f);
				// Only the first child body named Stomach is launched.
				break;
			}
		}
	}

	public void Bleed(ContactPoint contact, GameObject bloodPrefab)
	{
		FirstPersonController fpc = GameObject.FindGameObjectWithTag("Player").
			GetComponent<FirstPersonController>();

		GameObject blood = (GameObject)Instantiate(bloodPrefab, contact.point, 
        	Quaternion.LookRotation(-fpc.transform.forward));

		// Parenting to the stomach bone makes the blood follow the body as it falls.
		blood.transform.parent = this.transform.Find("Armature/Control/Stomach");
	}

	void LateUpdate()
	{
	}
}
