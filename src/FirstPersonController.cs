/*
 * Flies the player's rigidbody forward. FixedUpdate applies strafing from eased axis or touch
 * input, hover lift toward maxLiftHeight, pickup lift, boost and control-flip effects, and a
 * forward speed cap. Update runs the countdown, position clamps, run-ending checks and the
 * slow-motion charge. Slow motion divides Time.timeScale, fixedDeltaTime and maximumDeltaTime by a
 * factor and keeps the slowed values, so they can later be eased back to the originals from Start.
 * Awake sets time to zero and nothing moves until UnpauseGame. isStarting stays true, blocking
 * strafing and most of Update, until the coroutine launched by SlowTimeStarting clears it. Every
 * ending goes through SetDead, which passes a mode and reason to HUDController.ShowResults.
 */
using UnityEngine;
using System.Collections;

public class FirstPersonController : MonoBehaviour
{
	//variables
	public float fireSpeed = 30f;
	public float strafeSpeed = 10f;//lateral movement
	public float maxTimeRemaining = 10f;
	[HideInInspector]
	public float timeRemaining = 10f;
	/// <summary>
	/// Cleared by SetDead; while false, FixedUpdate applies no strafing, lift, boost or speed cap.
	/// </summary>
	bool isMoving = true;
	/// <summary>
	/// Forward (z) speed under which the halt countdown runs; staying under it for haltTime ends
	/// the run as "stopped".
	/// </summary>
	public float failSpeed = 5f;
	public float haltDuration = 1f;
	public bool isTesting;

	float slowmoTime = 5f;
	/// <summary>
	/// This and slowmoFactor are replaced from PlayerSpecs in Start.
	/// </summary>
	float maxSlowmoCharge = 4f;
	float slowmoFactor = 5f;//higher means the slowmo will be slower
	/// <summary>
	/// Easing span used when the start sequence ends; ResetTimeScale(float) overwrites it with
	/// whatever span it is given.
	/// </summary>
	float slowmoResetTime = 1f;

	float startSequenceTime = 2.0f;//how quick you want the start sequence to be
	float startSequenceSlowFactor = 10f;//the higher the number the longer it will take
	bool  isStarting = true;

	/// <summary>
	/// Multiplies strafe speed: slowHandling (2) while slowed, back to 1 once easing to normal time
	/// begins.
	/// </summary>
	float handlingBoost = 1f;
	float slowHandling = 2f;

	/// <summary>
	/// Seconds left in the halt countdown, refilled whenever forward speed climbs back over
	/// failSpeed.
	/// </summary>
	float haltTime = 0.5f;

	public float maxLiftHeight = 1.7f; //max height the player can attain

	bool isPaused;
	/// <summary>
	/// Time scale saved by PauseGame for UnpauseGame to restore.
	/// </summary>
	float pauseTimeScale;
	
	[HideInInspector]
	public float elapsedTime;
	[HideInInspector]
	public int elapsedFrames;

	float prevRealTime;

	float maxSpeed;//maximum speed attainable
	Vector3 velocity;//movement vector

	float upForce;//the amount of force to use in upwards lift force calculations

	/// <summary>
	/// Unslowed originals captured in Start; the slow* fields hold the slowed values that easing
	/// starts from.
	/// </summary>
	float fixedDeltaTime;
	float maximumDeltaTime;
	float slowTimeScale, slowFixedDeltaTime, slowMaximumDeltaTime;

	float liftTime;
	float liftAccel;

	float boostTime;
	float boostAccel;

	[HideInInspector]
	public bool isBoosting = false;
	[HideInInspector]
	public bool boosterHit = false;
	/// <summary>
	/// Used with boosterHit: see the trace in FixedUpdate.
	/// </summary>
	[HideInInspector]
	public bool boosterWasHit = false;

	bool isSlowmo = false;
	/// <summary>
	/// Ranges from 0 to maxSlowmoCharge; slow motion can only start when it is exactly full.
	/// </summary>
	float slowmoCharge = 0f;

	bool isSlowmoResetting = false;

	TextMesh velocityText;
	TextMesh pointsText;
	TextMesh slowmoText;

	bool isDead = false;

	public int points;

	float currentSlowFactor;

	[HideInInspector]
	public PlayerSpecs specs;
	InputEasing inputEasing;	

	bool isAboveBounds = false;

	bool isHalting = false;

