using UnityEngine;

/// <summary>
/// Drives the player craft: forward speed, steering, lift and boost pickups, the timed slow-motion
/// ability, the countdown and death by crashing, stalling or timeout.
/// </summary>
public class FirstPersonController1 : MonoBehaviour {

	public float fireSpeed = 30f;				// the speed towards the fire direction
	private bool isPaused;						// flag; applies pause mode
	private float pauseTimeScale;				// time scale before pausing
	public float strafeSpeed = 10f;				// the speed along the horizontal
	private float prevRealTime;					// past realtimeSinceStartup; used for RC delta time
	public float timeRemaining = 10f;			// time remaining at the start of the game
	private float maxSpeed;						// the maximum speed for the vehicle
	private Vector3 velocity;					// handle to velocity
	private float upForce;						// the upwards force to counteract gravity
	public float failSpeed = 5f;				// the slowest permitted speed
	private float fixedDeltaTime;				// past fixed delta time
	private float maximumDeltaTime;				// past maximum delta time
	private float slowTimeScale;				// current slow time scale
	private float slowFixedDeltaTime;			// current slow fixed delta time
	private float slowMaximumDeltaTime;			// current slow maximum delta time
	public float haltDuration = 1f;				// maximum time allowed to halt
	public float maxLiftHeight = 1.95f;			// the maximum height of the player craft

	private float liftTime;						// time for sustained lifting
	private float liftAccel;					// upwards translational acceleration
	private float boostTime;					// time for sustained boosting
	private float boostAccel;					// forward translational acceleration
	private bool isSlowmo;						// flag; activates slow time
	private float slowmoCharge;					// remaining slowmo charge
	private bool isSlowmoResetting;				// flag; activates reseting of time scale
	private TextMesh velocityText;				// handle to velocity text
	private TextMesh pointsText;				// handle to points text
	private TextMesh slowmoText;				// handle to slow mo text
	private bool isDead;						// flag; activates dealth sequence
	public int points;							// the points gained
	private bool isMoving = true;				// movement flag
	private float slowmoTime = 5f;				// time for sustained slowmo
	[HideInInspector] public PlayerSpecs specs;	// reference to data holder for stats
	private float maxSlowmoCharge = 4f;			// maximum time for slowmo; in seconds
	private float slowmoFactor = 5f;			// the reference slow factor of the slomo
	private float currentSlowFactor;			// displays the current slow factor
	private InputEasing inputEasing;            // handles the easing for keyboard and joystick inputs
	private bool isAboveBounds;                 // checks if the player craft is in its upper limit 

	private float slowmoResetTime = 1f;			// time to reset slow mo
	private float startSequenceTime = 2f;		// the time allocated to starting the game
	private bool isStarting = true;				// flag; indicates game is starting
	private float startSequenceSlowFactor = 10f;// holds slow factor for starting the game
	private float handlingBoost = 1f;			// holds the handling compensation while slowed
	private float slowHandling = 2f;			// holds the actual slow handling value
	private bool isHalting;						// flag; indicates vehicle is halting
	private float haltTime = 1f;				// holds curret halt time
	private AndroidTouch aTouch;				// reference to AndroidTouch
	private Vector3 touchPosition;				// the position of the touch
	private HUDController hudController;		// HUDController reference

	private Objectives objectives;              // reference to the objectives

	private UILabel heightLabel;

	private bool isGuiPressed;

	/// <summary>
	/// Puts the global time scale and physics step back to normal, since Time settings outlive this
	/// object and would leave the next scene slowed.
	/// </summary>
	void OnDisable()
	{
		// UnpauseGame restores pauseTimeScale, so setting it to 1 first makes sure leaving while
		// paused does not restore a zero or slowed scale.
		pauseTimeScale = 1f;
		UnpauseGame();
		ResetTimeScale();
	}

