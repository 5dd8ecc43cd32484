/*
 * Turns a mouse click or a new touch into a raycast from the GUI camera, and triggers slowmo or a
 * level reset when a tagged button is hit. After a hit, isPressed stays true while a touch is
 * held. It is cleared on any frame with neither a click nor a touch.
 */
using UnityEngine;

public class GameGuiClick : MonoBehaviour {

	private AndroidTouch aTouch;
	private FirstPersonController fpc;
	public bool isPressed;
	private int count;
	private float aspectRatio;
	private float prevAspectRatio;
	private float prevWidth;
	private Camera cam;

	private Ray debugRay = new Ray(new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));

	// Use this for initialization
	void Start () {
		cam = GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Camera>();
		aTouch = GameObject.FindGameObjectWithTag("GlobalScripts").GetComponent<AndroidTouch>();
		fpc = GameObject.FindGameObjectWithTag("Player").GetComponent<FirstPersonController>();
	}
	
	// Update is called once per frame
	void Update () {
		/*
		 * HANDLE CLICKS
		 */
		if (Input.GetMouseButtonDown(0)) {
			SelectAtPoint(Input.mousePosition);
		} else if (aTouch.HasPress()) {
			if (aTouch.fingers[aTouch.lastFinger].state.Equals("down")) {
				SelectAtPoint(aTouch.fingers[aTouch.lastFinger].position);
				count++;
				Debug.Log("tap: " + count);
			}
		} else if (aTouch.HasPress() && isPressed) {
			isPressed = true;
		} else {
			isPressed = false;
		}

		//debug ray handling
		Debug.DrawRay(debugRay.origin, debugRay.direction * 50f);
	}

	private void SelectAtPoint(Vector3 point) {
		Ray ray = cam.ScreenPointToRay(point);
		// Starts the ray 5 units behind the camera point so colliders just behind it are still
		// hit.
		ray.origin = ray.origin - ray.direction * 5f;

		//debug ray handling
		debugRay = ray;

		RaycastHit[] hits;
		// Only layer 8 is tested. RaycastAll returns hits in no set order, so if both buttons were
		// hit, either could act.
		hits = Physics.RaycastAll(ray, 1000f, 1 << 8);
		Debug.Log("selectatpointTTT");
		foreach(RaycastHit hit in hits) {
			if (hit.collider.tag == "SlowmoButton") {
				Debug.Log("activate");
				isPressed = true;
				fpc.ActivateSlowmo();
				return;
			} else if (hit.collider.tag == "RestartButton") {
				isPressed = true;
				fpc.ResetLevel();
				return;
			}
		}
		return;
	}
}
