/*
 * Holds one level's name and unlock state. The first Update enables its button only if the level
 * is unlocked, and a click loads that level.
 */
using UnityEngine;

public class LevelItem : MonoBehaviour {

	[HideInInspector]
	public bool isUnlocked = false;
	[HideInInspector]
	public string levelName = string.Empty; 

	private bool doOnce = true;

	void Start () {
	}
	
	void Update () {
		if(doOnce){
			UIButton btn = gameObject.GetComponent<UIButton>(); 
			btn.enabled = isUnlocked;
			doOnce = false;
		}
	}

	public void LevelItemClicked()
	{
		Application.LoadLevel(levelName);	
	}
}