	// Use this for initialization
	void Start () {

		heightLabel = GameObject.FindGameObjectWithTag("HeightLabel").GetComponent<UILabel>();
		aTouch = GameObject.FindGameObjectWithTag ("GlobalScripts").GetComponent<AndroidTouch> ();
		specs = gameObject.GetComponent ("PlayerSpecs") as PlayerSpecs;
        inputEasing = gameObject.GetComponent("InputEasing") as InputEasing;

        if (GameObject.FindGameObjectWithTag("GUIContainer"))
        {
            hudController = GameObject.FindGameObjectWithTag("GUIContainer").GetComponent<HUDController>();
        }
	    
	
		objectives = GameObject.FindGameObjectWithTag ("CrossLevelObjects").GetComponent<Objectives>();

		// The craft starts at firePercent of its top speed; e.g. maxSpeed 40 and firePercent 0.5
		// give 20 forward.
		velocity = new Vector3 (0, 0, specs.maxSpeed * specs.firePercent);
		rigidbody.mass = specs.mass;
		// Slightly less than gravity plus the spec lift, scaled by mass so the hover force is the
		// same for any mass; e.g. mass 2, lift 0.5 gives 20.
		upForce = (9.5f + specs.lift) * rigidbody.mass;
	
		maxSlowmoCharge = specs.slowmoTime;
		slowmoFactor = specs.slowmoFactor;

		rigidbody.velocity = velocity;

		// The unslowed physics step and cap are saved here, before SlowTime changes them, so every
		// reset can restore them.
		fixedDeltaTime = Time.fixedDeltaTime;
		maximumDeltaTime = Time.maximumDeltaTime;
		// Baseline for the real-time delta used by SetTimeScale, which must ignore the time scale.
		prevRealTime = Time.realtimeSinceStartup;

		// The start sequence runs at a tenth of normal speed.
		SlowTime (startSequenceSlowFactor);

		maxSpeed = specs.maxSpeed;

		haltTime = haltDuration;
	}
	
	// Update is called once per frame
	void Update () {

		// Exit if the game is paused
		if (isPaused) {
			return;
		}

		if (Input.GetKeyDown(KeyCode.R))
		{
			ResetLevel();
		}

		if (objectives.maxed)
		{
			SetDead (true, 1);
		}
	
		// Counts scaled time, so the countdown runs slower while slow motion is active.
		timeRemaining -= Time.deltaTime;

		if(timeRemaining < 0.0f) {

			timeRemaining = 0;
			SetDead(true, 0);

		}

		if (isHalting) {
		
			haltTime -= Time.deltaTime;

			if (haltTime <= 0.0f) {
			
				SetDead (true, 0);
			
			}
		
		}

		if (startSequenceTime <= 0f && isStarting) {
		
			// Resets the real-time baseline so the first easing step does not include the whole
			// start sequence.
			prevRealTime = Time.realtimeSinceStartup;
			ResetTimeScale (1f);
			isStarting = false;
		
		} else if (isStarting) {
			
			// Dividing by timeScale turns scaled time back into real time, so the start lasts
			// about 2 real seconds whatever the slow factor.
			startSequenceTime -= Time.deltaTime / Time.timeScale;
			// Nothing below runs until the start sequence ends: no bounds, slow-motion charge or
			// input.
			return;
		
		}

		// Holds the craft upright every frame whatever collisions do to its rotation.
		transform.rotation = Quaternion.Euler(0,0,0);

		// Keeps the craft inside the lane between x -4.6 and 4.6.
		if (transform.position.x < -4.6f) {
		
			transform.position= new Vector3(-4.6f, transform.position.y, transform.position.z);
		
		}

		else if (rigidbody.position.x > 4.6f) {
			
			transform.position= new Vector3(4.6f, transform.position.y, transform.position.z);
			
		}

		if (transform.position.y > 4f) {
			
			transform.position= new Vector3(transform.position.x, 4f, transform.position.z);
			
		}

		else if ((transform.position.y <= 0.25f) && !isDead) {

			audio.Play();
            SetDead(true, 0);
		
		}

		if (isSlowmo) {

			// Charge drains in real time, so 4 seconds of charge last 4 real seconds at any slow
			// factor.
			slowmoCharge -= Time.deltaTime / Time.timeScale;

			if(slowmoCharge <= 0) {

				slowmoCharge = 0;
				ResetTimeScale(1f);

			}

		} else {

			// Recharges from empty to full in slowmoCooldownTime scaled seconds; e.g. charge 4 and
			// cooldown 8 add 0.5 per second.
			slowmoCharge = Mathf.Clamp(slowmoCharge + Time.deltaTime * maxSlowmoCharge / specs.slowmoCooldownTime, 0.0f, maxSlowmoCharge);

		}

		// Eases the time scale back toward 1 over several frames instead of snapping.
		if(isSlowmoResetting) {

			handlingBoost = 1;

			Debug.Log("slorezet: " + slowmoResetTime);
			SetTimeScale(1f, slowmoResetTime);

			if(Time.timeScale >= 1.0f) {

				isSlowmoResetting = false;

			}

		}

		if (Input.GetKeyDown ("space")) {

			if(!isSlowmo) {

				Slowmo(slowmoTime, slowmoFactor);

			} else {

				ResetTimeScale(1);

			}

		}

		// Must come last so next frame's real-time delta covers exactly one frame.
		prevRealTime = Time.realtimeSinceStartup;

	}

