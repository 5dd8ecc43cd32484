/*
 * Places a fleeing car a gap distZ ahead of the player on Z and eases it toward a chosen X.
 * FixedUpdate runs LerpHoriz, LerpForward and ShiftGears in that order before placing the car, so
 * the distZ computed in this step is used at once. Booster hits shrink the gap, and a hit at the
 * closest gap starts a close shot that dives level with the player and then retreats. Once
 * isFinished is set, the car races away from the player's last position.
 */
using UnityEngine;

public class Boss_FleeingCar_Money : MonoBehaviour
{
	public float speedX = 1.0f;
	public float maxDistZ = 50.0f;
	public float startDistZ = 50.0f;
	public float horizPickTime = 1.0f;
	public AudioClip accelClip;
	public AudioClip skidClip;
	FirstPersonController fpc;
	Boss_Money bossMoney;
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
	/// <summary>
	/// Set to maxDistZ in Awake. Together with minLoc (0) it defines the range tf maps onto: tf 0
	/// gives maxLoc and tf 1 gives minLoc.
	/// </summary>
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
	AudioSource aud;
	float shiftCooldown = 2.0f;
	float shiftCooldownRemaining;
	bool firstFinish = true;

	// Use this for initialization
	void Awake() 
	{
		fpc = GameObject.FindGameObjectWithTag("Player").GetComponent<FirstPersonController>();
		bossMoney = GameObject.FindGameObjectWithTag("EditorScript").GetComponent<Boss_Money>();
		objectives = GameObject.FindGameObjectWithTag("CrossLevelObjects").GetComponent<Objectives>();
		aud = transform.Find("ExtraAudio").GetComponent<AudioSource>();
		distZ = startDistZ;
		oldDistZ = distZ;
		newDistZ = distZ;
		maxLoc = maxDistZ;
		// Starting blend value. The division requires maxLoc and minLoc to differ.
		tfOld = (maxLoc - startDistZ)/(maxLoc - minLoc);
		tz = tfOld;
	}

	void Update() 
	{
		// Countdown timer, so ejection runs at most once per ragdollEjectTime (0.5 s).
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

		    // The car's X is the swerve value nextX and its Z is a gap ahead of the player.
		    transform.position = new Vector3(nextX, 0.0f, ppos.z + distZ);
		}
		else
		{
			if (firstFinish)
			{
				finishDist = distZ;
				firstFinish = false;
			}
			// ppos keeps its last value here, so the gap grows 50 units per second from where the
			// player was.
			distZ += 50.0f * Time.deltaTime;
			transform.position = new Vector3(nextX, 0.0f, ppos.z + distZ);
		}
	}

	void LerpHoriz()
	{
		float lerpFunc = 0.0f;
		if (horizPickTimeRemaining <= 0.0f)
		{
			// A tz near 0.8 means the car is at its closest normal gap; only then does it pick a
			// random X, and it holds that X twice as long.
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
				// Farther away, the car steers toward the player's current X.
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
		// lerpFunc here is just speedX * Time.deltaTime, so each step moves that fraction of the
		// remaining distance.
		nextX = Mathf.Lerp(this.transform.position.x, xpos, lerpFunc);
	}

	void LerpForward()
	{
		if (fpc.boosterHit && !isBoosting && !isCloseShot)
		{
			float tChange;
			if (Mathf.Abs(tz - (maxLoc - minFollow)/(maxLoc - minLoc)) < 0.05f)
			{
				// Close shot: 0.3 added to 0.8 clamps at 1, which is a zero gap.
				tChange = 15.0f/(maxLoc - minLoc);
				tz = Mathf.Clamp(tz + tChange, 0.0f, 1.0f);
				boostSpeedZ = 10.0f;
				prevPhase = bossMoney.infiniGen.phase;
				isCloseShot = true;
			}
			else
			{
				tChange = 10.0f/(maxLoc - minLoc);
				tz = Mathf.Clamp(tz + tChange, 0.0f, (maxLoc - minFollow)/(maxLoc - minLoc));
				boostSpeedZ = 7.0f;
			}
			// The new blend runs from the current tf toward the new tz as blendT rises from 0 to 1.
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
			// Slowing under 10 on Z zeroes blendT and sets reversing, so the shot ends on this
			// step.
			if (fpc.rigidbody.velocity.z < 10.0f)
			{
				blendT = 0;
				isReversing = true;
			}

			if (!isReversing && blendT < 1.0f)
			{
				// 10 * 0.02 / 5 = 0.04 per step, so the dive lasts about 25 steps.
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
				// The car goes back to the far end if the phase changed since the shot began;
				// otherwise it returns to the earlier blend value.
				if (bossMoney.infiniGen.phase != prevPhase)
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
			// The threshold here is 40. A slower player sees tz fall 0.1 per second with a 50
			// range, which is 5 units of gap per second.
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

			if (oldDistZ != distZ)
			{
				oldDistZ = distZ;
			}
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

	public bool HasFleed()
	{
		// Escape test: the gap is above 0.95 * maxDistZ.
		return distZ > 0.95f*maxDistZ;
	}
}