	AndroidTouch aTouch;
	Vector3 touchPosition;

	HUDController hudController;

	Objectives objectives;

	bool isGuiPressed;

	UILabel heightLabel;

	float flipTime = 0f;
	/// <summary>
	/// Set to -1 by FlipControls to mirror strafing until flipTime runs out.
	/// </summary>
	int flipVal = 1;
	GameObject flipperCameraEffect;
	public GameObject flipperStopEffect;
	float flameTime = 0f;
	[HideInInspector]
	public GameObject flamerCameraEffect;

	InputProbe inputProbe;

	void Awake() {
		PauseGame();
	}

	void OnDisable() {
		pauseTimeScale = 1;
		UnpauseGame();
		ResetTimeScale();
	}

	IEnumerator StartSequence() {
		float timeBefore = Time.realtimeSinceStartup;
		// WaitForSeconds counts scaled time, so scaling by timeScale makes this about
		// startSequenceTime real seconds: at timeScale 0.1 it waits 0.2 scaled, which is 2 real
		// seconds.
		yield return new WaitForSeconds(startSequenceTime*Time.timeScale);
		isStarting = false;
		ResetTimeScale(slowmoResetTime);
	}

	/// <summary>
	/// Looks up HeightLabel, GlobalScripts and CrossLevelObjects by tag with no check; only the
	/// GUIContainer and EffectCamera lookups allow those objects to be absent.
	/// </summary>
	void Start () {
		timeRemaining = maxTimeRemaining;

		heightLabel = GameObject.FindGameObjectWithTag("HeightLabel").GetComponent<UILabel>();

		aTouch = GameObject.FindGameObjectWithTag("GlobalScripts").GetComponent<AndroidTouch>();

		specs = GetComponent<PlayerSpecs>();
		inputEasing = GetComponent<InputEasing>();

		if(GameObject.FindGameObjectWithTag("GUIContainer")) {
		    hudController = GameObject.FindGameObjectWithTag("GUIContainer").GetComponent<HUDController>();
		}

		objectives = GameObject.FindGameObjectWithTag("CrossLevelObjects").GetComponent<Objectives>();

		// Launch speed as a share of top speed: maxSpeed 40 with firePercent 0.5 starts the player
		// at 20 along z.
		velocity = new Vector3(0f, 0f, specs.maxSpeed * specs.firePercent);

		rigidbody.mass = specs.mass;

		// Hover force is 9.5 plus lift, times mass. With lift 0 this is a little under Unity's
		// default gravity of 9.81, so the player sinks slowly.
		upForce = (9.5f+ specs.lift)*rigidbody.mass;

		maxSlowmoCharge = specs.slowmoTime;
		slowmoFactor = specs.slowmoFactor;

		rigidbody.velocity = velocity;

		// Read before any slowdown so both ResetTimeScale overloads have true originals to return
		// to.
		fixedDeltaTime = Time.fixedDeltaTime;
		maximumDeltaTime = Time.maximumDeltaTime;

		prevRealTime = Time.realtimeSinceStartup;

		maxSpeed = specs.maxSpeed;

		// Flappy levels allow only 30% of the halt time: a haltDuration of 1 gives 0.3 seconds
		// below failSpeed.
		if(objectives.isFlappy) {
			haltTime = 0.3f*haltDuration;
		}
		else {
			haltTime = haltDuration;
		}
		GameObject tempGO = GameObject.Find("EffectCamera");
		if(tempGO!=null) {
		    flipperCameraEffect = tempGO.transform.Find("FlipperScreenParticles").gameObject;
		    flipperCameraEffect.SetActive(false);
		    flipperCameraEffect.audio.Stop();

			flipperStopEffect = flipperCameraEffect.transform.Find("FlipperStopParticles").gameObject;
			flipperStopEffect.SetActive(false);
		}
		if(tempGO!=null && tempGO.transform.Find("FlamerScreenEffect")!=null) {
			flamerCameraEffect = tempGO.transform.Find("FlamerScreenEffect").gameObject;
			flamerCameraEffect.SetActive(false);
			flamerCameraEffect.audio.Stop();
		}

		inputProbe = GameObject.FindGameObjectWithTag("GlobalScripts").GetComponent<InputProbe>();
	}
	