	void FixedUpdate () {

		if (isMoving) {

			if (rigidbody.velocity.z < failSpeed * 2) {

				Debug.Log("less than 10: " + rigidbody.velocity.z);

			}

			// evaluate minimal forward velocity and set halt flag
			if (rigidbody.velocity.z < failSpeed && !isHalting) {

				Debug.Log("HALTING");
				isHalting = true;

			}

			// disable halting movements
			if (isHalting) {

				// Regaining speed cancels the halt and refills its timer.
				if(rigidbody.velocity.z > failSpeed) {

					isHalting = false;
					haltTime = haltDuration;

				}

			}

			if (!isStarting) {
		
				// Steering is ignored while a HUD control is held, so pressing an on-screen button
				// does not also steer.
				if(hudController == null || !hudController.isPressed) {

				        float horizontal = inputEasing.horizontal;

				        // handlingBoost doubles steering while slowed so the craft still feels
				        // responsive.
				        float boostHorizontal = (strafeSpeed / 2) * handlingBoost;
				        float slowHorizontal = boostHorizontal * 0.85f;

				        if (horizontal != 0)
				        {
				            rigidbody.velocity = new Vector3(horizontal * boostHorizontal, rigidbody.velocity.y, rigidbody.velocity.z);
				        }
				        else
				        {
				        
				            // Keyboard or gamepad input wins; touch is read only when that axis is
				            // zero.
				            if (aTouch.HasPress() && aTouch.fingers[aTouch.lastFinger].state.Equals("held"))
				            {

				                    Vector2 position = (Vector2)aTouch.fingers[aTouch.lastFinger].position;
				                    float halfWidth = Camera.main.pixelWidth/2;

				                    // Holding the left half of the screen steers left, the right
				                    // half steers right; a touch exactly at the middle does
				                    // nothing.
				                    if (position.x < halfWidth)
				                    {

				                        rigidbody.velocity = new Vector3(-slowHorizontal, rigidbody.velocity.y, rigidbody.velocity.z);

				                    }

				                    if (position.x > halfWidth)
				                    {

				                        rigidbody.velocity = new Vector3(slowHorizontal, rigidbody.velocity.y, rigidbody.velocity.z);

				                    }

				            }

				            else if (aTouch.HasPress() && aTouch.fingers[aTouch.lastFinger].state.Equals("up"))
				            {

				                    slowHorizontal = 0;
				                    rigidbody.velocity = new Vector3(slowHorizontal, rigidbody.velocity.y, rigidbody.velocity.z);

				            }

				            else
				            {

				                rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, rigidbody.velocity.z);

				            }
				        }

				    }

			}

		    heightLabel.text = string.Empty + rigidbody.position.y;

		    // evaluates the gravity up-force failsafe
		    if ((rigidbody.velocity.y <= 0) )
		    {
		        if (rigidbody.position.y < maxLiftHeight)
		        {
		            rigidbody.AddForce(new Vector3(0, upForce, 0));
		        }
		        else
		        {
		            rigidbody.AddForce(new Vector3(0, upForce/2, 0));
		        }

		    }

		    // evaluates if the craft is above the lift height
		    if (isAboveBounds)
		    {

		        // On coming back under the lift height, vertical speed is zeroed so the craft does
		        // not bounce.
		        if (rigidbody.position.y < maxLiftHeight)
		        {

		            isAboveBounds = false;
					rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0, rigidbody.velocity.z);

		        }

		    }

		    if (rigidbody.position.y > maxLiftHeight)
		    {

		        isAboveBounds = true;

		    }

			if(liftTime > 0f) {
			
				liftTime -= Time.deltaTime;

			    if (rigidbody.position.y < maxLiftHeight)
			    {
			        rigidbody.AddForce(new Vector3(0, liftAccel * rigidbody.mass, 0));
			    }
			    else
			    {
			        // Above the lift height a lift pickup pushes down three times as hard, pulling
			        // the craft back under the ceiling.
			        rigidbody.AddForce(new Vector3(0,-liftAccel * rigidbody.mass * 3, 0));
			    }

			
			}

			if(boostTime > 0f) {
			
				boostTime -= Time.deltaTime;
				rigidbody.AddForce(new Vector3(0, 0, boostAccel * rigidbody.mass));
			
			}

