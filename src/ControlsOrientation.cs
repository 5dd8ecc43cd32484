/*
 * Each frame, activates the portrait or landscape control set to match the screen shape. The
 * changed flag is true only in the frame a swap happens.
 */
using UnityEngine;

public class ControlsOrientation : MonoBehaviour {

	private GameObject controlsP;
	private GameObject controlsL; 

	[HideInInspector]
	public bool changed;
	// Use this for initialization
	void Awake () {
		// GameObject.Find only returns active objects, so both sets must be active when the scene
		// loads.
		controlsP = GameObject.Find("Controls_Portrait");		
		controlsL = GameObject.Find("Controls_Landscape");
	}
	
	// Update is called once per frame
	void Update () {
		changed = false;
		if(controlsL.activeSelf && controlsP.activeSelf){
			controlsL.SetActive(false); 
			controlsP.SetActive(false); 

		}
			
		if(Screen.width > Screen.height && !controlsL.activeSelf){			
			controlsL.SetActive(true); 
			controlsP.SetActive(false); 
			changed = true;
		}
		else if(Screen.width <= Screen.height && !controlsP.activeSelf){
			controlsP.SetActive(true); 
			controlsL.SetActive(false);
			changed = true;
		}
	}
}
