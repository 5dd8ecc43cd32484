/*
 * Shows the end-of-level results. HUDController calls Show after its delay, which lists objective
 * rows as kills/quota, tints the result star and restarts the reset button tween. On the next
 * Update, the title and description copied from HUDController in Start are chosen by whether the
 * objectives were met, and the Continue button is set. ButtonClicked restarts the level or loads
 * the next one, building its scene name from the zone and the current scene's number.
 */
using UnityEngine;

public class ResultPanelController : GUIController {

    private string successTitle;
    private string failTitle;
	
	private string successDescription;
	private string failDescription;
	

	private AndroidTouch aTouch;
	private FirstPersonController fpc;
	
	public GameObject hudPanel;
	
	private GameObject hud;
	
	private UILabel resultTitle;
	private UILabel resultDescription;
	
	private HUDController hudController;
	
	private bool firstUpdate = true;

	// Use this for initialization
	void Start () {
		hud = GameObject.FindGameObjectWithTag ("GUIContainer");
		objectives = GameObject.FindGameObjectWithTag ("CrossLevelObjects").GetComponent<Objectives>();
		hudController = hud.GetComponent<HUDController>();
	    fpc = GameObject.FindGameObjectWithTag ("Player").GetComponent<FirstPersonController>();
	
		successTitle = hudController.successTitle;
		failTitle = hudController.failTitle;
		
		successDescription = hudController.successDescription;
		failDescription = hudController.failDescription;
		
		resultTitle = GameObject.FindGameObjectWithTag ("ResultTitle").GetComponent<UILabel> ();
		resultDescription = GameObject.FindGameObjectWithTag ("ResultDescription").GetComponent<UILabel> ();
	}
	
	/// <summary>
	/// firstUpdate is rearmed while the panel is hidden, so showing it again reapplies the texts.
	/// </summary>
	void Update () {
		if (isShown && firstUpdate) {
			// Failure disables Continue, but the bestScore check below can re-enable it: a failed
			// run with bestScore 2 still gets Continue.
			if (!objectives.met) {
			    GameObject.FindGameObjectWithTag ("ContinueButton").GetComponent<UIButton>().isEnabled = false;
				
				resultTitle.text = failTitle;
				resultDescription.text = failDescription;
			} else {
				resultTitle.text = successTitle;
				resultDescription.text = successDescription;
			} 
			
			if (objectives.bestScore >= 2) {
				GameObject.FindGameObjectWithTag ("ContinueButton").GetComponent<UIButton>().isEnabled = true;
			}
			
			firstUpdate = false;
		} else if (!isShown && !firstUpdate) {
			firstUpdate = true;
		}
	}
	
	/// <summary>
	/// Looks up objectives and the HUD controller again, so Populate and ColorStars have them at
	/// call time.
	/// </summary>
	public void Show() {
		isShown=true;
	
	    	objectives = GameObject.FindGameObjectWithTag ("CrossLevelObjects").GetComponent<Objectives>();
	        hud = GameObject.FindGameObjectWithTag ("GUIContainer");
			hudController = hud.GetComponent<HUDController>();
			
			Populate();
		
	        gameObject.SetActive (true);
	        
	        ColorStars();
	        
	        hudController.optionsController.ShowForResults();
	}
	
	public void Populate() {
		string max = string.Empty;
		
		// Flappy levels get no standard kills row here unless a quota or max is set. Rows read as
		// kills over quota, for example "3/5".
		if (objectives.commonQuota > 0 || objectives.commonMax > 0) {
			if (objectives.commonMax < 10000) {
				max = "max " + objectives.commonMax;
			}
			AddObjectiveItem ("Standard Kills", objectives.commonKills + "/" + objectives.commonQuota, max);
		}
		
		if (objectives.vipQuota > 0 || objectives.vipMax > 0) {
			max = string.Empty;
			
			if (objectives.vipMax < 10000) {
				max = "max " + objectives.vipMax;
			}
			AddObjectiveItem ("VIP Kills", objectives.vipKills + "/" + objectives.vipQuota, max);
		}
		
		if (objectives.breakQuota > 0 || objectives.breakMax > 0) {
			max = string.Empty;
			
			if (objectives.breakMax < 10000) {
				max = "max " + objectives.breakMax;
			}
			AddObjectiveItem ("Destructibles", objectives.breakKills + "/" + objectives.breakQuota, max);
		}
	}
	
	
	/// <summary>
	/// Later checks override earlier ones. A current score of 3 shows gold even when bestScore is
	/// 3; bestScore 3 alone shows the old tint; otherwise the star keeps noStar.
	/// </summary>
	private void ColorStars() {
		UISprite star = transform.Find ("AnchorC/Result_Star").GetComponent<UISprite>();
		star.color = hudController.noStar;
        
        if (objectives.bestScore == 3) {
        	
            star.color = hudController.oldStar;
        }
        
        if (objectives.currentScore == 3) {
        	
            star.color = hudController.goldStar;
        }
	}
	
	
    /// <summary>
    /// The raycast hit is checked before the selected object, so when both name a result button,
    /// the hit decides.
    /// </summary>
    public void ButtonClicked() {
    	Transform trans = UICamera.lastHit.transform;
    	GameObject selObject = UICamera.selectedObject;
    	
    	if (trans != null && trans.name.Equals ("Result_Restart")) {
    		fpc.ResetLevel();
    	} else if (trans != null && trans.name.Equals ("Result_Continue")) {
    		LoadNextLevel();
    	} else if (selObject != null && selObject.transform.name.Equals ("Result_Restart")) {
    		fpc.ResetLevel();
    	} else if (selObject != null && selObject.transform.name.Equals ("Result_Continue")) {
    		LoadNextLevel();
    	}
    	
    }
	
	
	/// <summary>
	/// Expects the scene name to carry its level number from character 5 onward: "Act1_3" gives
	/// levelNum 3 and "Act1_12" gives 12. Any other form makes int.Parse throw.
	/// </summary>
	private void LoadNextLevel() {
        //Load the next level
        string level = "Act";
        int idx = Application.loadedLevel;
        string name = Application.loadedLevelName;
        int levelNum = int.Parse(name.Substring(5));
        
			// At the zone's last level, the target is the next zone's first level: zone 0 with
			// levelCount[0] of 5 and levelNum 5 gives "Act2_1". Otherwise zone 0, level 3 gives
			// "Act1_4".
			if (levelNum >= SaveScript.levelCount[objectives.zone]) {
        		level += (objectives.zone + 2) + "_1";
        	
        		// When the next act number would be 5, the credits briefing scene is loaded.
        		if ((objectives.zone + 2) == 5) {
        			Debug.Log ("lets load credits");
        			Debug.Log (Application.CanStreamedLevelBeLoaded("Credits_briefing"));
        			Application.LoadLevel ("Credits_briefing");
        		}
        } else {
        	level += (objectives.zone + 1) + "_" + (levelNum + 1);
        }
        
        // A "_briefing" variant of the target is used when it exists in the build; if neither the
        // briefing nor the level can be loaded, nothing happens.
        if (Application.CanStreamedLevelBeLoaded(level + "_briefing")) {
        	level = level + "_briefing";
        }

        if (Application.CanStreamedLevelBeLoaded(level)) {
        	Application.LoadLevel(level);
        }
	}
}
