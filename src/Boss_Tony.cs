/*
 * Drives a level's phase sequence from kill counts. Each frame, Update reads InfiniGen's phase,
 * chunk count and sequence state, plus the kill counters in Objectives, and calls ChangePhase for
 * at most one transition. Common kills move play from the tutorial into a break-kill loop. In that
 * loop each break-kill count has its own random phase, which can detour into sequence phase 4;
 * pbCount counts these detours. Three break kills end the level, and pbCount decides which boss
 * flag is set.
 */
using UnityEngine;
using System.Collections;

public class Boss_Tony : MonoBehaviour {

	private InfiniGen infiniGen;
	private FirstPersonController fpc;
	private Objectives objectives;
	private int pbCount;

	[HideInInspector]
	public bool maxed = false;
	[HideInInspector]
	public bool met = false;

	// Use this for initialization
	void Awake () {
		fpc = GameObject.FindGameObjectWithTag("Player").GetComponent<FirstPersonController>();
		infiniGen = GameObject.FindGameObjectWithTag("EditorScript").GetComponent<InfiniGen>();
		objectives = GameObject.FindGameObjectWithTag("CrossLevelObjects").GetComponent<Objectives>();

		//start on tutorial chunk
		infiniGen.ChangePhase(0);
		StartCoroutine(Phase0to1());

		objectives.commonQuota = 20;
		objectives.breakQuota = 3;
		objectives.commonCount = 10000;
		objectives.breakCount = 10000;
	}

	void Update() {
		//controls which phases to run in
		if (infiniGen.phase == 0 && infiniGen.seqFinished) {
			infiniGen.ChangePhase(1, "rand");
		}else if (infiniGen.phase == 1 && objectives.commonKills >= 20) {
			infiniGen.ChangePhase(2, "seq");
		}else if (infiniGen.phase == 2 && objectives.breakKills == 0 && infiniGen.seqFinished) {
			infiniGen.ChangePhase(3, "rand");
		}else if (infiniGen.phase == 3 && infiniGen.phaseChunkCount >= 3 && objectives.breakKills == 0) {
			// Integer Random.Range excludes 4 and returns 0 to 3, so each frame this condition
			// holds there is a 3 in 4 chance of the detour. On a miss it rolls again on the next
			// frame.
			if (Random.Range(0, 4) < 3) {
				infiniGen.ChangePhase(4, "seq");
				pbCount++;
			}
		}else if (infiniGen.phase == 4 && objectives.breakKills == 0 && infiniGen.seqFinished) {
			infiniGen.ChangePhase(3, "rand");
		}else if (infiniGen.phase == 3 && objectives.breakKills > 0) {
			infiniGen.ChangePhase(2, "seq");
		}else if (infiniGen.phase == 2 && infiniGen.seqFinished  && objectives.breakKills == 1) {
			infiniGen.ChangePhase(5, "rand");
		}else if (infiniGen.phase == 5 && infiniGen.phaseChunkCount >= 3 && objectives.breakKills == 1) {
			if (Random.Range(0, 4) < 3) {
				infiniGen.ChangePhase(4, "seq");
				pbCount++;
			}
		}else if (infiniGen.phase == 4 && objectives.breakKills == 1 && infiniGen.seqFinished) {
			infiniGen.ChangePhase(5, "rand");
		}else if (infiniGen.phase == 5 && objectives.breakKills == 2) {
			infiniGen.ChangePhase(2, "seq");
		}else if (infiniGen.phase == 2 && infiniGen.seqFinished  && objectives.breakKills == 2) {
			infiniGen.ChangePhase(6, "rand");
		}else if (infiniGen.phase == 6 && infiniGen.phaseChunkCount >= 3 && objectives.breakKills == 2) {
			if (Random.Range(0, 4) < 3) {
				infiniGen.ChangePhase(4, "seq");
				pbCount++;
			}
		}else if (infiniGen.phase == 4 && objectives.breakKills == 2 && infiniGen.seqFinished) {
			infiniGen.ChangePhase(6, "rand");
		}

		//finish the level
		if (objectives.breakKills == 3 ) {
			// This runs every frame once breakKills reaches 3. For example, four trips into phase
			// 4 give pbCount 4 and set bossMet, while three or fewer set bossMaxed.
			if (pbCount > 3) {
				objectives.bossMet = true;
			} else {
				objectives.bossMaxed = true;
			}
		}
	}

	IEnumerator Phase0to1 () {
		yield return null;
	}
}
