/*
 * Runs the in-level HUD. Start finds the panels under Camera/RootPanel and several tagged scene
 * objects, then caches their controllers. The first Update shows the objective panel and fills the
 * points grid. After that, every unpaused frame refreshes the slow-motion meter, the timer and the
 * points from the player controller. The pause key and the on-screen pause button both hide the
 * active panel, remember it in prevUnpausedPanel and show the pause panel, and UnpauseToPrevious
 * reverses this. ShowResults runs once: it slows time, stops the camera following and shows the
 * result panel after a delay.
 */
using UnityEngine;
using System.Collections;
using System;

public class HUDController : GUIController {
	
	public bool isEnabled = true;
	
	private bool firstUpdate = true;
    private AndroidTouch aTouch;
	private InputProbe inputProbe;
	private FirstPersonController fpc;
	
	/// <summary>
	/// Incremented on each unpaused frame in which the last touch finger is in the "down" state.
	/// </summary>
	private int count;
	
	public string successTitle;
	public string failTitle;
	
	public string objectiveText;
	public string successDescription;
	public string failDescription;
	
	public string successDescription_mobile;
	public string failDescription_mobile;

    /// <summary>
    /// Star tints read by the objective and result panels: noStar is the default, oldStar marks a
    /// best score already earned, and goldStar marks a full score on the current run.
    /// </summary>
    public Color noStar = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color oldStar = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color goldStar = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    
    [HideInInspector]
    public bool isPressed;    
    [HideInInspector]
    public PauseMenuController pauseMenu;
    [HideInInspector]
    public ObjectivePanelController objectiveController;
    [HideInInspector]
    public ResultPanelController resultController;
    [HideInInspector]
    public HUDPanel hudPanelController;
    [HideInInspector]
    public OptionsPanelController optionsController;
    [HideInInspector]
    public GameObject hudPanel;
    [HideInInspector]
    public GameObject pausePanel;
    [HideInInspector]
    public GameObject objectivePanel;
    [HideInInspector]
    public GameObject resultPanel;
    [HideInInspector]
    public GameObject optionsPanel;
    [HideInInspector]
    public GameObject pointGrid;
    private float aspectRatio;
    private float prevAspectRatio;
    private float prevWidth;
    
    [HideInInspector]
    public PointHUD pointHud;
    
    private Ray debugRay = new Ray(new Vector3(0,0,0), new Vector3(0,0,0));
    
    private float speed;
    private float time;
    private float charge;
    /// <summary>
    /// Copied from fpc.points only on unpaused frames by SetPoints, and ShowResults reports this
    /// cached copy.
    /// </summary>
    private int points;

    private GameObject speedGaugeFill;
    private UISprite speedGaugeFillSprite;
    
    private GameObject slowCooldownFill;
    private UISprite slowCooldownFillSprite;
    
    private UILabel timerText;
    private UILabel timerTextMilli;
    private UILabel timerLowText;
    private UILabel deathReasonText;
    private UILabel loadingLabel;
	
	private PlayerCamera cam;
	private string currentMenu;
	
	/// <summary>
	/// Set to true on the first ShowResults call, so any later call, for example a second death,
	/// does nothing.
	/// </summary>
	private bool resultsAreShown = false;
	
	public bool isPausedFromMenu = false;
	/// <summary>
	/// Menu that UnpauseFromMenu makes visible again; it must be assigned before that call, or the
	/// SetVisible call on null throws.
	/// </summary>
	public GUIController prevUnpausedMenu = null;
	/// <summary>
	/// Panel hidden when the pause panel opened; UnpauseToPrevious re-enables it and also resumes
	/// the game when it is hudPanel.
	/// </summary>
	public GameObject prevUnpausedPanel = null;
    
		// Use this for initialization
	void Awake () {
		
	}
		
