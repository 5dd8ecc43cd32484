/*
 * Keeps a fleeing car ahead of the player. Each physics step takes x from LerpHoriz and the
 * forward gap distZ from LerpForward, then places the car at the player's z plus that gap.
 * LerpForward eases tf toward a target tz by blendT. distZ maps tf from maxLoc at 0 down to minLoc
 * at 1. Booster hits raise tz, and a slow player lowers it. After isFinished is set, the gap grows
 * from the last recorded player position. Update separately detaches a carried ragdoll every half
 * second.
 */
using UnityEngine;

public class Boss_FleeingCar : MonoBehaviour
{
	public float speedX = 1f;
	public float maxDistZ = 50f;
	public float horizPickTime = 1f;

	public AudioClip accelClip;
	public AudioClip skidClip;

	FirstPersonController fpc;
	Boss_Tony2 bossTony;
	Objectives objectives;
	float horizPickTimeRemaining;

	Vector3 ppos;
	float xpos;
	float nextX;

	bool isBoosting;
	float boostSpeedZ = 5f;
	float boostDistZ = 5f;
	float distZ;
	float oldDistZ;
	float newDistZ;
	float tf;
	float tz;
	float maxLoc = 15f;
	float minLoc = 0f;
	float minFollow = 10f;
	float tfOld;
	float blendT;
	bool isCloseShot;
	bool isReversing;
	float ragdollEjectTime = 0.5f;
	float ragdollEjectTimeRemaining;
	int prevPhase;
	bool firstFinish = true;

	bool accelPlaying;
	AudioSource aud;
	float shiftCooldown = 2f;
	float shiftCooldownRemaining;


	[HideInInspector]
	public bool isFinished;
	float finishDist;

	void Awake()
	{
		fpc = GameObject.FindGameObjectWithTag("Player").
				GetComponent<FirstPersonController>();
		bossTony = GameObject.FindGameObjectWithTag("EditorScript").
				GetComponent<Boss_Tony2>();
		objectives = GameObject.FindGameObjectWithTag("CrossLevelObjects").
				GetComponent<Objectives>();
		aud = transform.Find("ExtraAudio").GetComponent<AudioSource>();

		distZ = maxDistZ;
		oldDistZ = distZ;
		newDistZ = distZ;
		// Tying maxLoc to maxDistZ makes tz 0 give a gap of maxDistZ and tz 1 give 0.
		maxLoc = maxDistZ;
	}

	// Update is called once per frame
	void Update ()
	{
		if(ragdollEjectTimeRemaining <= 0)
		{
			EjectRagdoll ();
			ragdollEjectTimeRemaining = ragdollEjectTime;
		} else {
			ragdollEjectTimeRemaining -= Time.deltaTime;
		}
	}
	
	void FixedUpdate ()
	{
		if(!isFinished)
		{
			ppos = fpc.transform.position;
			LerpHoriz();
			LerpForward ();
			ShiftGears ();
			// The x coordinate is held in nextX; the car stays distZ ahead of the player.
			transform.position = new Vector3(nextX, 0, ppos.z + distZ);
		} else {
			if(firstFinish) {

				finishDist = distZ;
				firstFinish = false;
			}

			// ppos is no longer refreshed here, so the car pulls away from the player's last
			// recorded z at 50 units per second.
			distZ += 50f * Time.deltaTime;
			transform.position = new Vector3(nextX, 0, ppos.z + distZ);
		}
	}

	void LerpHoriz()
	{
		float t = 0f;
		if(horizPickTimeRemaining <= 0)
		{
			// With the defaults, the follow mark is (50 - 10) / 50 = 0.8, a gap of 10. Near that
			// mark the car swerves to a random x in [-4, 4] and holds it twice as long; otherwise
			// it tracks the player's x.
			if(Mathf.Abs(tz - (maxLoc - minFollow) / (maxLoc - minLoc)) < 0.05f)
			{
				float xr = Random.Range (-4f, 4f);
				xpos = xr;
				horizPickTimeRemaining = horizPickTime * 2;
				// The integer Range calls give a one-in-four skid chance, with pitch 0.6, 0.8 or
				// 1.0.
				xr = Random.Range(0, 4);
				if(xr == 0)
				{
					xr = Random.Range(3, 6);
					aud.pitch = 0.2f * xr;
					aud.clip = skidClip;
					aud.Play ();
				}
			} else {
				xpos = ppos.x;
				horizPickTimeRemaining = horizPickTime;
			}

		} else {
			t = 0f;
			horizPickTimeRemaining -= Time.deltaTime;
		}

		if(t < 1f)
		{
			t += speedX * Time.deltaTime;
		}

		// t starts at 0 on every call, so each step covers speedX * deltaTime of the remaining
		// gap. At speedX 1 that is 2% per 0.02 s step.
		nextX = Mathf.Lerp(transform.position.x, xpos, t);
	}

