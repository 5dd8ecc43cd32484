/*
 * Throws random prefabs from a person while isEnabled is set and throwLimit stays above zero, one
 * per random cooldown between minCooldown and maxCooldown. Prefabs with a rigidbody appear at
 * throwPosition frozen in place, are held for holdTime, then released with a random velocity.
 * Other prefabs are wrapped in a new BombObjective whose Objective type is bomb, and are detached
 * after the hold. Every spawned object is queued. Besides each object's timed destroy, the queue
 * loses one object every destroyCooldown seconds, and OnDestroy empties it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectThrower : MonoBehaviour {

	public GameObject[] objects;
	public bool isEnabled;
	public float minCooldown = 0.5f;
	public float maxCooldown = 2f;
	public float holdTime = 0.3f;
	public float animSpeed = 2f;
	public Vector3 throwPosition = new Vector3(0f, 2f, 2f);
	public int rotLowX = -75;
	public int rotHighX = 75;
	public int rotLowY = 0;
	public int rotHighY = 360;
	public int rotLowZ = -75;
	public int rotHighZ = 75;
	public float velLowX = -1;
	public float velHighX = 1;
	public float velLowY = 3;
	public float velHighY = 6;
	public float velLowZ = -10;
	public float velHighZ = 2;
	public bool shouldAnimate = true;
	public int throwLimit = int.MaxValue;

	private float cooldown;
	private bool readyToThrow = true;
	private Transform person;
	private Animation anim;
	private Queue<GameObject> thrownObjects = new Queue<GameObject>();
	private float destroyCooldown = 8f;
	private float destroyCooldownRemaining;
	private bool wasEnabled;
	private bool hasAnim = true;

	// Use this for initialization
	void Start () {
		cooldown = Random.Range(minCooldown, maxCooldown);
		destroyCooldownRemaining = destroyCooldown;

		//animation
		person = transform.Find("Person");
		// The animated model is looked up as a child named Person under either container. With
		// neither container, hasAnim stays false and no throw animation plays.
		if (person == null) {
			person = transform.Find("PersonInCar");
		}
		if (person == null) {
			hasAnim = false;
		} else {
			anim = person.transform.Find("Person").animation;
			anim["Throw"].speed = animSpeed;
		}
	}

	// Update is called once per frame
	void Update () {
		// Re-enabling restarts the clean-up timer, so nothing is destroyed right after throwing
		// resumes.
		if (isEnabled && !wasEnabled) {
			destroyCooldownRemaining = destroyCooldown;
		}
		if (isEnabled && throwLimit > 0) {
			// The throw happens on the first ready frame and the cooldown is rolled again at that
			// moment. For example, a roll of 1.2 means about 1.2 seconds until the next throw.
			if (readyToThrow && objects.Length > 0) {
				cooldown = Random.Range(minCooldown, maxCooldown);
				ThrowRandomObject();
				readyToThrow = false;
			}
			if (cooldown <= 0) {
				readyToThrow = true;
			} else {
				cooldown -= Time.deltaTime;
			}
		}

		//destroying objects
		if (destroyCooldownRemaining < 0) {
			GameObject obj = null;
			if (thrownObjects.Count > 0) {
				obj = thrownObjects.Dequeue();
			}
			if (obj != null) {
				Destroy(obj);
			}
			destroyCooldownRemaining = destroyCooldown;
		} else {
			destroyCooldownRemaining -= Time.deltaTime;
		}

		wasEnabled = isEnabled;
	}

	void OnDestroy() {
		while (thrownObjects.Count > 0) {
			Destroy(thrownObjects.Dequeue());
		}
	}

	private void ThrowRandomObject() {
		int index = Random.Range(0, objects.Length);
		if (objects[index].rigidbody != null) {
			//get random rotation
			int randrotx = Random.Range(rotLowX, rotHighX);
			int randroty = Random.Range(rotLowY, rotHighY);
			int randrotz = Random.Range(rotLowZ, rotHighZ);

			//initial instantiation
			GameObject newobject = (GameObject)Instantiate(objects[index]);
			newobject.transform.parent = transform;
			newobject.transform.localPosition = throwPosition;
			newobject.transform.localRotation = Quaternion.Euler(
				randrotx,
				randroty,
				randrotz
			);
			// Freezing the position keeps the new object at the hand while it is parented and
			// held.
			newobject.rigidbody.constraints = RigidbodyConstraints.FreezePosition;
			thrownObjects.Enqueue(newobject);

			if (hasAnim) {
				if (shouldAnimate) {
					AnimateThrow();
				}
			}
			StartCoroutine(HoldThenThrow(newobject, holdTime));
		} else {
			//initial instantiation
			GameObject newobject = (GameObject)Instantiate(objects[index], Vector3.zero, Quaternion.identity);

			GameObject newBombObjective = new GameObject("BombObjective");
			// The wrapper sits 0.7 below and 2 behind the thrower in world space, and faces
			// backward through a 180 degree turn on Y.
			newBombObjective.transform.position = transform.position + new Vector3(0f, -0.7f, -2f);
			newBombObjective.AddComponent<Objective>();
			newBombObjective.GetComponent<Objective>().type = "bomb";
			newobject.transform.parent = newBombObjective.transform;
			newobject.transform.localPosition = Vector3.zero;
			newBombObjective.transform.parent = transform;
			newBombObjective.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			thrownObjects.Enqueue(newBombObjective);
			if (hasAnim) {
				if (shouldAnimate) {
					AnimateThrow();
				}
			}
			StartCoroutine(HoldThenThrowNonRigid(newBombObjective, holdTime));
		}
		throwLimit--;
	}

	IEnumerator HoldThenThrow(GameObject obj, float time) {
		//wait seconds
		yield return new WaitForSeconds(time);
		//determine random vals
		float randx = Random.Range(velLowX, velHighX);
		float randy = Random.Range(velLowY, velHighY);
		float randz = Random.Range(velLowZ, velHighZ);
		//actual throwing
		obj.transform.parent = null;
		obj.rigidbody.constraints = RigidbodyConstraints.None;
		obj.rigidbody.velocity = new Vector3(
			randx,
			randy,
			randz
		);
		// Destroyed destroyCooldown after its throw, since throws outpace the one-a-time clean-up.
		yield return new WaitForSeconds(destroyCooldown);
		Destroy(obj);
	}

	IEnumerator HoldThenThrowNonRigid(GameObject obj, float time) {
		//wait seconds
		yield return new WaitForSeconds(time);
		//actual throwing
		obj.transform.parent = null;
		yield return new WaitForSeconds(destroyCooldown);
		Destroy(obj);
	}

	private void AnimateThrow() {
		anim.Play("Throw");
	}
}