	/// <summary>
	/// These lookups need the exact child paths and tags to exist; if one is missing, Start throws
	/// at that line and the fields after it stay unset.
	/// </summary>
	void Start () {		
		GameObject RootPanel = transform.Find("Camera/RootPanel").gameObject;
		
		hudPanel = RootPanel.transform.Find("HUDPanel").gameObject;
		objectivePanel = RootPanel.transform.Find("ObjectivePanel").gameObject;
		pausePanel = RootPanel.transform.Find("PausePanel").gameObject;
		resultPanel = RootPanel.transform.Find("ResultPanel").gameObject;
		optionsPanel = RootPanel.transform.Find("OptionsPanel").gameObject;
		pointGrid = hudPanel.transform.Find("AnchorTL/PointsGrid").gameObject;
		
		cam = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<PlayerCamera>();
		// Sets the objectives field inherited from GUIController.
		objectives = GameObject.FindGameObjectWithTag ("CrossLevelObjects").GetComponent<Objectives>();
		
		pauseMenu = pausePanel.GetComponent<PauseMenuController> ();
		objectiveController = objectivePanel.GetComponent<ObjectivePanelController> ();
		resultController = resultPanel.GetComponent<ResultPanelController> ();
		hudPanelController = hudPanel.GetComponent<HUDPanel> ();
		optionsController = optionsPanel.GetComponent<OptionsPanelController> ();
		pointHud = pointGrid.GetComponent<PointHUD> ();
		
		aTouch = GameObject.FindGameObjectWithTag ("GlobalScripts").GetComponent<AndroidTouch>();
        fpc = GameObject.FindGameObjectWithTag ("Player").GetComponent<FirstPersonController>();
        
        slowCooldownFill = GameObject.FindGameObjectWithTag ("SlowmoCooldownFill");
        
        timerText = GameObject.FindGameObjectWithTag ("TimerText").GetComponent<UILabel>();
        timerTextMilli = GameObject.FindGameObjectWithTag ("TimerTextMilli").GetComponent<UILabel>();
        timerLowText = GameObject.FindGameObjectWithTag ("TimerLowText").GetComponent<UILabel>();
        deathReasonText = GameObject.FindGameObjectWithTag ("DeathReasonLabel").GetComponent<UILabel>();
        loadingLabel = GameObject.FindGameObjectWithTag ("LoadingLabel").GetComponent<UILabel>();
        
        slowCooldownFillSprite = slowCooldownFill.GetComponent<UISprite> ();
        
        inputProbe = GameObject.FindGameObjectWithTag ("GlobalScripts").GetComponent<InputProbe>();
        if (inputProbe.device.Equals ("touch")) {
        	
        } else if (inputProbe.device.Equals ("keyboard")) {
        	
        }
        
        // Levels without bullet time deactivate the slow-motion button; tag lookups skip inactive
        // objects, so later lookups for it find nothing.
        if (!objectives.bulletTimeEnabled) {
        	GameObject.FindGameObjectWithTag ("SlowmoButton").SetActive (false);
        }
        
        // The low-time warning, death reason and loading label start hidden; SetTimer, ShowReason
        // and ShowLoading turn them on later.
        NGUITools.SetActive (timerLowText.gameObject, false);
        NGUITools.SetActive (deathReasonText.gameObject, false);
        NGUITools.SetActive (loadingLabel.gameObject, false);
	}
	
	void Update () {
		// Deferred to the first frame so every other component's Start has already run;
		// PointHUD.Populate, for example, needs the list object its Start sets.
		if (firstUpdate) {
			objectiveController.Show();
			pointHud.Populate();
			
			firstUpdate = false;
		}
		
		// While paused, touch input and HUD values are not updated, but SelectWithKeys still runs,
		// so the pause key can close the pause panel.
		if (!fpc.IsPaused()) {
			if (Input.GetMouseButtonDown(0)) {
				
			} else if (aTouch.HasPress()) {
				if (aTouch.fingers[aTouch.lastFinger].state.Equals("down")) {
					
					count++;
				}
			} else if (aTouch.HasPress() && isPressed) {
				
			}
			
			Debug.DrawRay(debugRay.origin, debugRay.direction * 50);
			SetGuiValues();
		}
		
		SelectWithKeys();
	}
	