	// Update is called once per frame
	void Update () {
		// While paused, the timer, end checks and input are all skipped.
		if(isPaused) {
			return;
		}
		elapsedTime+=Time.deltaTime;
		elapsedFrames++;

		if(Input.GetButtonUp("Reset") || Input.GetKeyUp(inputProbe.reset_alt)) {
			ResetLevel();
		}
		// A run ends once: after death neither these checks nor the timer end it again.
		if(objectives.maxed && !isDead) {
			SetDead(true, 1, "maxed");
		}
		else if(objectives.finished && !isDead) {
			SetDead(true, 1, string.Empty);
		}

		if(!isDead) {
			timeRemaining -= Time.deltaTime;
		}
		if(timeRemaining < 0f) {
			timeRemaining = 0f;
			SetDead(true, 0, "time");
		}

		// Uses scaled deltaTime, so slow motion stretches the real time the player may stay below
		// failSpeed.
		if(isHalting) {
			haltTime-=Time.deltaTime;
			if(isHalting && haltTime<=0f && !isDead) {
				SetDead(true, 0, "stopped");
			}
		}

		// During the intro, Update stops here, so clamping, the charge and bullet-time input wait;
		// prevRealTime is still kept current.
		if(isStarting && startSequenceTime > 0f) {
			prevRealTime = Time.realtimeSinceStartup;
			return;
		}
		// Keeps the player upright and inside x in [-4.5, 4.5] and y at or under 4.0. Dropping to
		// y 0.15 or lower counts as touching the ground.
		transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
		if(transform.position.x < -4.5f) {
			transform.position = new Vector3(-4.5f, transform.position.y, transform.position.z);
		}
		else if(rigidbody.position.x > 4.5f) {
			transform.position = new Vector3(4.5f, transform.position.y, transform.position.z);
		}
		if(transform.position.y > 4.0f) {
			transform.position = new Vector3(transform.position.x, 4.0f, transform.position.z);
		}
		else if(transform.position.y <= 0.15f && !isDead) {
			audio.Play();
			SetDead(true, 0, "grounded");
		}
		if(isSlowmo) {
			// Divides by timeScale so the charge drains in real seconds: at timeScale 0.2 a 0.004
			// frame step drains 0.02.
			slowmoCharge -= Time.deltaTime/Time.timeScale;
			if(slowmoCharge <= 0f) {
				slowmoCharge = 0f;
				ResetTimeScale(1f);
			}
		}
		else {
			// Refills at maxSlowmoCharge/slowmoCooldownTime per scaled second: a charge of 4 with
			// a cooldown of 8 refills 0.5 per second and is full after 8 seconds.
			slowmoCharge = Mathf.Clamp((slowmoCharge+(Time.deltaTime*maxSlowmoCharge/specs.slowmoCooldownTime)), 0, maxSlowmoCharge);
		}
		// After death, forward speed drops by 10 per second until it reaches zero, and then all
		// velocity is zeroed.
		if(isDead) {
			if(rigidbody.velocity.z > 0) {
				rigidbody.velocity -= new Vector3(0, 0, 10f*Time.deltaTime);
			}
			else {
				rigidbody.velocity = new Vector3(0, 0, 0);
			}
		}

		if(objectives.bulletTimeEnabled) {
			if(Input.GetButtonDown("Select") || Input.GetKeyDown(inputProbe.select_alt)) {
				if(!isSlowmo) {
					Slowmo(slowmoTime, slowmoFactor);
				}
				else {
					ResetTimeScale(1f);
				}
			}
		}

		prevRealTime = Time.realtimeSinceStartup;
	}

