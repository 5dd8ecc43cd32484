/*
 * Runs a chase level where three people in a fleeing car appear one at a time. Awake hides the
 * car's PersonContainer children, and Update reveals the next one and advances InfiniGen's phase
 * as each common kill lands. WaitAndShowPerson activates a person, then after a second enables
 * their ObjectThrower. Once two common kills and one VIP kill are counted, the remaining time
 * chooses the boss flag and the car is told it is finished.
 */
using UnityEngine;
using System.Collections;

public class Boss_Tony2 : MonoBehaviour {

	public GameObject personPrefab;
	[HideInInspector]
	public InfiniGen infiniGen;
	private FirstPersonController fpc;
	private Objectives objectives;
	private Boss_FleeingCar car;

	private float spawnTime = 1f;
	private bool isSpawning;
	private float spawnTimeRemaining;
	private bool hasSpawned;
	private bool isStart = true;
	private GameObject[] people;

	[HideInInspector]
	public bool maxed = false;
	[HideInInspector]
	public bool met = false;

	// Use this for initialization
	void Awake () {
		fpc = GameObject.FindGameObjectWithTag("Player").GetComponent<FirstPersonController>();
		infiniGen = GameObject.FindGameObjectWithTag("EditorScript").GetComponent<InfiniGen>();
		objectives = GameObject.FindGameObjectWithTag("CrossLevelObjects").GetComponent<Objectives>();
		car = GameObject.Find("ZZZFleeingCar").GetComponent<Boss_FleeingCar>();

		//get people from the car
		people = new GameObject[3];
		for (int i = 0; i < people.Length; i++) {
			Transform person = car.transform.Find("PersonContainer" + i);
			Debug.Log(person);
			if (person != null) {
				people[i] = person.gameObject;
				people[i].SetActive(false);
			}
		}

		//start the level
		infiniGen.ChangePhase(0, "rand");
		objectives.commonQuota = 2;
		objectives.vipQuota = 1;
		objectives.commonCount = 10000;
		objectives.vipCount = 10000;
		fpc.maxTimeRemaining = 999f;
	}

	void Update() {
		// isStart makes the first person show once and at once. The later branches key off the
		// phase, so each reveal fires a single time before ChangePhase moves past it.
		if (objectives.commonKills == 0 && isStart) {
			Debug.Log ("SPAWN FIRST");
			StartCoroutine(WaitAndShowPerson(0, 0f));
			isStart = false;
			infiniGen.ChangePhase(1);
		} else if (objectives.commonKills == 1 && infiniGen.phase == 1) {
			StartCoroutine(WaitAndShowPerson(1, 1f));
			infiniGen.ChangePhase(2, "seq");
		} else if (objectives.commonKills == 2 && infiniGen.phase == 2) {
			StartCoroutine(WaitAndShowPerson(2, 1f));
			infiniGen.ChangePhase(3, "rand");
		}

		//complete the level
		if (objectives.commonKills == 2 && objectives.vipKills == 1) {
			// The reading is compared against the 999 set in Awake: under 940 sets bossMet,
			// otherwise bossMaxed.
			if (fpc.GetTimeRemaining() < 940f) {
				objectives.bossMet = true;
			} else {
				objectives.bossMaxed = true;
			}
			car.isFinished = true;
			car.audio.volume = 0.1f;
		}
	}

	IEnumerator WaitAndShowPerson(int index, float time) {
		//wait for specified number of seconds
		yield return new WaitForSeconds (time);
		GameObject person = people[index];
		//turn the person on
		person.SetActive (true);
		//show X and start throwing
		yield return new WaitForSeconds (1f);
		person.GetComponent<ObjectThrower>().isEnabled = true;
	}
}