	/// <summary>
	/// While the objective panel is up, Select or Return launches the level through Fire and
	/// returns, so the pause key is ignored that frame. Otherwise the pause key toggles the pause
	/// panel, except once the result panel is active.
	/// </summary>
	void SelectWithKeys() {		
		if (NGUITools.IsActive (objectiveController)) {
			if (Input.GetButtonDown("Select") || Input.GetKeyDown(KeyCode.Return)) {
				objectiveController.Fire();
				return;
			}
			
		}
		
		if (Input.GetButtonDown("Pause") || Input.GetKeyDown(inputProbe.pause_alt)) {
			if (!NGUITools.IsActive(resultController)) {
			if (NGUITools.IsActive(pauseMenu)) {
				UnpauseToPrevious ();
			} else if (!NGUITools.IsActive(pauseMenu)) {
				if (NGUITools.IsActive(objectiveController)) {
					prevUnpausedPanel = objectivePanel;
				} else if (NGUITools.IsActive(resultController)) {
					prevUnpausedPanel = resultPanel;
				} else if (NGUITools.IsActive(hudPanelController)) {
					// Only pausing over the live HUD calls PauseGame, which matches
					// UnpauseToPrevious resuming only when the remembered panel is hudPanel.
					fpc.PauseGame();
					prevUnpausedPanel = hudPanel;
				}
				
				// If none of the three panels was active, prevUnpausedPanel keeps its earlier
				// value and that panel is the one hidden.
				NGUITools.SetActive(prevUnpausedPanel, false);
				NGUITools.SetActive(pausePanel, true);
				
				// Gives key and controller navigation a starting button in the pause menu.
				UICamera.selectedObject = GameObject.Find ("Pause_Resume");
			}
			}
		}
	}
	
	/// <summary>
	/// Runs on each unpaused frame to refresh the slow-motion meter, the timer labels and the
	/// cached points.
	/// </summary>
	void SetGuiValues() {
		
		SetSlowmoCooldownFill ();
				
		SetTimer ();
		SetPoints ();
	}
	
	void SetSpeedFill() {
		speed = fpc.rigidbody.velocity.z;
		float val = Mathf.Clamp (speed / fpc.GetMaxSpeed (), 0.0f, 1.0f);
		speedGaugeFillSprite.fillAmount = val;
	}
	
	/// <summary>
	/// fillAmount is the inverse of charge's share of specs.slowmoTime. Charge 1 of 4 gives val
	/// 0.25 and fillAmount 0.75; values outside 0 to slowmoTime clamp to a full or empty meter.
	/// </summary>
	void SetSlowmoCooldownFill() {
		charge = fpc.GetSlowmoCharge ();
		float val = Mathf.Clamp (charge / fpc.specs.slowmoTime,  0.0f, 1.0f);
		slowCooldownFillSprite.fillAmount = 1.0f - val;
	}
	
	/// <summary>
	/// The int cast truncates toward zero, so 12.345 seconds shows "12" in the main label and "34"
	/// in the hundredths label.
	/// </summary>
	void SetTimer() {
		time = fpc.timeRemaining;
		int time_int = (int)time;
		
		string time_string = time_int.ToString ();
		// This takes the fractional seconds, without sign, as text with eight decimals, for example
		// 0.4567 becomes "0.45670000", and characters 2 and 3 ("45") serve as hundredths.
		string milli_string = Mathf.Abs (time - time_int).ToString ("0.00000000");
		
		// Only text longer than four characters is cut; anything shorter shows "00".
		if (milli_string.Length > 4) {
			milli_string = milli_string.Substring (2, 2);
		} else {
			milli_string = "00";
		}
		
		// Once the player is dead, both labels keep the last time they showed.
		if (!fpc.IsDead()) {
			timerText.text = time_string;
			timerTextMilli.text = milli_string;
		}
		
		if (fpc.IsDead()) {
			if (NGUITools.IsActive (timerLowText)) {
				NGUITools.SetActive (timerLowText.gameObject, false);
			}
		}
		else if (time <= 3.0f) {
			if (time.ToString().Length >= 4) {
				timerLowText.text = time.ToString().Substring (0, 4);
			}
			if (!NGUITools.IsActive (timerLowText)) {
				NGUITools.SetActive (timerLowText.gameObject, true);
			}
		} else if (time > 3.0f && NGUITools.IsActive (timerLowText)) {
			NGUITools.SetActive (timerLowText.gameObject, false);
		}
	}
	
	void SetPoints() {
		points = fpc.points;
	}
	
	void SetEnabled(bool is_enabled) {
		
	}
    
