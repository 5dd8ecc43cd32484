/*
 * A pedestrian that is replaced by a ragdoll and changes the player's score and time according to
 * its role. OnEnable finds the "Person" or "PersonInCar" child, shows a crown for "vip" or a logo
 * for "ped", starts the animation, applies the texture and sets rigidbody constraints. Start and
 * periodic LateUpdate calls copy the animated skeleton onto the collider hierarchy so the
 * colliders follow the animation. When the rigidbody exceeds 5 units per second, BumpRagdoll
 * scores and destroys the person; Ragdoll does the same with bleeding but without scoring.
 */
using UnityEngine;

public class Person : MonoBehaviour {

	public GameObject ragdollPrefab;
	public GameObject bloodPrefab;
	public GameObject flowerPrefab;
	public Texture personTexture;
	public string role = "common";
	public float timeBonus = 2;
	public bool freezeRotation;
	public bool freezePosition;
	public string animationName = "Stand";
	
	bool freeze;
	Transform person;
	Transform colliders;
	Transform model;
	Transform stomach;
	Transform collidersStomach;
	float timeRemaining = 0.02f;
	float spawnTimeRemaining = 1;
	bool firstLateUpdate = true;
	int copyCounter = 0;
	FirstPersonController fpc;
	Objectives objectives;
	
	/// <summary>
	/// Guards both ragdoll paths so that only one ragdoll spawns, even if both fire before the
	/// deferred Destroy takes effect.
	/// </summary>
	bool isRagged = false;
	
	void OnEnable()
	{
		person = transform.Find("Person");
		if (person == null)
		{
			person = transform.Find("PersonInCar");
		}
		colliders = person.Find("Colliders");
		collidersStomach = colliders.Find("Stomach");
		model = person.Find("Person");
		stomach = model.Find ("Armature/Control/Stomach");
		
		if (role == "vip")
		{
			person.transform.Find ("Crown").gameObject.SetActive(true);
		}
		else if (role == "ped")
		{
			person.transform.Find ("PedLogo").gameObject.SetActive(true);
		}

		Animation p = person.transform.Find ("Person").animation;
		p.Play (animationName);
		
		if (personTexture != null)
		{
			person.transform.Find ("Person/Cube").renderer.material.SetTexture("_MainTex", personTexture);
		}
		
		// Each later block overwrites the earlier constraints. With freezeRotation alone, Y
		// position stays free so the person can still fall.
		if (freezeRotation)
		{
			person.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		}
		
		if (freezePosition)
		{
			person.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
		}

		if (freezePosition && freezeRotation)
		{
			person.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		}
	}
	
	void Start () 
	{
		fpc = GameObject.FindGameObjectWithTag("Player").GetComponent<FirstPersonController>();
		objectives = GameObject.FindGameObjectWithTag("CrossLevelObjects").GetComponent<Objectives>();
		CopyTransformsRecurse(stomach, collidersStomach);
	}
	
	void Update () 
	{	
		timeRemaining -= Time.deltaTime;
	}
	
	void LateUpdate()
	{
		// The counter starts at 0, so the first copy happens on the sixth call and every fifth
		// call after that.
		if (copyCounter == 5)
		{
			CopyTransformsRecurse(stomach, collidersStomach);
			copyCounter = 0;
		}
		copyCounter++;
	}
	
	void FixedUpdate()
	{
		// Any push above 5 units per second counts as a hit and ragdolls the person with scoring.
		if (person.rigidbody.velocity.magnitude > 5)
		{
			BumpRagdoll();
		}
	}

	

	public void Ragdoll(Vector3 vel, ContactPoint contact) 
	{		
		if (isRagged)
		{
			return;
		}
		isRagged = true;
		
		GameObject ragdoll = (GameObject)Instantiate(ragdollPrefab, person.transform.position, person.transform.rotation);

		if (personTexture != null)
		{
			ragdoll.transform.Find ("Cube").renderer.material.SetTexture("_MainTex", personTexture);
		}
		
		RagdollScript s = ragdoll.GetComponent<RagdollScript>();
		s.Rag(vel);
		// SaveScript.kidBlood picks the flower prefab instead of blood for the bleed effect.
		if (SaveScript.kidBlood)
		{
			s.Bleed(contact, flowerPrefab);
		}
		else
		{
			s.Bleed(contact, bloodPrefab);
		}
		
		// Copies the model's current pose onto the ragdoll bones by name, so the ragdoll starts in
		// the animated pose.
		CopyTransformsRecurse(person.transform.Find("Person"), ragdoll.transform);
		
		// Parenting to this object's parent keeps the ragdoll alive after this object is
		// destroyed.
		ragdoll.transform.parent = transform.parent;
		Destroy (gameObject);
	}
	
	private void BumpRagdoll()
	{
		if (isRagged)
		{
			return;
		}
		isRagged = true;
		
		GameObject ragdoll = (GameObject)Instantiate(ragdollPrefab, person.transform.position, person.transform.rotation);
		if (personTexture != null)
		{
			ragdoll.transform.Find ("Cube").renderer.material.SetTexture("_MainTex", personTexture);
		}
		CopyTransformsRecurse(person.transform.Find("Person"), ragdoll.transform);
		ragdoll.transform.parent = transform.parent;
		// The role is compared case-insensitively. Hitting "ped" kills the player, and any
		// unrecognised role scores nothing.
		if (role.ToLower().Equals("common"))
		{
			fpc.points++;
			objectives.commonKills++;
		}
		else if (role.ToLower().Equals("vip"))
		{
			fpc.points++;
			objectives.vipKills++;
		}
		else if (role.ToLower().Equals("ped"))
		{
			fpc.SetDead(true, 1, "innocent");
		}
		
		// The time bonus is added for every role, including "ped", and clamped to [0,
		// maxTimeRemaining].
		fpc.timeRemaining = Mathf.Clamp(fpc.timeRemaining + timeBonus, 0, fpc.maxTimeRemaining);
		ragdoll.audio.Play();
		Destroy (gameObject);
	}
	
	/// <summary>
	/// Copies world position, rotation and active state from src to dst, then recurses into each
	/// dst child that has a same-named direct child under src. Unmatched children keep their own
	/// transforms.
	/// </summary>
	private static void CopyTransformsRecurse (Transform src, Transform dst)
   	{
		dst.position = src.position;
		dst.rotation = src.rotation;
		dst.gameObject.active = src.gameObject.active;
		foreach (Transform child in dst)  {
			// Match the transform with the same name
			Transform curSrc = src.Find (child.name);
			if (curSrc)
			  CopyTransformsRecurse (curSrc, child);
		}
	}
	
	public void Bleed(ContactPoint contact)
	{	
	}
}
