/*
 * Runs the pause menu. Each frame, the NGUI selection moves to the PauseMenuTemp object when a
 * fire button is pressed or when the selection sits on ClickBlocker. PauseButtonClicked maps the
 * pressed button's name to resume, restart or a return to the main menu. Resume goes through
 * HUDController.UnpauseToPrevious, so the panel hidden by pausing comes back.
 */
using UnityEngine;

public class PauseMenuController : GUIController {
	
	private AndroidTouch aTouch;
	private FirstPersonController fpc;
	private HUDController hudController;
	
	public Camera cam;
	public GameObject hudPanel;
	
	// Use this for initialization
	void Start () {
		aTouch = GameObject.FindGameObjectWithTag ("GlobalScripts").GetComponent<AndroidTouch>();
        fpc = GameObject.FindGameObjectWithTag ("Player").GetComponent<FirstPersonController>();
        hudController = GameObject.FindGameObjectWithTag ("GUIContainer").GetComponent<HUDController>();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetButtonDown("Fire1") || Input.GetButtonDown("Fire2") || Input.GetButtonDown("Fire3")) {
			if (GameObject.Find("PauseMenuTemp") != null) {
				UICamera.selectedObject = GameObject.Find("PauseMenuTemp");
			}
		}
		
		if (UICamera.selectedObject != null && UICamera.selectedObject.name.Equals("ClickBlocker")) {
			if (GameObject.Find("PauseMenuTemp") != null) {
				UICamera.selectedObject = GameObject.Find("PauseMenuTemp");
			}
		}
		
		if (Input.GetMouseButtonDown(0)) {
			
		} else if (aTouch.HasPress()) {
			if (aTouch.fingers[aTouch.lastFinger].state.Equals("down")) {
				
			}
		}
		
	}
	
  	/// <summary>
  	/// Casts from the screen point, starting 5 units back along the ray, up to 1000 units and
  	/// against layer 8 only (mask 256). It then acts on the hit collider's exact name.
  	/// </summary>
  	void SelectAtPoint(Vector3 point) {
    	Ray ray = cam.ScreenPointToRay (point);
    	ray.origin -= ray.direction * 5.0f;
    	
    	RaycastHit hit = new RaycastHit();
    	Physics.Raycast (ray, out hit, 1000, 256);
    	
    	if (hit.collider.name == "Pause_Resume") {
    		fpc.UnpauseGame ();
    		SetVisible (false);
    	} 
    	if (hit.collider.name == "Pause_Restart") {
    		fpc.ResetLevel();
    	} 
    	if (hit.collider.name == "Pause_LevelSelect") {
    		Application.LoadLevel ("LevelSelect");
    	}
    	if (hit.collider.name == "Pause_MainMenu") {
    		Application.LoadLevel ("MainMenu");
    	}
    }
    
    /// <summary>
    /// Prefers UICamera.selectedObject over the last hit transform; if neither exists, nothing
    /// happens. Names must match exactly.
    /// </summary>
    public void PauseButtonClicked() {
    	Transform trans = UICamera.lastHit.transform;
    	GameObject selObject = UICamera.selectedObject;
    	Transform pressed = trans;
    	
    	if (selObject != null) {
    		pressed = selObject.transform;
    	} else if (trans != null) {
    		pressed = trans;
    	}
    	
    	
	    if (pressed != null) {
	    	if (pressed.name.Equals("Pause_Resume")) {
	    		hudController.UnpauseToPrevious();
	    	}
	    	if (pressed.name == "Pause_Restart") {
	    		fpc.ResetLevel();
	    	}
	    	if (pressed.name == "Pause_MainMenu") {
	    		Application.LoadLevel ("MainMenu");
	    	}
	    }
    }
}
