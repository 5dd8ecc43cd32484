using UnityEngine;

/// <summary>
/// A simpler craft controller with keyboard steering, a fixed 60 speed cap and a slowed start.
/// </summary>
public class TouchController : MonoBehaviour {

	public GameObject sectionPrefab;
	public GameObject peoplePrefab;
		
	public float speed = 200f;

	private Vector3 velocity;					// handle to velocity
	private float upForce;						// the upwards force to counteract gravity
	public float strafeSpeed = 10f;				// the speed along the horizontal

	private float liftTime;						// time for sustained lifting
	private float liftAccel;					// upwards translational acceleration
	private float boostTime;					// time for sustained boosting
	private float boostAccel;					// forward translational acceleration
	private GUIText restartText;				// handle to restart text
	private GUIText pointsText;					// handle to points text
	private bool isDead;						// flag; activates dealth sequence
	public float points;						// the points gained
	private bool isMoving = true;				// movement flag
	private float startSequenceTime = 1f;		// the time allocated to starting the game
	private bool isStarting = true;				// flag; indicates game is starting

	// Use this for initialization
	void Start () {

		restartText = GameObject.FindGameObjectWithTag ("RestartText").GetComponent<GUIText> ();
		pointsText = GameObject.FindGameObjectWithTag ("PointsText").GetComponent<GUIText> ();

		velocity = new Vector3 (0, 0, speed);
		upForce = 9.7f * rigidbody.mass;
		// Squaring each component puts mass times speed squared on z; e.g. speed 200 and mass 1
		// give 40000 forward.
		rigidbody.AddForce (Vector3.Scale (velocity, velocity) * rigidbody.mass);
		// The start runs at one fifth speed until startSequenceTime ends.
		Time.timeScale = 0.2f;
		
		Vector3 position = new Vector3 (0, 0, 0);
		// Two track sections and their people are spawned 1000 apart along z.
		Vector3 position1 = new Vector3 (0, 0, 1000);
		
		Instantiate (sectionPrefab, position, Quaternion.identity);
		Instantiate (sectionPrefab, position1, Quaternion.identity);		
		Instantiate (peoplePrefab, position, Quaternion.identity);
		Instantiate (peoplePrefab, position1, Quaternion.identity);

	}

	void Update () {

		// checks if starting phase is finished
		if (startSequenceTime <= 0f && isStarting) {
			
			Time.timeScale = 1f;
			isStarting = false;
			
		} else if (isStarting) {
			
			// Scaled time, so the 1 second start takes about 5 real seconds at 0.2.
			startSequenceTime -= Time.deltaTime;

		}			
		
		transform.rotation = Quaternion.Euler(0,0,0);
		
		// checks if the player craft has exceed the playable field; clamp player craft otherwise
		if (transform.position.x < -5.0f) {
			
			transform.position= new Vector3(-5.0f, transform.position.y, transform.position.z);
			
		}
		
		else if (rigidbody.position.x > 5.0f) {
			
			transform.position= new Vector3(5.0f, transform.position.y, transform.position.z);
			
		}
		
		// Unlike the main controller, height is capped hard at 1.8.
		if (transform.position.y > 1.8f) {
			
			transform.position= new Vector3(transform.position.x, 1.8f, transform.position.z);
			
		}
		
		else if ((transform.position.y <= 0.25f) && !isDead) {
			
			Debug.Log("dead");
			audio.Play();
			isDead = true;
			isMoving = false;
			
		}

		// updates HUD; speed and points
		if (!isDead) {

			restartText.text = "Speed: " + rigidbody.velocity.z;
			pointsText.text = string.Empty + points;
			
		// display restart message while dead
		} else {
			
			restartText.text = "Press SPACE to restart.";
			
		}

		// check space bar response; reset level
		if (Input.GetKeyDown ("space")) {
			
			Application.LoadLevel(Application.loadedLevel);
			
		}
	}


	void FixedUpdate () {
		
		if (isMoving) {
			
			float horizontal = Input.GetAxis("Horizontal");
			
			// Steering is ignored during the start; with no input the sideways speed is kept, not
			// zeroed.
			if(horizontal != 0 && !isStarting) {

				rigidbody.velocity = new Vector3(horizontal * strafeSpeed, rigidbody.velocity.y, rigidbody.velocity.z);
				
			}
			
			// evaluates the gravity up-force failsafe
			if ((rigidbody.velocity.y <= 0)) {
				
				rigidbody.AddForce(new Vector3(0, upForce, 0));
				
			}

			if(liftTime > 0f) {
				
				liftTime -= Time.deltaTime;

				// applies continuous upwards acceleration when lifting
				rigidbody.AddForce(new Vector3(0, liftAccel * rigidbody.mass, 0));
				
			}
			
			if(boostTime > 0f) {
				
				boostTime -= Time.deltaTime;

				// applies continuous forward acceleration when boosting
				rigidbody.AddForce(new Vector3(0, 0, boostAccel * rigidbody.mass));
				
			}

			// evaluates and clamps the player craft velocity in the Z direction
			if(rigidbody.velocity.z > 60f) {
				
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 60f);
				
			}
			
		}	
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

	public void SetDead(bool is_dead) {
		
		isDead = is_dead;
		// Movement stops even when is_dead is false.
		isMoving = false;
	}

	public bool IsDead() {
		
		return isDead;
		
	}
}
