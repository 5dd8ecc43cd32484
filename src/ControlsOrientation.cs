using UnityEngine;

/// <summary>
/// Shows exactly one of the two control layouts, chosen by screen shape; changed is true only on a
/// frame where a swap happened.
/// </summary>
public class ControlsOrientation : MonoBehaviour {

	private GameObject lsP;
	private GameObject lsL; 

	[HideInInspector]
	public bool changed;
	// Use this for initialization
	void Awake () {
		lsP = GameObject.Find("Controls_Portrait");		
		lsL = GameObject.Find("Controls_Landscape");
	}
	
	// Update is called once per frame
	void Update () {
		changed = false;
		// If both start active, both are hidden so the checks below pick one.
		if(lsL.activeSelf && lsP.activeSelf){
			lsL.SetActive(false); 
			lsP.SetActive(false); 

		}
			
		// A square screen counts as portrait.
		if(Screen.width > Screen.height && !lsL.activeSelf){			
			lsL.SetActive(true); 
			lsP.SetActive(false); 
			changed = true;
		}
		else if(Screen.width <= Screen.height && !lsP.activeSelf){
			lsP.SetActive(true); 
			lsL.SetActive(false);
			changed = true;
		}
	}
}
