// Replaces the UI library's UICamera here: the current selection and last hit, the host's click
// (Click), and key navigation: one UICamera sits on each scene's UI camera, and the first live one
// moves the selection along the selected object's UIButtonKeys links, one step a key press.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour {

	public static GameObject selectedObject;
	public static RaycastHit lastHit;

	// The live UI cameras, in the order they were enabled; only the first drives the keys, so a
	// key press moves the selection once even with several in the world.
	static List<UICamera> cameras = new List<UICamera>();

	void OnEnable () {
		if (!cameras.Contains(this)) {
			cameras.Add(this);
		}
	}

	void OnDisable () {
		cameras.Remove(this);
	}

	void Update () {
		cameras.RemoveAll(c => c == null);
		if (cameras.Count == 0 || cameras[0] != this) {
			return;
		}

		GameObject go = selectedObject;
		if (go == null || !go.activeInHierarchy) {
			return;
		}
		UIButtonKeys keys = go.GetComponent<UIButtonKeys>();
		if (keys == null || !keys.enabled) {
			return;
		}

		UIButtonKeys next = null;
		if (Input.GetKeyDown(KeyCode.UpArrow)) {
			next = keys.selectOnUp;
		} else if (Input.GetKeyDown(KeyCode.DownArrow)) {
			next = keys.selectOnDown;
		} else if (Input.GetKeyDown(KeyCode.LeftArrow)) {
			next = keys.selectOnLeft;
		} else if (Input.GetKeyDown(KeyCode.RightArrow)) {
			next = keys.selectOnRight;
		} else if (Input.GetKeyDown(KeyCode.Return)) {
			next = keys.selectOnClick;
		}
		if (next != null) {
			selectedObject = next.gameObject;
		}
	}

	// The host's click on go: lastHit on its collider, go selected, then OnPress(true),
	// OnPress(false) and OnClick to the scripts on go.
	public static void Click (GameObject go) {
		if (go == null) {
			return;
		}
		RaycastHit hit = new RaycastHit();
		hit.collider = go.GetComponent<Collider>();
		hit.distance = 0;
		lastHit = hit;
		selectedObject = go;

		go.SendMessage("OnPress", true);
		go.SendMessage("OnPress", false);
		go.SendMessage("OnClick");
	}

	// Host helper: forgets the selection and the last hit.
	public static void ResetState () {
		selectedObject = null;
		lastHit = new RaycastHit();
		cameras.RemoveAll(c => c == null);
	}
}
