/*
 * Keeps a fleeing car ahead of the player on Z by a gap, distZ, while it swerves on X. Each
 * physics step FixedUpdate reads the player's position. LerpHoriz then picks a target X and eases
 * toward it, and LerpForward blends tf from tfOld toward tz and maps the result onto distZ.
 * ShiftGears varies the engine pitch last. Booster hits shrink the gap and slow driving widens it.
 * Boss_Money polls HasFleed and sets isFinished, and after that the car drives off.
 */
using UnityEngine;

public class Boss_FleeingCarX : MonoBehaviour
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
	/// Replaced by maxDistZ in Awake. With minLoc left at 0, tf 0 gives a gap of maxLoc and tf 1
	/// puts the car at the player's Z.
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
		// Needs maxLoc to differ from minLoc. With startDistZ 50 and maxLoc 50 this gives 0, the
		// far end.
		tfOld = (maxLoc - startDistZ)/(maxLoc - minLoc);
		tz = tfOld;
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

		    // The car's X is the swerve value nextX and its Z is a gap from the player, so the car
		    // always moves with the player in Z.
		    transform.position = new Vector3(nextX, 0.0f, ppos.z + distZ);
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

	void LerpHoriz()
	{
		// Reset on every call, so the fraction is just speedX * Time.deltaTime: speedX 1 with a
		// 0.02 s step closes 2% of the remaining gap to xpos per step.
		float lerpFunc = 0.0f;
		if (horizPickTimeRemaining <= 0.0f)
		{
			// The car swerves at random within -4..4 only while tz is within 0.05 of the closest
			// gap, (50 - 10) / 50 = 0.8 by default; otherwise it follows the player's X.
			if (Mathf.Abs(tz - (maxLoc - minFollow)/(maxLoc - minLoc)) < 0.05f)
			{
				float randPick = Random.Range(-4.0f, 4.0f);
				xpos = randPick;
				horizPickTimeRemaining = horizPickTime*2.0f;

				// The integer pick is 0..3, so one time in four a skid plays at pitch 0.6, 0.8 or
				// 1.0.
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
			Debug.Log("is boosting");
			float tChange;
			// At the closest gap a hit adds 15 / 50 = 0.3, clamped to 1, which brings the car
			// level with the player in a close shot.
			if (Mathf.Abs(tz - (maxLoc - minFollow)/(maxLoc - minLoc)) < 0.05f)
			{
				tChange = 15.0f/(maxLoc - minLoc);
				tz = Mathf.Clamp(tz + tChange, 0.0f, 1.0f);
				boostSpeedZ = 10.0f;
				prevPhase = bossMoney.infiniGen.phase;
				isCloseShot = true;
			}
			else
			{
				tChange = 10.0f/(maxLoc - minLoc);
				// Other hits add 0.2 but stop at the closest-gap value, so this kind of hit never
				// brings the car nearer than minFollow.
				tz = Mathf.Clamp(tz + tChange, 0.0f, (maxLoc - minFollow)/(maxLoc - minLoc));
				boostSpeedZ = 7.0f;
			}
			// Each boost blends from where the car is now (tf) to the new tz over blendT 0..1.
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
			// A player slower than 10 on Z aborts the shot: blendT 0 ends the retreat on this same
			// step.
			if (fpc.rigidbody.velocity.z < 10.0f)
			{
				blendT = 0;
				isReversing = true;
			}

			if (!isReversing && blendT < 1.0f)
			{
				// 10 * 0.02 / 5 = 0.04 per step, so the dive in takes about 25 steps.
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
				// If the phase changed during the shot, the car goes back to the far end;
				// otherwise it returns to its blend value from before the shot.
				if (bossMoney.infiniGen.phase != prevPhase)
				{
					tz = 0;
				}
				else
				{
					tz = tfOld;
				}
				// The return blends at 2 * 0.02 / 5 = 0.008 per step, about 125 steps.
				boostSpeedZ = 2.0f;
				accelPlaying = false;
			}
			tf = Mathf.Lerp(tfOld, tz, blendT);
			distZ = Mathf.Lerp(maxLoc, minLoc, tf);
		}
		else
		{
			// Below 43.7 on Z, tz drops 5 / 50 = 0.1 per second, widening the target gap by 5
			// units a second.
			if (fpc.rigidbody.velocity.z < 43.7f)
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

	public bool HasFleed()
	{
		// True once the gap exceeds 95% of maxDistZ, e.g. over 47.5 for 50.
		return distZ > 0.95f*maxDistZ;
	}
}
