using UnityEngine;

/// <summary>
/// Tracks whether keyboard or touch is in use and lets keyboard or gamepad buttons press the active
/// menu buttons.
/// </summary>
public class InputProbe : MonoBehaviour {

	public string device = "keyboard";		// the current device being used; initially assumes keyboard
	public KeyCode left;                    // left arrow or equivalents input
	public KeyCode right;                   // right arrow or equivalents input
	public KeyCode select;                  // space bar or equivalents input
	public KeyCode back;                    // the back button input
	public KeyCode pause;                   // pause button input
	public KeyCode reset;                   // reset button input
	public KeyCode left_alt;                // alternate left arrow or equivalents input
	public KeyCode right_alt;               // alternate  right arrow or equivalents input
	public KeyCode select_alt;              // alternate  space bar or equivalents input
	public KeyCode back_alt;                // alternate  the back button input
	public KeyCode pause_alt;               // alternate  pause button input
	public KeyCode reset_alt;               // alternate  reset button input
	public bool isListening;                // flag; indicates the probe can receive input
	public bool hasStarted;                 // flag; indicates the game has started
	public bool sendCont;                   // send continue input to control stack
	public bool sendBack;                   // send back input to control stack
	private GameObject continueButton;      // check for active continue button
	private GameObject backButton;          // check for active back button
	private GameObject clickBlocker;		// reference to the click blocker

	// Use this for initialization
	void Start () {

		// Alternate keys come from saved rebindings; back_alt is not loaded here.
		select_alt = SaveScript.select;
		reset_alt = SaveScript.reset;
		pause_alt = SaveScript.pause;
		left_alt = SaveScript.left;
		right_alt = SaveScript.right;

		Screen.showCursor = false;
		Screen.lockCursor = true;

		hasStarted = true;
		clickBlocker = GameObject.Find("ClickBlocker");		// find click blocker

		if (clickBlocker != null) {

			// determines whether the input used was touch or keyboard; initial determination occurs in start
			if(Input.mousePresent) {
				
				clickBlocker.SetActive(true);
				device = "keyboard";
				
			} else {
				
				clickBlocker.SetActive(false);
				device = "touch";
				
			}
		}
	}

	void OnLevelWasLoaded() {

		// Only runs if the blocker was not yet found, so a blocker from a previous level is kept.
		if (clickBlocker == null) {
			
			clickBlocker = GameObject.Find("ClickBlocker");
			
			if (clickBlocker != null) {
				
				// applies the current device to the click blocker of the loaded level
				if(device == "keyboard") {
					
					clickBlocker.SetActive(true);
					
				} else {
					
					clickBlocker.SetActive(false);
					
				}
			}
		}
	}

	void Update () {

		// asynchronous check of device changes
		if (!device.Equals ("keyboard") && Input.touches.Length == 0 && Input.anyKeyDown) {
				
				device = "keyboard";
				
				if (clickBlocker != null) {
					
					clickBlocker.SetActive(true);
					
				}
				
		} else if (!device.Equals ("touch") && Input.touches.Length > 0) {

				device = "touch";

				if (clickBlocker != null) {
					
					clickBlocker.SetActive(false);
					
				}

		}		

		// deactivate click blocker while the current device is touch and the click blocker is visible
		if(device.Equals ("touch") && clickBlocker != null && clickBlocker.activeSelf) {
		
			clickBlocker.SetActive(false);
		
		} else if(device.Equals("keyboard") && clickBlocker != null && !clickBlocker.activeSelf) {
		
			clickBlocker.SetActive(true);
		
		}

		// checks the continue button status for pending actions; general condition: handles selected UI by keyboard/joystick button press
		if (sendCont) {
			// The click is sent one frame after the button was chosen, so the selection is set
			// before OnClick runs.
			if (continueButton != null && continueButton.activeInHierarchy) {
				
				continueButton.GetComponent<UIButton>().SendMessage ("OnClick");
				
			}
			sendCont = false;
		}

		// checks the back button status for pending actions; general condition: handles selected UI by keyboard/joystick button press
		if (sendBack) {
			if (backButton != null && backButton.activeInHierarchy) {
				
				backButton.GetComponent<UIButton>().SendMessage ("OnClick");
				
			}
			sendBack = false;
		}

		// checks input and activates on input frame; general condition: established device buttons
		if (!isListening) {
		
			// do the Gate check
			if (Input.GetButtonDown ("Select") || Input.GetKeyDown(select_alt)) {
						
				GameObject [] continueButtons = GameObject.FindGameObjectsWithTag("ContinueButton");
				
				// reset the continue button handle and iterate until active continue button is found
				continueButton = null;
				// Takes the first active tagged button; if several are active the choice follows
				// Unity's search order.
				foreach(GameObject button in continueButtons) {
					if(button.activeInHierarchy) {
						continueButton = button;
						break;
					}
				}
			
				// check if any arbitrary UI is selected; activate onclick for the said UI or send command to continue button for activation
				if(UICamera.selectedObject != null && UICamera.selectedObject.activeInHierarchy && UICamera.selectedObject != clickBlocker) {
					
					UICamera.selectedObject.SendMessage ("OnClick");

				}
				else if(continueButton != null) {
					
					// send pending command to continue button; see above checks
					UICamera.selectedObject = continueButton;
					sendCont = true;
					
				}
			
		    }
			
			if (Input.GetButtonDown ("Reset") || Input.GetButtonDown ("Pause") || Input.GetKeyDown(reset_alt) || Input.GetKeyDown(pause_alt)) {
			
				GameObject [] backButtons = GameObject.FindGameObjectsWithTag("BackButton");
				
				// reset the back button handle and iterate until active back button is found
				backButton = null;
				foreach(GameObject button in backButtons) {
					if(button.activeInHierarchy) {
						backButton = button;
						break;
					}
				}
					
				if(backButton != null) {

					// send pending command to back button and assign selected UI; see Select gate above
					UICamera.selectedObject = backButton;
					sendBack = true;

				}

			}
		}

		// special case for touch; hide the keyboard input panels
		if (device == "touch") {
			
			// Hides every active keyboard hint panel each frame while touch is in use.
			GameObject [] panels = GameObject.FindGameObjectsWithTag("InputPanel");
			
			for(int ii=0; ii<panels.Length; ii++) {
				
				if(panels[ii].activeSelf) {

					panels[ii].SetActive(false);

				}
				
			}

		}
	}
}
