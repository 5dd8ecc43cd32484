/*
 * When a Player-tagged collider enters the trigger, each target that is active and has an
 * ObjectMotor has its motor started. The ObjectThrower on that target's MovingContainer child is
 * also enabled, if present. LevelConverter rewrites targets to point at converted copies.
 */
using UnityEngine;

public class Tripper : MonoBehaviour {
	public GameObject[] targets;
	Transform tripTargets;

	// Use this for initialization
	void Start () {
		tripTargets = transform.Find("Targets");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void ActivateTargets()
	{
		foreach(GameObject target in targets)
		{
			ObjectMotor motor = target.GetComponent<ObjectMotor>();
			if (target.gameObject.activeInHierarchy && motor != null)
			{
				motor.StartMotor();
				ObjectThrower thrower = motor.transform.Find("MovingContainer").
						GetComponent<ObjectThrower>();
				if (thrower != null)
				{
					thrower.isEnabled = true;
				}
			}
		}
	}
	
	public void OnTriggerEnter(Collider c)
	{
		if (c.tag.Equals("Player"))
		{
			ActivateTargets ();
		}
	}
}