	void FixedUpdate() {
	    if(isMoving) {

			// Dropping below failSpeed starts the halt countdown; exceeding it again cancels it
			// and refills haltTime, to 30% of haltDuration on flappy levels as in Start.
			if(rigidbody.velocity.z < failSpeed && !isHalting) {
				isHalting = true;
			}
			if(isHalting) {
				if(rigidbody.velocity.z > failSpeed) {
					isHalting = false;
					haltTime = objectives.isFlappy ? 0.3f*haltDuration : haltDuration;
				}
			}

			if(!isStarting) {
				// Strafing is skipped while the HUD reports a press, so on-screen buttons don't
				// also steer.
				if(hudController == null || !hudController.isPressed) {
					float currentMoveVal = inputEasing.horizontal;
					// Halves strafeSpeed, then applies slow-motion handling and flip. With
					// strafeSpeed 10 this gives 5 normally, 10 while slowed, and -10 while slowed
					// and flipped.
					float tempStrafeSpeed = (strafeSpeed/2f)*handlingBoost*flipVal;
					float joyHorSpeed = tempStrafeSpeed;
					// Axis input wins over touch. A held touch steers toward the half of the
					// screen it is on; any other touch state stops sideways motion.
					if(currentMoveVal != 0f) {
						rigidbody.velocity = new Vector3(currentMoveVal*tempStrafeSpeed, rigidbody.velocity.y, rigidbody.velocity.z);
					}
					else if(aTouch.HasPress()) {
						if(aTouch.fingers[aTouch.lastFinger].state.Equals("held")) {
							Vector2 touchPosition = aTouch.fingers[aTouch.lastFinger].position;
							float halfWidth = Camera.main.pixelWidth/2f;
							if(touchPosition.x < halfWidth) {
								rigidbody.velocity = new Vector3(-joyHorSpeed, rigidbody.velocity.y, rigidbody.velocity.z);
							}
							if(touchPosition.x > halfWidth) {
								rigidbody.velocity = new Vector3(joyHorSpeed, rigidbody.velocity.y, rigidbody.velocity.z);
							}
						}
						else if(aTouch.fingers[aTouch.lastFinger].state.Equals("up")) {
							joyHorSpeed = 0f;
							rigidbody.velocity = new Vector3(joyHorSpeed, rigidbody.velocity.y, rigidbody.velocity.z);
						}
						else {
							rigidbody.velocity = new Vector3(0f, rigidbody.velocity.y, rigidbody.velocity.z);
						}
					}
					else {
						rigidbody.velocity = new Vector3(0f, rigidbody.velocity.y, rigidbody.velocity.z);
					}
				}
			}
		    // Hover lift is only pushed while not rising: full force below maxLiftHeight, half
		    // force above it.
		    if(rigidbody.velocity.y <= 0) {
				if(rigidbody.position.y < maxLiftHeight) {
				    rigidbody.AddForce(new Vector3(0, upForce, 0));
				}
				else {
				    rigidbody.AddForce(new Vector3(0, upForce/2, 0));
				}
			}

			// On dropping back under maxLiftHeight after being above it, vertical speed is zeroed
			// to damp bouncing.
			if(isAboveBounds) {
				if(rigidbody.position.y < maxLiftHeight) {
					isAboveBounds = false;
					rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0f, rigidbody.velocity.z);
				}
			}

			if(rigidbody.position.y > maxLiftHeight) {
				isAboveBounds = true;
			}

			if(liftTime > 0f) {
				liftTime -= Time.deltaTime;
				if(rigidbody.position.y < maxLiftHeight) {
					// Stronger the lower the player is: with maxLiftHeight 1.7, y 0.85 gives 1.0
					// and y 0 gives 1.5.
					float force = ((maxLiftHeight-rigidbody.position.y)/maxLiftHeight)+0.5f;
				    rigidbody.AddForce(new Vector3(0, liftAccel*rigidbody.mass*force, 0));
				}
				else {
					rigidbody.AddForce(new Vector3(0, -liftAccel*rigidbody.mass*3f, 0));
				}
			}

			// Trace: Boost sets boosterHit. The first step marks boosterWasHit, and the next step
			// clears both before marking boosterWasHit again. So boosterHit is visible for about
			// one physics step after Boost.
			if(boosterWasHit) {
				boosterHit = false;
				boosterWasHit = false;
			}
			if(boostTime > 0f) {
				boosterWasHit = true;
				boostTime -= Time.deltaTime;
				rigidbody.AddForce(new Vector3(0, 0, boostAccel*rigidbody.mass));
			}

			// The stop effect appears in the last 0.7 seconds of a flip. Once the flip ends,
			// flipVal returns to 1 and both flipper effects go off.
			if(flipTime > 0f) {
				flipTime -= Time.deltaTime;

				if(!flipperStopEffect.activeSelf && flipTime < 0.7f && flipperStopEffect != null) {
					Debug.Log("FLIPPER STOP EFCT");
					flipperStopEffect.SetActive(true);
				}
			}
			else {
				flipVal = 1;
				if(flipperCameraEffect != null) {
					flipperCameraEffect.SetActive(false);
					flipperCameraEffect.audio.Stop();
				}

				if(flipperStopEffect != null) {
					flipperStopEffect.SetActive(false);
				}
			}
			if(rigidbody.velocity.z > maxSpeed) {
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, maxSpeed);
			}

