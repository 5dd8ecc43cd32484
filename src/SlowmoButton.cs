using UnityEngine;

/// <summary>
/// Only logs mouse events.
/// </summary>
public class SlowmoButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown() {
		Debug.Log("mouse is down");
	}

	void OnMouseEnter() {
		Debug.Log("mouse is OVER");
	}
}
