/*
 * Sets up a chase against the car named ZZZFleeingCar and decides its outcome each frame. If the
 * car escapes, the player dies. When the player dies or the single VIP kill is made, the car
 * drives off, and that kill marks the boss as met or maxed by time left. The car reads the public
 * infiniGen to detect phase changes.
 */
using UnityEngine;
using System.Collections;

public class Boss_Money : MonoBehaviour
{
	public GameObject personPrefab;
	[HideInInspector] public InfiniGen infiniGen;
	FirstPersonController fpc;
	Objectives objectives;
	Boss_FleeingCarX car;
	bool isSpawning;
	float spawnTimeRemaining;
	float spawnTime = 1.0f;
	bool isStart = true;
	bool hasSpawned;
	GameObject[] people;
	[HideInInspector] public bool maxed = false;
	[HideInInspector] public bool met = false;

	// Use this for initialization
	void Awake () 
	{
		fpc = GameObject.FindGameObjectWithTag("Player").GetComponent<FirstPersonController>();
		infiniGen = GameObject.FindGameObjectWithTag("EditorScript").GetComponent<InfiniGen>();
		objectives = GameObject.FindGameObjectWithTag("CrossLevelObjects").GetComponent<Objectives>();
		car = GameObject.Find("ZZZFleeingCar").GetComponent<Boss_FleeingCarX>();

		people = new GameObject[3];
		for (int i = 0; i < people.Length; i++)
		{
			// A missing container leaves a null entry.
			Transform personTemp = car.transform.Find("PersonContainer" + i);
			if (personTemp != null)
			{
				people[i] = personTemp.gameObject;
				people[i].SetActive(false);
			}
		}

		infiniGen.ChangePhase(0, "rand");
		objectives.vipQuota = 1;
		objectives.vipCount = 10000;
		fpc.maxTimeRemaining = 999.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (car.HasFleed())
		{
			fpc.SetDead(true, 0, "got away");
		}

		if (fpc.IsDead())
		{
			car.isFinished = true;
			car.audio.volume = 0.1f;
		}

		if (objectives.vipKills == 0 && isStart)
		{
			// Shows person 0 at once and switches to phase 1; isStart keeps this to a single run.
			StartCoroutine(WaitAndShowPerson(0, 0.0f));
			isStart = false;
			infiniGen.ChangePhase(1, "rand");
		}

		if (objectives.vipKills == 1)
		{
			// Under 970 remaining, 29 below the 999 set in Awake, counts as met; more time left
			// counts as maxed.
			if (fpc.GetTimeRemaining() < (999.0f - 29.0f))
			{
				objectives.bossMet = true;
			}
			else
			{
				objectives.bossMaxed = true;
			}
			car.isFinished = true;
			car.audio.volume = 0.1f;
		}
	}



	IEnumerator WaitAndShowPerson(int index, float time)
	{
		yield return new WaitForSeconds(time);
		GameObject person = people[index];
		person.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		// The person is visible for one second before its thrower is enabled.
		person.GetComponent<ObjectThrower>().isEnabled = true;
	}


}
