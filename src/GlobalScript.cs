/*
 * Persists across scenes and loads progress, saving initial state first when no save exists.
 */
using UnityEngine;

public class GlobalScript : MonoBehaviour {

	void Awake () {
		DontDestroyOnLoad(this);
		if(PlayerPrefs.GetInt("hasSave") == 1) {
			SaveScript.LoadProgress();
		} else {
			SaveScript.SaveInitialState();
			SaveScript.LoadProgress();
		}
	}
}