    /// <summary>
    /// Branches on the tag of the collider NGUI last hit. Slow motion fires only while not paused;
    /// the reset button resets the level; the pause button mirrors the pause-key toggle in
    /// SelectWithKeys.
    /// </summary>
    public void ButtonClicked() {
    	if (UICamera.lastHit.collider.tag == "SlowmoButton" && !fpc.IsPaused ()) {
    		fpc.ActivateSlowmo ();
    		return;
    	} else if (UICamera.lastHit.collider.tag == "ResetButton") {
    		fpc.ResetLevel ();
    		return;
    	} else if (UICamera.lastHit.collider.tag == "PauseButton") {
    		if (!NGUITools.IsActive (pauseMenu)) {
    			if (NGUITools.IsActive (objectiveController)) {
					prevUnpausedPanel = objectivePanel;
				} else if (NGUITools.IsActive(resultController)) {
					prevUnpausedPanel = resultPanel;
				} else if (NGUITools.IsActive(hudPanelController)) {
					fpc.PauseGame();
					prevUnpausedPanel = hudPanel;
				}
				
    			NGUITools.SetActive(prevUnpausedPanel, false);
			    NGUITools.SetActive(pausePanel, true);
    			
    			UICamera.selectedObject = GameObject.Find ("Pause_Resume");
    		} else {
    			UnpauseToPrevious ();
    		}
    		return;
    	}
    	
    }
    
    /// <summary>
    /// Needs prevUnpausedPanel to have been set by an earlier pause. The pause panel is hidden
    /// before the remembered panel is shown again.
    /// </summary>
    public void UnpauseToPrevious() {
    	if (prevUnpausedPanel == hudPanel) {
	    	fpc.UnpauseGame();
    	}

    	NGUITools.SetActive(pausePanel, false);
    	NGUITools.SetActive(prevUnpausedPanel, true);
    }
    
    public void UnpauseFromMenu() {
    	isPausedFromMenu = false; 
    	pauseMenu.SetVisible (false);
    	prevUnpausedMenu.SetVisible (true);
    }
    
	public void OnPress (bool isOver) {
	
	}
	
	
    /// <summary>
    /// mode is passed to the camera, and game_type 1 selects the short one-second wait. reason goes
    /// to the death label at once. On flappy levels the points are also passed to the hosting web
    /// page's ShowResults JavaScript function.
    /// </summary>
    public void ShowResults(int mode, int game_type, string reason) {
    	if (!resultsAreShown) {
    		ShowReason (reason);
    		
        	if (objectives.isFlappy) {
    			Application.ExternalCall("ShowResults", points);
        	}
	        	
        	
        	StartCoroutine(WaitAndShowResults(mode, game_type, reason));
        	
        	resultsAreShown = true;
    	}
    }
    
    /// <summary>
    /// Waits are multiplied by Time.timeScale because WaitForSeconds counts scaled time. At
    /// timeScale 0.2, a 3-second wait becomes 0.6 scaled seconds, about 3 real seconds, as long as
    /// the scale stays constant during the wait.
    /// </summary>
    IEnumerator WaitAndShowResults(int mode, int game_type, string reason) {
    	if (game_type == 1) {
			fpc.SlowTimeWithoutCharge(5.0f);
			
			cam.mode = mode;
			cam.isFollowing = false;
		
			yield return new WaitForSeconds(1.0f * Time.timeScale);
    	} else {
    		fpc.SlowTimeWithoutCharge(5.0f);
    	
			cam.mode = mode;
			cam.isFollowing = false;
	        
	        // A "maxed" reason waits 6 seconds instead of 3.
	        if (reason == "maxed") {
	        	yield return new WaitForSeconds(6.0f * Time.timeScale);
	        } else {
				yield return new WaitForSeconds(3.0f * Time.timeScale);
	        }
	    }
		     	
        // The result panel replaces the HUD only after the delay.
        resultController.Show();
        NGUITools.SetActive(hudPanel, false);
    }
    
    private void ShowReason(string reason) {
    	if (!NGUITools.IsActive(deathReasonText)) {
    		NGUITools.SetActive(deathReasonText.gameObject, true);
    	}
    	
    	deathReasonText.text = reason;
    }
    
    public void ShowLoading() {
    	if (!NGUITools.IsActive(loadingLabel)) {
    		NGUITools.SetActive(loadingLabel.gameObject, true);
    	}
    }
}
