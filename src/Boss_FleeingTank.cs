/*
 * Runs a fleeing tank that stays a gap ahead of the player, swerves on X and dives in on booster
 * hits, and adds a lane trap cycle and a breakable shield. While isTrapping is set, each physics
 * step PickTraps leaves one of three lanes safe and shows the other two indicators. After 0.7 s it
 * sets trapsPicked, so LerpTraps raises and then lowers those traps. PositionFlamers keeps the
 * trap container at the player's Z. StartThrowers enables the column throwers. BreakShield sinks
 * the shield, hides the traps and indicators, and ends the trap cycle.
 */
using UnityEngine;
using System.Collections;

public class Boss_FleeingTank : MonoBehaviour
{
	public float speedX = 1.0f;
	public float maxDistZ = 50.0f;
	public float horizPickTime = 1.0f;
	public float trapPickTime = 1.0f;
	public float trapLerpTime = 0.3f;
	public float lowY = -3.5f;
	public float highY = -0.1f;
	public AudioClip accelClip;
	public AudioClip skidClip;
	FirstPersonController fpc;
	Boss_Final bossFinal;
	Objectives objectives;
	float horizPickTimeRemaining;
	Vector3 ppos;
	float xpos;
	float nextX;
	bool isBoosting;
	float boostSpeedZ = 5.0f;
	float boostDistZ = 5.0f;
	float distZ;
	float oldDistZ;
	float newDistZ;
	float tf;
	float tz;
	float maxLoc = 15.0f;
	float minLoc;
	float minFollow = 10.0f;
	float tfOld;
	float blendT;
	bool isCloseShot = false;
	bool isReversing = false;
	float ragdollEjectTime = 0.5f;
	float ragdollEjectTimeRemaining;
	int prevPhase;
	bool accelPlaying = false;
	[HideInInspector] public bool isFinished = false;
	float finishDist;
	Transform trapContainer;
	Transform[] traps;
	/// <summary>
	/// One flag per lane; LerpTraps moves only the flagged traps.
	/// </summary>
	bool[] trapActive = new bool[3];
	bool trapLerpUp = true;
	bool trapsPicked = false;
	Transform[] columns;
	GameObject[] indicators;
	/// <summary>
	/// The previous safe lane. It starts at -1, so the first pick never re-rolls.
	/// </summary>
	int prevRandPick = -1;
	AudioSource aud;
	float shiftCooldown = 2.0f;
	float shiftCooldownRemaining;
	/// <summary>
	/// startY and endY take turns in LerpTraps as the moving height and its target.
	/// </summary>
	float startY;
	float endY;
	bool firstFinish = true;
	/// <summary>
	/// Starts at 1, so the first pick comes about a second in.
	/// </summary>
	float trapPickTimeRemaining = 1.0f;
	Transform shield;
	bool isTrapping = true;

	// Use this for initialization
	void Awake() 
	{
		fpc = GameObject.FindGameObjectWithTag("Player").GetComponent<FirstPersonController>();
		bossFinal = GameObject.FindGameObjectWithTag("EditorScript").GetComponent<Boss_Final>();
		objectives = GameObject.FindGameObjectWithTag("CrossLevelObjects").GetComponent<Objectives>();
		aud = transform.Find("ExtraAudio").GetComponent<AudioSource>();
		trapContainer = transform.Find("Traps");
		traps = new Transform[3];
		traps[0] = trapContainer.Find("Trap1");
		traps[1] = trapContainer.Find("Trap2");
		traps[2] = trapContainer.Find("Trap3");
		startY = lowY;
		endY = highY;

		columns = new Transform[3];
		columns[0] = transform.Find("Column1");
		columns[1] = transform.Find("Column2");
		columns[2] = transform.Find("Column3");
		indicators = new GameObject[3];
		indicators[0] = columns[0].Find("FlamerContainer").gameObject;
		indicators[1] = columns[1].Find("FlamerContainer").gameObject;
		indicators[2] = columns[2].Find("FlamerContainer").gameObject;
		shield = columns[1].Find("Shield");

		for (int i = 0; i < traps.Length; i++)
		{
			traps[i].localPosition = new Vector3(traps[i].localPosition.x, lowY, traps[i].localPosition.z);
			indicators[i].SetActive(false);
		}

		// There is no startDistZ here: the tank starts at the far end, with tf, tz and tfOld all
		// 0.
		distZ = maxDistZ;
		oldDistZ = distZ;
		newDistZ = distZ;
		maxLoc = maxDistZ;
		
	}

	void Update() 
	{
		if (ragdollEjectTimeRemaining <= 0.0f)
		{
			EjectRagdoll();
			ragdollEjectTimeRemaining = ragdollEjectTime;
		}
		else
		{
			ragdollEjectTimeRemaining -= Time.deltaTime;
		}
	}

