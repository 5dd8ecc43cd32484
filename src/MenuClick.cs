/*
 * Applies the saved audio setting when the menu loads and keeps keypad selection off the
 * ClickBlocker. Menu clicks are mapped to quitting or loading a scene by the clicked object's
 * name.
 */
using UnityEngine;

public class MenuClick : MonoBehaviour {

	AndroidTouch aTouch;

	void Awake(){
		if(!SaveScript.audioEnabled){
			AudioListener.volume = 0;
		}
	}
	// Update is called once per frame
	void Update () {	 

		// A fire button press moves selection to MainMenuTemp, but only when that object exists in
		// the scene.
		if(Input.GetButtonDown("Fire1") || Input.GetButtonDown("Fire2") || Input.GetButtonDown("Fire3")){
			if(GameObject.Find("MainMenuTemp") != null){
				UICamera.selectedObject = GameObject.Find("MainMenuTemp"); 
			}
		}

		if(UICamera.selectedObject != null && UICamera.selectedObject.name.Equals("ClickBlocker") &&
		GameObject.Find("MainMenuTemp") != null){
			UICamera.selectedObject = GameObject.Find("MainMenuTemp");
		}		
	}

	void SelectAtPoint(Vector3 point){
	}

	public void MenuClicked(){ 
		RaycastHit hitInfo = UICamera.lastHit;
		GameObject go = UICamera.selectedObject;	

		// The selected object takes priority, and the raycast collider is used only when nothing
		// is selected. Names outside the four cases do nothing.
		if(go != null){
			if(UICamera.selectedObject.name.Equals("Quit")){
				Application.Quit(); 
			}
			else if(UICamera.selectedObject.name.Equals("Leaderboard")){
				Application.LoadLevel("Leaderboard Level");
			}
		 	else if(UICamera.selectedObject.name.Equals("MainMenu_Credits")){
				Application.LoadLevel("MainMenu");
			} 
			else if(UICamera.selectedObject.name.Equals("Credits")){
				Application.LoadLevel("Credits");
			} 
		}
		else if(hitInfo.collider != null){
			if(hitInfo.collider.name.Equals("Quit")){
				Application.Quit(); 
			}
			else if(hitInfo.collider.name.Equals("Leaderboard")){
				Application.LoadLevel("Leaderboard Level");
			}
		 	else if(hitInfo.collider.name.Equals("MainMenu_Credits")){
				Application.LoadLevel("MainMenu");
			} 
			else if(hitInfo.collider.name.Equals("Credits")){
				Application.LoadLevel("Credits");
			} 
		} 
	}
}