			// Test mode pins height to maxLiftHeight and forward speed to 30.
			if(isTesting) {
				rigidbody.position = new Vector3(rigidbody.position.x, maxLiftHeight, rigidbody.position.z);
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 30f);
			}
		}
	}

	void LateUpdate() {
	}

	/// <summary>
	/// Divides the current values, not the originals, so slowing an already slowed time compounds
	/// the effect.
	/// </summary>
	private void SlowTime(float slow_factor) {
		isSlowmo = true;
		handlingBoost = slowHandling;
		Time.timeScale = slowTimeScale = Time.timeScale/slow_factor;
		Time.fixedDeltaTime = slowFixedDeltaTime = Time.fixedDeltaTime/slow_factor;
		Time.maximumDeltaTime = slowMaximumDeltaTime = Time.maximumDeltaTime/slow_factor;
		currentSlowFactor = slow_factor;
		SetObstaclePitch(1/slow_factor);
	}

	/// <summary>
	/// Slows time for the intro and starts the coroutine that clears isStarting and eases time
	/// back.
	/// </summary>
	public void SlowTimeStarting() {
		SlowTime(startSequenceSlowFactor);
		StartCoroutine(StartSequence());
	}

	/// <summary>
	/// Time.timeScale and the delta limits persist across scene loads, so pause and slow motion are
	/// undone before reloading.
	/// </summary>
	public void ResetLevel() {
		UnpauseGame();
		ResetTimeScale();
		// Start finds a HUDController only when a GUIContainer exists; without one no Loading shows.
		if(hudController != null) {
			hudController.ShowLoading();
		}
		Application.LoadLevel(Application.loadedLevel);
	}

	/// <summary>
	/// Restores normal time at once; the eased overload below does it gradually.
	/// </summary>
	void ResetTimeScale() {
		isSlowmo = false;
		Time.timeScale = 1f;
		Time.fixedDeltaTime = fixedDeltaTime;
		Time.maximumDeltaTime = maximumDeltaTime;
		currentSlowFactor = 1f;
	}

	/// <summary>
	/// isSlowmo is cleared first, so the coroutine aborts only if slow motion is started again.
	/// </summary>
	void ResetTimeScale(float time_span) {
		isSlowmo = false;
		isSlowmoResetting = true;
		slowmoResetTime = time_span;
		StartCoroutine(ResetTimeScaleOverTime(time_span));
	}

	IEnumerator ResetTimeScaleOverTime(float time_span) {
		handlingBoost = 1f;
		float elapsed = 0f;
		float timeBefore = Time.realtimeSinceStartup;
		while(elapsed < 1f) {
			if(isDead) {
				ResetTimeScale();
				yield break;
			}
			// A slow motion started again meanwhile is not eased away.
			if(isSlowmo) {
				yield break;
			}
			if(!isPaused) {
				// Progress in approximately real seconds over time_span: with a span of 1, values
				// reach normal after about one real second. Mathf.Lerp clamps progress past 1.
				elapsed += Time.deltaTime/Time.timeScale/time_span;
			    SetTimeScale(1f, elapsed);
			}
			yield return null;
		}
	}

	void SetTimeScale(float time_scale, float time_span) {
		float deltaTime = Time.realtimeSinceStartup - prevRealTime;
		// Interpolates from the slowed values stored by SlowTime back to the originals from Start.
		Time.timeScale = Mathf.Lerp(slowTimeScale, time_scale, time_span);
		Time.fixedDeltaTime = Mathf.Lerp(slowFixedDeltaTime, fixedDeltaTime, time_span);
		Time.maximumDeltaTime = Mathf.Lerp(slowMaximumDeltaTime, maximumDeltaTime, time_span);
		currentSlowFactor = 1f;
		SetObstaclePitch(Time.timeScale, time_span);
	}

	/// <summary>
	/// Returns the launch velocity computed in Start, not the rigidbody's current velocity.
	/// </summary>
	public Vector3 GetVelocity() {
		return velocity;
	}

	/// <summary>
	/// Lift and Boost replace any running effect rather than adding to it.
	/// </summary>
	public void Lift(float lift_time, float lift_accel) {
		liftTime = lift_time;
		liftAccel = lift_accel;
	}

	public void Boost(float boost_time, float boost_accel) {
		boostTime = boost_time;
		boostAccel = boost_accel;
		boosterHit = true;
	}

	public void StopBoost() {
		boostTime = 0f;
	}
	
	/// <summary>
	/// Uses the flipper effects without the null checks FixedUpdate makes, so it needs EffectCamera
	/// to have been found in Start.
	/// </summary>
	public void FlipControls(float flip_time) {
		flipTime = flip_time;
		flipVal = -1;
		flipperCameraEffect.SetActive(true);
		flipperStopEffect.SetActive(false);
		flipperCameraEffect.audio.Play();
	}

	public void FlameOn(float flame_time) {
		flameTime = flame_time;
		flamerCameraEffect.SetActive(true);
		flamerCameraEffect.audio.Play();
	}

	/// <summary>
	/// Fires only on a full charge; the refill clamp lands exactly on maxSlowmoCharge, so the
	/// equality can be met.
	/// </summary>
	public void Slowmo(float slow_time, float slow_factor) {
		if(slowmoCharge == maxSlowmoCharge) {
			SlowTime(slow_factor);
		}
	}

	/// <summary>
	/// Resets time first, so the factor divides the originals. It leaves isSlowmo false, so no
	/// charge drains and Update never ends this slowdown.
	/// </summary>
	public void SlowTimeWithoutCharge(float slow_factor) {
		ResetTimeScale();
		handlingBoost = slowHandling;
		Time.timeScale = slowTimeScale = Time.timeScale/slow_factor;
		Time.fixedDeltaTime = slowFixedDeltaTime = Time.fixedDeltaTime/slow_factor;
		Time.maximumDeltaTime = slowMaximumDeltaTime = Time.maximumDeltaTime/slow_factor;
		currentSlowFactor = slow_factor;
		SetObstaclePitch(1/slow_factor);
	}

	/// <summary>
	/// Affects only objects tagged Obstacle that exist at the moment of the call.
	/// </summary>
	void SetObstaclePitch(float pitch) {
		GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Obstacle");
		foreach(GameObject obstacle in obstacles) {
			if(obstacle.audio != null) {
				obstacle.audio.pitch = pitch;
			}
		}
	}

	void SetObstaclePitch(float pitch, float time_span) {
		GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Obstacle");
		foreach(GameObject obstacle in obstacles) {
			if(obstacle.audio != null) {
				obstacle.audio.pitch = pitch;
			}
		}
	}

	/// <summary>
	/// The mode is 1 when objectives are maxed or finished and 0 for time, stop or ground failures.
	/// The second ShowResults argument marks flappy levels. Screen effects go off even when is_dead
	/// is false.
	/// </summary>
	public void SetDead(bool is_dead, int mode, string reason) {
		isDead = is_dead;
		isMoving = !is_dead;
		if(isDead) {
			if(objectives.isFlappy) {
			    hudController.ShowResults(mode, 1, reason);
			}
			else {
			    hudController.ShowResults(mode, 0, reason);
			}
		}
		if(flipperCameraEffect != null) {
			flipperCameraEffect.SetActive(false);
		}
		if(flamerCameraEffect != null) {
			flamerCameraEffect.SetActive(false);
		}
	}

	public bool IsDead() {
		return isDead;
	}

	public float GetMaxSpeed() {
		return maxSpeed;
	}

	/// <summary>
	/// Same toggle as the Select input in Update.
	/// </summary>
	public void ActivateSlowmo() {
		if(!isSlowmo) {
			Slowmo(slowmoTime, slowmoFactor);
		}
		else {
			ResetTimeScale(1f);
		}
	}

	/// <summary>
	/// Called from Awake, so every run begins with time stopped.
	/// </summary>
	public void PauseGame() {
		isPaused = true;
		pauseTimeScale = Time.timeScale;
		Time.timeScale = 0f;
	}

	/// <summary>
	/// Pausing twice saves 0 as the scale; the fallback of 1 keeps unpausing from leaving time
	/// frozen.
	/// </summary>
	public void UnpauseGame() {
		isPaused = false;
		if(pauseTimeScale > 0) {
		    Time.timeScale = pauseTimeScale;
		}
		else {
			Time.timeScale = 1;
		}
	}

	public bool IsPaused() {
		return isPaused;
	}

	public float GetSlowmoCharge() {
		return slowmoCharge;
	}

	public bool IsSlowmo() {
		return isSlowmo;
	}

	public float GetTimeRemaining() {
		return timeRemaining;
	}
}