	void FixedUpdate()
	{
		if (!isFinished)
		{
			ppos = fpc.transform.position;
			LerpHoriz();
			LerpForward();
			ShiftGears();

		    transform.position = new Vector3(nextX, 0.0f, ppos.z + distZ);

		    if (isTrapping)
		    {
		    	PickTraps();
		    	if (trapsPicked)
		    	{
		    		LerpTraps();
		    	}
				PositionFlamers();
		    }
		}
		else
		{
			if (firstFinish)
			{
				finishDist = distZ;
				firstFinish = false;
			}
			distZ += 50.0f * Time.deltaTime;
			transform.position = new Vector3(nextX, 0.0f, ppos.z + distZ);
		}
	}

	void PositionFlamers()
	{
		// Sets the container's world position each step, so the traps stay at the player's Z and x
		// 0 instead of riding ahead with the tank.
		trapContainer.position = new Vector3(0.0f, 0.0f, fpc.transform.position.z);
	}

	void PickTraps()
	{
		if (trapPickTimeRemaining <= 0.0f && !trapsPicked)
		{
			// ranPick is the safe lane. A repeat of the last safe lane gets one re-roll, which can
			// still land on the same lane.
			int ranPick = Random.Range(0, 3);
			if (ranPick == prevRandPick)
			{
				ranPick = Random.Range(0, 3);
			}
			for (int i = 0; i < traps.Length; i++)
			{
				if (i != ranPick)
				{
					trapActive[i] = true;
					indicators[i].SetActive(true);
				}
				else
				{
					trapActive[i] = false;
					indicators[i].SetActive(false);
				}
			}
			// Traps rise 0.7 seconds after the indicators appear, which gives the player warning.
			// The next pick waits until the raised traps are lowered again.
			StartCoroutine(WaitThenStartTraps(0.7f));
			// The timer keeps counting while the traps move, so if it has run out when they are
			// lowered, the next pick follows at once.
			trapPickTimeRemaining = trapPickTime;
			prevRandPick = ranPick;
		}
		else
		{
			trapPickTimeRemaining -= Time.deltaTime;
		}
	}

	IEnumerator WaitThenStartTraps(float time)
    {
        // Counts down by frame time and yields one frame per loop, so the wait is at least the
        // given time.
        for (float i = time; i > 0.0f; i -= Time.deltaTime)
        {
            yield return null;
        }
        trapsPicked = true;
    }

	void LerpTraps()
	{
		if (trapLerpUp)
		{	
			// Moves startY Time.deltaTime / trapLerpTime of the way to endY: 0.02 / 0.3 is about
			// 6.7% per step. From -3.5 to -0.1 the 3.4 gap drops below 0.1 after about 51 steps,
			// roughly a second.
			startY = Mathf.Lerp(startY, endY, Time.deltaTime/trapLerpTime);
			Vector3 temp;
			Transform trapTemp;
			for (int i = 0; i < traps.Length; i++)
			{
				if(trapActive[i])
				{
					trapTemp = traps[i];
					temp = trapTemp.localPosition;
					temp.y = startY;
					trapTemp.localPosition = temp;
				}
			}
			if (endY - startY < 0.1f)
			{
				// startY is reset so the sinking half targets lowY, while endY, still at highY,
				// becomes the moving height.
				startY = lowY;
				trapLerpUp = false;
			}
		}
		else
		{
			// Same easing downward. The traps stop about 0.1 above lowY rather than exactly at it.
			endY = Mathf.Lerp(endY, startY, Time.deltaTime/trapLerpTime);
			Vector3 temp;
			Transform trapTemp;
			for (int i = 0; i < traps.Length; i++)
			{
				if(trapActive[i])
				{
					trapTemp = traps[i];
					temp = trapTemp.localPosition;
					temp.y = endY;
					trapTemp.localPosition = temp;
				}
			}
			if (endY - startY < 0.1f)
			{
				trapLerpUp = true;
				// Restores the rising target and clears the lanes, letting PickTraps choose again.
				endY = highY;
				trapsPicked = false;
				for (int i = 0; i < traps.Length; i++)
				{
					trapActive[i] = false;
				}
			}
		}
	}

	void LerpHoriz()
	{
		float lerpFunc = 0.0f;
		if (horizPickTimeRemaining <= 0.0f)
		{
			// Only near the closest gap, with tz about 0.8 by default, does the tank swerve at
			// random.
			if (Mathf.Abs(tz - (maxLoc - minFollow)/(maxLoc - minLoc)) < 0.05f)
			{
				float randPick = Random.Range(-4.0f, 4.0f);
				xpos = randPick;
				horizPickTimeRemaining = horizPickTime*2.0f;
				randPick = Random.Range(0, 4);
				if (randPick == 0.0f)
				{
					randPick = Random.Range(3, 6);
					aud.pitch = 0.2f*randPick;
					aud.clip = skidClip;
					aud.Play();
				}
			}
			else
			{
				xpos = ppos.x;
				horizPickTimeRemaining = horizPickTime;
			}
		}
		else
		{
			lerpFunc = 0.0f;
			horizPickTimeRemaining -= Time.deltaTime;
		}
		if (lerpFunc < 1.0f)
		{
			lerpFunc += speedX * Time.deltaTime;
		}
		nextX = Mathf.Lerp(this.transform.position.x, xpos, lerpFunc);
	}

