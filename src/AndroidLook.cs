/*
 * Moves a camera rig from touch input each frame: zoom raises or lowers the container within
 * limits set by its starting height, a drag pans it only while no zoom is in progress, and a tap
 * casts a ray from the main camera.
 */
using UnityEngine;

public class AndroidLook : MonoBehaviour {

	public GameObject debris;
	public float minZoom = 0.5f;
	public float maxZoom = 3.0f;
	
	private float startY;
	private AndroidTouch androidTouch;
	private GameObject cameraContainer;

	// Use this for initialization
	void Start () {
	
		androidTouch = GetComponent(typeof(AndroidTouch)) as AndroidTouch;
		cameraContainer = GameObject.Find("CameraContainer");
		startY = cameraContainer.transform.position.y;

	}
	
	// Update is called once per frame
	void Update () {

		float zoom = androidTouch.GetZoom();

		// Example: startY 10 with maxZoom 3 and minZoom 0.5 keeps y between 3.33 and 20.
		float newY = Mathf.Clamp(cameraContainer.transform.position.y + zoom, startY/maxZoom, startY/minZoom);

		Vector3 newPos = new Vector3(cameraContainer.transform.position.x, newY, cameraContainer.transform.position.z);

		cameraContainer.transform.position = newPos;

		if (!androidTouch.IsZooming()) {

			Vector2 force = androidTouch.GetDrag();

			// Translate moves along the container's own axes, so a rotated rig pans relative to
			// its facing.
			cameraContainer.transform.Translate(force.x, 0, force.y);

		}

		bool isTapped = androidTouch.IsTapped();

		if (isTapped) {

			Ray ray = Camera.main.ScreenPointToRay(androidTouch.GetTapPosition());
			RaycastHit hit;

			if (Physics.Raycast(ray, out hit)) {

			}

		}

	}

}
