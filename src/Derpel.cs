using UnityEngine;

/// <summary>
/// Contains no behaviour.
/// </summary>
public class Derpel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