	void LerpForward()
	{


		if(fpc.boosterHit && !isBoosting && !isCloseShot)
		{
			float closeAmt;
			// A boost at the follow mark adds 15 / 50 = 0.3 to tz, reaching 1 (gap 0), and starts
			// a close shot. Anywhere else it adds 0.2, capped at the mark, so tz 0.3 becomes 0.5.
			if(Mathf.Abs(tz - (maxLoc - minFollow) / (maxLoc - minLoc)) < 0.05f)
			{
				closeAmt = 15f / (maxLoc - minLoc);
				tz = Mathf.Clamp (tz + closeAmt, 0f, 1f);
				boostSpeedZ = 10f;

				prevPhase = bossTony.infiniGen.phase;
				isCloseShot = true;
			} else {
				closeAmt = 10f / (maxLoc - minLoc);
				tz = Mathf.Clamp (tz + closeAmt, 0f, (maxLoc - minFollow) / (maxLoc - minLoc));
				boostSpeedZ = 7f;
			}
			tfOld = tf;
			blendT = 0f;
			isBoosting = true;
		} else {
			// isBoosting clears on a step without a new hit, so a boosterHit held over consecutive
			// steps triggers on every other step.
			isBoosting = false;
		}

		if(isCloseShot)
		{
			if(fpc.rigidbody.velocity.z < 10)
			{
				blendT = 0f;
				isReversing = true;
			}
			if(!isReversing && blendT < 1f)
			{

				// At boostSpeedZ 10 and boostDistZ 5, blendT climbs 2 per second and reaches 1 in
				// half a second before reversing.
				blendT += boostSpeedZ * Time.deltaTime / boostDistZ;
			} else {
				isReversing = true;

				if(!accelPlaying)
				{
					aud.pitch = 1f;
					aud.clip = accelClip;
					aud.Play ();
					accelPlaying = true;
				}
			}

			if(isReversing && blendT > 0f)
			{
				blendT -= boostSpeedZ * Time.deltaTime / boostDistZ;
			} else if (isReversing) {
				isReversing = false;
				isCloseShot = false;
				// A phase change during the close shot resets the target to the widest gap. Blends
				// afterwards run at speed 2, so they take 2.5 s.
				if(bossTony.infiniGen.phase != prevPhase)
				{
					tz = 0f;
				} else {
					tz = tfOld;
				}
				boostSpeedZ = 2f;
				accelPlaying = false;
			}

			tf = Mathf.Lerp(tfOld, tz, blendT);
			distZ = Mathf.Lerp(maxLoc, minLoc, tf);

		} else {
			if(fpc.rigidbody.velocity.z < 40f)
			{
				// Below forward speed 40, the target drops 0.1 per second, which widens the gap by
				// up to 5 units per second once blendT is 1.
				tz = Mathf.Clamp (tz - 5f * Time.deltaTime / (maxLoc - minLoc), 0f, 1f);
			}
			if(blendT < 1f)
			{
				blendT += boostSpeedZ * Time.deltaTime / boostDistZ;
			}
			
			tf = Mathf.Lerp(tfOld, tz, blendT);
			distZ = Mathf.Lerp(maxLoc, minLoc, tf);
		}
	}

	void ShiftGears()
	{
		if(shiftCooldownRemaining <= 0)
		{
			float shiftP = Random.Range(0.9f, 1.0f);
			// This pitch change goes to the object's own AudioSource, so aud's skid and
			// acceleration clips are untouched.
			audio.pitch = shiftP;
			shiftCooldownRemaining = shiftCooldown;
		} else {
			shiftCooldownRemaining -= Time.deltaTime;
		}
	}

	void EjectRagdoll()
	{
		// Detaching the ragdoll leaves it behind in the world as the car moves on.
		Transform rag = transform.Find("Person_Ragdoll(Clone)");
		if(rag != null)
		{
			rag.parent = null;
		}
	}
}