			// evaluates and clamps the player craft velocity in the Z direction
			if(rigidbody.velocity.z > maxSpeed) {
				
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, maxSpeed);
				
			}

		}		
	}

	/// <summary>
	/// Divides the current scale and physics step by the factor, so calling it while already slowed
	/// slows further.
	/// </summary>
	private void SlowTime(float slow_factor) {

        isSlowmo = true;
		// A reset still easing from an earlier slow motion would undo this one.
		isSlowmoResetting = false;
		handlingBoost = slowHandling;
		Time.timeScale = slowTimeScale = Time.timeScale / slow_factor;
		Time.fixedDeltaTime = slowFixedDeltaTime = Time.fixedDeltaTime / slow_factor;
		Time.maximumDeltaTime = slowMaximumDeltaTime = Time.maximumDeltaTime / slow_factor;
		currentSlowFactor = slow_factor;

		// Obstacle sounds are pitched down to match the slowed time.
		SetObstaclePitch (1f/slow_factor);

	}

	public void ResetLevel()
	{
		UnpauseGame();
		ResetTimeScale();
		Application.LoadLevel(Application.loadedLevel);
	}

	private void ResetTimeScale() {

		isSlowmo = false;
		Time.timeScale = 1f;
		Time.fixedDeltaTime = fixedDeltaTime;
		Time.maximumDeltaTime = maximumDeltaTime;
		currentSlowFactor = 1;

	}

	/// <summary>
	/// Only marks the reset; Update does the actual easing through SetTimeScale.
	/// </summary>
	private void ResetTimeScale(float time_span) {
	
		isSlowmo = false;
		isSlowmoResetting = true;
		slowmoResetTime = time_span;
	
	}

	private void SetTimeScale(float time_scale, float time_span) {
	
		float deltaTime = Time.realtimeSinceStartup - prevRealTime;
		// Raises the scale by the distance between 1 and the slowed scale per real second, so the
		// reset takes about one real second whatever the slow factor.
		Time.timeScale = Mathf.Clamp(Time.timeScale + (1 - slowTimeScale) * deltaTime, 0, 1);
		currentSlowFactor = 1;
		Time.fixedDeltaTime = Mathf.Clamp(Time.fixedDeltaTime + (fixedDeltaTime - slowFixedDeltaTime) * deltaTime, 0, fixedDeltaTime);
		Time.maximumDeltaTime = Mathf.Clamp(Time.maximumDeltaTime + (maximumDeltaTime - slowMaximumDeltaTime) * deltaTime, 0, maximumDeltaTime);
		SetObstaclePitch (time_scale, time_span);
	
	}

	public Vector3 GetVelocity() {

		return velocity;

	}

	public void Lift(float lift_time, float lift_accel) {

		liftTime = lift_time;
		liftAccel = lift_accel;

	}

	public void Boost(float boost_time, float boost_accel) {

		boostTime = boost_time;
		boostAccel = boost_accel;

	}

	public void Slowmo(float slow_time, float slow_factor) {

		// Slow motion can only start from a completely full charge.
		if (slowmoCharge == maxSlowmoCharge) {

			SlowTime(slow_factor);

		}

	}

	public void SlowTimeWithoutCharge(float slow_factor) {

		// Resets first so the slow factor applies to normal time rather than on top of an existing
		// slowdown.
		ResetTimeScale ();
		handlingBoost = slowHandling;
		Time.timeScale = slowTimeScale = Time.timeScale / slow_factor;
		Time.fixedDeltaTime = slowFixedDeltaTime = Time.fixedDeltaTime / slow_factor;
		Time.maximumDeltaTime = slowMaximumDeltaTime = Time.maximumDeltaTime / slow_factor;
		currentSlowFactor = slow_factor;
		
		SetObstaclePitch (1f/slow_factor);

	}

	private void SetObstaclePitch(float pitch) {

		GameObject [] obstacles = GameObject.FindGameObjectsWithTag ("Obstacle");

		foreach (GameObject obstacle in obstacles) {

			// Every Obstacle-tagged object must have an AudioSource here.
			obstacle.audio.pitch = pitch;

		}

	}

	private void SetObstaclePitch(float pitch, float time_span) {

		float deltaTime = Time.realtimeSinceStartup - prevRealTime;

		GameObject [] obstacles = GameObject.FindGameObjectsWithTag ("Obstacle");
		
		foreach (GameObject obstacle in obstacles) {
			
			// Pitch moves toward the target by at most time_span per real second.
			obstacle.audio.pitch = Mathf.MoveTowards(obstacle.audio.pitch, pitch, time_span * deltaTime);
			
		}
		
	}

	public void SetDead(bool is_dead, int mode) {

        isDead = is_dead;
		// The mode argument is not used here.
		isMoving = !is_dead;

	}

	public bool IsDead() {
	
		return isDead;
	
	}

	public float GetMaxSpeed() {
	
		return maxSpeed;
	
	}

	public void ActivateSlowmo() {
	
		Slowmo (slowmoTime, slowmoFactor);
	
	}

	public void PauseGame()
	{

		isPaused = true;
		// Saves the scale so unpausing resumes at the slowed scale if slow motion was active.
		pauseTimeScale = Time.timeScale;
		Time.timeScale = 0f;

	}

	public void UnpauseGame()
	{
		
		isPaused = false;
		Time.timeScale = pauseTimeScale;
		
	}

	public bool IsPaused()
	{
		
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
