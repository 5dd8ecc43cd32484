/*
 * Forwards HUD button clicks to the HUDController on the GUIContainer-tagged object, which Start
 * looks up once.
 */
using UnityEngine;

public class HUDPanel : GUIController {

	private HUDController hudController;
	
	// Use this for initialization
	void Start () {
		hudController = GameObject.FindGameObjectWithTag ("GUIContainer").GetComponent<HUDController>();
	}
	
	public void ButtonClicked() {
		hudController.ButtonClicked ();
	}
}
