/*
 * In Start, turns this object once to face the world point (0, 0, 3).
 */
using UnityEngine;

public class ObjectiveBillboard : MonoBehaviour {
	
	Camera c;

	void Start()
	{
		c = GameObject.FindGameObjectWithTag("MainCamera").camera;
		transform.LookAt(new Vector3(0,0,3));
	}
}
