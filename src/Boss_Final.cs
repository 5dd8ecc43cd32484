/*
 * Runs a staged boss fight keyed to the objectives' breakKills count. Awake finds the player, the
 * level generator, the objectives and the fleeing car, hides the car's person containers and sets
 * the quotas. Update then moves infiniGen through phases 1 to 3 as break kills go from 0 to 2.
 * When two breaks and one VIP kill are recorded, it marks the boss as met or maxed from the level
 * timer and finishes the car.
 */
using UnityEngine;
using System.Collections;

public class Boss_Final : MonoBehaviour {
	public GameObject personPrefab;

	[HideInInspector]
	public InfiniGen infiniGen;

	FirstPersonController fpc;
	Objectives objectives;
	Boss_FleeingTank car;

	float spawnTime = 1f;
	bool isStart = true;
	bool isSpawning;
	float spawnTimeRemaining;
	bool hasSpawned;
	GameObject[] people;

	[HideInInspector]
	public bool maxed;
	[HideInInspector]
	public bool met;

	void Awake()
	{
		fpc = GameObject.FindGameObjectWithTag("Player").
				GetComponent<FirstPersonController>();
		infiniGen = GameObject.FindGameObjectWithTag("EditorScript").
				GetComponent<InfiniGen>();
		objectives = GameObject.FindGameObjectWithTag ("CrossLevelObjects").
					GetComponent<Objectives>();
		car = GameObject.Find("ZZZFleeingCar").GetComponent<Boss_FleeingTank>();

		// A slot stays null for any of PersonContainer0 to PersonContainer2 that the car lacks;
		// slot 2 is used below.
		people = new GameObject[3];
		for(int i = 0; i < people.Length; i++)
		{
			Transform t = car.transform.Find("PersonContainer" + i);
			if(t != null)
			{
				people[i] = t.gameObject;
				people[i].SetActive(false);
			}
		}

		infiniGen.ChangePhase(0, "rand");
		objectives.breakQuota = 2;
		objectives.vipQuota = 1;
		objectives.breakCount = 10000;
		objectives.vipCount = 10000;
		fpc.maxTimeRemaining = 999f;

	}

	void Update () {
		// isStart limits this branch to one run. Each later branch also requires infiniGen.phase
		// to still hold the value that the previous branch passed to ChangePhase.
		if(objectives.breakKills == 0 && isStart)
		{
			print ("chaenging du faze");
			// With a delay of 0, people[2] is activated at once; the final one-second wait has
			// nothing after it.
			StartCoroutine(WaitAndShowPerson (2, 0f));
			isStart = false;
			infiniGen.ChangePhase(1);
		}
		else if (objectives.breakKills == 1  && infiniGen.phase == 1)
		{
			car.StartThrowers();
			infiniGen.ChangePhase(2, "seq");
		}
		else if (objectives.breakKills == 2 && infiniGen.phase == 2)
		{
			car.BreakShield();
			people[2].GetComponent<ObjectThrower>().isEnabled = true;
			car.BreakShield ();
			car.speedX = 1f;
			infiniGen.ChangePhase(3, "rand");
		}

		/*
		 * When all objectives are met, set bossMet or bossMaxed to true
		 * depending on the level timer, then finish the tank car and
		 * lower its volume.
		 */
		if(objectives.breakKills == 2 && objectives.vipKills == 1)
		{
			// A remaining time of 900 marks the boss met, and 950 marks it maxed. This block
			// repeats every frame once both counts are reached.
			if(fpc.GetTimeRemaining() < 930f)
			{
				objectives.bossMet = true;
			} else {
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
		yield return new WaitForSeconds(1f);
	}
}