	void LerpForward()
	{
		if (fpc.boosterHit && !isBoosting && !isCloseShot)
		{
			float tChange;
			if (Mathf.Abs(tz - (maxLoc - minFollow)/(maxLoc - minLoc)) < 0.05f)
			{
				// Close shot: tz clamps to 1, which brings the tank level with the player.
				tChange = 15.0f/(maxLoc - minLoc);
				tz = Mathf.Clamp(tz + tChange, 0.0f, 1.0f);
				boostSpeedZ = 10.0f;
				prevPhase = bossFinal.infiniGen.phase;
				isCloseShot = true;
			}
			else
			{
				tChange = 10.0f/(maxLoc - minLoc);
				tz = Mathf.Clamp(tz + tChange, 0.0f, (maxLoc - minFollow)/(maxLoc - minLoc));
				boostSpeedZ = 7.0f;
			}
			tfOld = tf;
			blendT = 0.0f;
			isBoosting = true;
		}
		else
		{
			isBoosting = false;
		}

		if (isCloseShot)
		{
			// Under 10 on Z the dive aborts and ends on this step.
			if (fpc.rigidbody.velocity.z < 10.0f)
			{
				blendT = 0;
				isReversing = true;
			}

			if (!isReversing && blendT < 1.0f)
			{
				blendT += boostSpeedZ*Time.deltaTime/boostDistZ;
			}
			else
			{
				isReversing = true;
				if (!accelPlaying)
				{
					aud.pitch = 1.0f;
					aud.clip = accelClip;
					aud.Play();
					accelPlaying = true;
				}
			}
			if (isReversing && blendT > 0.0f)
			{
				blendT -= boostSpeedZ*Time.deltaTime/boostDistZ;
			}
			else if (isReversing)
			{
				isReversing = false;
				isCloseShot = false;
				// A phase change during the shot sends the tank to the far end; otherwise it
				// returns to its earlier blend value.
				if (bossFinal.infiniGen.phase != prevPhase)
				{
					tz = 0;
				}
				else
				{
					tz = tfOld;
				}
				boostSpeedZ = 2.0f;
				accelPlaying = false;
			}
			tf = Mathf.Lerp(tfOld, tz, blendT);
			distZ = Mathf.Lerp(maxLoc, minLoc, tf);
		}
		else
		{
			// Under 40 on Z the target gap widens by about 5 units per second.
			if (fpc.rigidbody.velocity.z < 40.0f)
			{
				tz = Mathf.Clamp(tz - 5.0f * Time.deltaTime/(maxLoc - minLoc), 0.0f, 1.0f);
			}

			if (blendT < 1.0f)
			{
				blendT += boostSpeedZ*Time.deltaTime/boostDistZ;
			}
			tf = Mathf.Lerp(tfOld, tz, blendT);
			distZ = Mathf.Lerp(maxLoc, minLoc, tf);
		}
	}

	void ShiftGears()
	{
		if (shiftCooldownRemaining <= 0)
		{
			float randPick = Random.Range(0.9f, 1.0f);
			this.audio.pitch = randPick;
			shiftCooldownRemaining = shiftCooldown;
		}
		else
		{
			shiftCooldownRemaining -= Time.deltaTime;
		}
	}

	void EjectRagdoll()
	{
		Transform ragdoll = transform.Find("Person_Ragdoll(Clone)");
		if (ragdoll != null)
		{
			ragdoll.parent = null;
		}
	}

	public void StartThrowers()
	{
		// Requires an ObjectThrower on each of the three columns.
		for (int i = 0; i < columns.Length; i++)
		{
			ObjectThrower throw1 = columns[i].GetComponent<ObjectThrower>();
			throw1.isEnabled = true;
		}
	}

	public void BreakShield()
	{
		StartCoroutine(LerpShield(2.0f));
	}

	IEnumerator LerpShield(float timespan)
	{
		float t = 0;
		Vector3 startpos = shield.transform.localPosition;
		// Over timespan seconds the shield sinks 3.5 local units and turns to a random rotation of
		// up to 90 degrees per axis.
		Vector3 endpos = startpos + new Vector3(0.0f, -3.5f, 0.0f);
		float randrotx = Random.Range(-90.0f, 90.0f);
		float randroty = Random.Range(-90.0f, 90.0f);
		float randrotz = Random.Range(-90.0f, 90.0f);
		Quaternion startrot = shield.transform.localRotation;
		Quaternion endrot = Quaternion.Euler(new Vector3(randrotx, randroty, randrotz));
		while (t < 1.0f)
		{
			t += Time.deltaTime/timespan;
			shield.transform.localPosition = Vector3.Lerp(startpos, endpos, t);
			shield.transform.localRotation = Quaternion.Lerp(startrot, endrot, t);
			// Hiding the indicators and traps and clearing isTrapping repeats every frame of the
			// sink; the first frame already stops the trap cycle.
			for (int i = 0; i < indicators.Length; i++)
			{
				indicators[i].SetActive(false);
			}
			for (int i = 0; i < indicators.Length; i++)
			{
				traps[i].gameObject.SetActive(false);
			}
			isTrapping = false;
			yield return null;
		}
		// Destroyed once t reaches 1, after timespan (2 s).
		Destroy(shield.gameObject);
	}
}
