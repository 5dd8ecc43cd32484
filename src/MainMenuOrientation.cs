/*
 * Each frame, shows the portrait or landscape main menu panel to match the screen shape. When both
 * are active, both are turned off first so only one is chosen, and a square screen counts as
 * portrait.
 */
using UnityEngine;

public class MainMenuOrientation : MonoBehaviour {

	private GameObject mmP;
	private GameObject mmL; 
	// Use this for initialization
	void Awake () {
		mmP = GameObject.Find("MainMenuPanel");		
		mmL = GameObject.Find("MainMenuPanel_L");
	}
	
	// Update is called once per frame
	void Update () {
		if(mmL.activeSelf && mmP.activeSelf){
			mmL.SetActive(false); 
			mmP.SetActive(false); 
		}
			
		if(Screen.width > Screen.height && !mmL.activeSelf){			
			mmL.SetActive(true); 
			mmP.SetActive(false); 
		}
		else if(Screen.width <= Screen.height && !mmP.activeSelf){
			mmP.SetActive(true); 
			mmL.SetActive(false);
		}
	}
}
