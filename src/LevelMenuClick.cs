using UnityEngine;

/// <summary>
/// Holds no behaviour; the touch field and point handler do nothing here.
/// </summary>
public class LevelMenuClick : MonoBehaviour {

	AndroidTouch aTouch;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	void SelectAtPoint(Vector3 point){
	}
}
