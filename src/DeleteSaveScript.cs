using UnityEngine;

public class DeleteSaveScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debug.Log("del");
		// Erases every PlayerPrefs key, hasSave included, as soon as this object starts.
		PlayerPrefs.DeleteAll();
	}
}
