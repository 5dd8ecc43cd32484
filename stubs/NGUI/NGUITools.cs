// Replaces the UI library's NGUITools here: showing/hiding an object and asking whether a
// behaviour is live.
using UnityEngine;

public static class NGUITools {

	public static void SetActive (GameObject go, bool state) {
		if (go != null) {
			go.SetActive(state);
		}
	}

	// Active in the hierarchy and enabled.
	public static bool IsActive (MonoBehaviour mb) {
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}
}
