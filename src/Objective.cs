/*
 * Marks an object as a level objective with a type and a time bonus. AddScore increments
 * breakKills on the Objectives component found at Start, but only for "breakable" objectives.
 */
using UnityEngine;

public class Objective : MonoBehaviour {
	
	Objectives objectives;
	/// <summary>
	/// DestructibleObject treats "bomb" as lethal. Any other value scores and grants timeBonus
	/// there.
	/// </summary>
	public string type = "breakable";
	public float timeBonus = 2f;
		
	void Start () 
	{
		objectives = GameObject.FindGameObjectWithTag("CrossLevelObjects").GetComponent<Objectives>();
	}
	
	void Update () 
	{	
	}
	
	void FixedUpdate()
	{
	}
	
	public void AddScore()
	{
		if (type == "breakable")
		{
			objectives.breakKills++;
		}
	}
	
	public void Ragdoll(Vector3 vel, ContactPoint contact) 
	{		
	}
	
	private void BumpRagdoll()
	{		
	}
	
	public void Bleed(ContactPoint contact)
	{
	}
}
