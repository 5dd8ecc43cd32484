using UnityEngine;

/// <summary>
/// Rescales only when the orientation flips; port records which scale was last applied.
/// </summary>
public class BriefingOrientation : MonoBehaviour {
	
	GameObject land, container;
	bool port = true;
	// Use this for initialization
	void Start () {
		if(Screen.height > Screen.width) {
			port = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Screen.width > Screen.height && port) {
			transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
			port = false;
		}
		else if(Screen.width <= Screen.height && !port) {
			transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			port = true;
		}
	}
}
