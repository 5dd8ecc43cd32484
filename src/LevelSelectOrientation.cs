/*
 * Each frame, shows the portrait or landscape level-select panel to match the screen shape, then
 * marks the grids of the panel just shown for relayout. If both panels are active, both are
 * switched off first so the checks below pick one; a square screen counts as portrait.
 */
using UnityEngine;

public class LevelSelectOrientation : MonoBehaviour {

	private GameObject lsP;
	private GameObject lsL; 
	
	private UIGrid[] gridL = new UIGrid[3];
	private UIGrid[] gridP = new UIGrid[3];
		
	void Awake () {
		lsP = GameObject.Find("LevelSelectPanel");		
		lsL = GameObject.Find("LevelSelectPanel_Landscape");
		gridL = lsL.GetComponentsInChildren<UIGrid>();
		gridP = lsP.GetComponentsInChildren<UIGrid>();
	}
	
	// Update is called once per frame
	void Update () {
		if(lsL.activeSelf && lsP.activeSelf){
			Debug.Log("Deactivate landscape");
			lsL.SetActive(false); 
			lsP.SetActive(false); 

		}
			
		if(Screen.width > Screen.height && !lsL.activeSelf){
			Debug.Log("LANDSCAPE");
			lsL.SetActive(true); 
			lsP.SetActive(false); 

			foreach(UIGrid g in gridL){
				g.repositionNow = true;
			}
		}
		else if(Screen.width <= Screen.height && !lsP.activeSelf){
			Debug.Log("PORTRAIT");
			lsP.SetActive(true); 
			lsL.SetActive(false); 

			foreach(UIGrid g in gridP){
				g.repositionNow = true;
			}
		}
	}
}
