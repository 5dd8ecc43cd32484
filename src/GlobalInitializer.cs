/*
 * Spawns the globalScripts prefab only when no GlobalScripts-tagged object exists yet.
 */
using UnityEngine;

public class GlobalInitializer : MonoBehaviour {
	
	public GameObject globalScripts;
	void Awake() {
		if(GameObject.FindGameObjectWithTag("GlobalScripts") == null) {
			Instantiate(globalScripts);
		}
	}

	void Update () {
	}
}
