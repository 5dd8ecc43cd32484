/*
 * Shows the level briefing before play. Start fills the description from
 * HUDController.objectiveText and hides the HUD panel, and the first Update tints the objective
 * star. HUDController calls Show on its first frame to list the objective rows. Fire, from the
 * button or the Select key, restores the HUD, plays the gun barrel shot, resumes the player and
 * starts the opening slow motion, then hides this panel.
 */
using UnityEngine;

public class ObjectivePanelController : GUIController {

	private HUDController hudController;
	private AndroidTouch aTouch;
	private FirstPersonController fpc;
	
	public Camera cam;
	public GameObject hudPanel;
	
	private GameObject hud;
	private UILabel objectiveDescription;
	
	private string objectiveText;
	
	private bool firstUpdate = true;
	
	private GunBarrel barrel;
	
	private int bestScore;
	private int currScore;
	
	
	
	// Use this for initialization
	void Awake () {
		
	}
	
	void Start () {
		hud = GameObject.FindGameObjectWithTag ("GUIContainer");
		hudController = hud.GetComponent<HUDController>();
	    fpc = GameObject.FindGameObjectWithTag ("Player").GetComponent<FirstPersonController>();
		barrel = GameObject.Find("GunBarrel").GetComponent<GunBarrel>();
		
		objectiveText = hudController.objectiveText;
		
		objectiveDescription = GameObject.FindGameObjectWithTag ("ObjectiveDescription").GetComponent<UILabel>();
		objectiveDescription.text = objectiveText;
		
		// The HUD stays hidden until Fire re-enables it.
		hudPanel.SetActive (false);
	}
	
	void Update () {
		if (firstUpdate) {
			firstUpdate = false;
			UISprite star = GameObject.Find ("Objective_Star").GetComponent<UISprite>();
            star.color = hudController.noStar;
            
            // A best score above 2 switches the star to the earned tint.
            if (objectives.bestScore > 2) {
                star.color = hudController.oldStar;
            }
		}
	}
	
	/// <summary>
	/// Fetches objectives here so Populate has them whenever Show is called.
	/// </summary>
	public void Show() {
		isShown = true;
		
		objectives = GameObject.FindGameObjectWithTag ("CrossLevelObjects").GetComponent<Objectives>();
		
		Populate();

		SetVisible (true);
	}
	
	public void Populate() {
		string max = string.Empty;
		
		// The standard kills row also appears on flappy levels, even when both quota and max are
		// zero.
		if (objectives.commonQuota > 0 || objectives.commonMax > 0 || objectives.isFlappy) {
			// Maximums of 10000 or more get no "max" text: commonMax 12 gives "max 12", and 10000
			// gives an empty string.
			if (objectives.commonMax < 10000) {
				max = "max " + objectives.commonMax;
			}
			
			AddObjectiveItem ("Standard Kills", string.Empty + objectives.commonQuota, max);
		}
		
		if (objectives.vipQuota > 0 || objectives.vipMax > 0) {
			// Cleared so an uncapped VIP row does not reuse the previous row's max text.
			max = string.Empty;
			
			if (objectives.vipMax < 10000) {
				max = "max " + objectives.vipMax;
			}
			AddObjectiveItem ("VIP Kills", string.Empty + objectives.vipQuota, max);
		}
		
		if (objectives.breakQuota > 0 || objectives.breakMax > 0) {
			max = string.Empty;
			
			if (objectives.breakMax < 10000) {
				max = "max " + objectives.breakMax;
			}
			AddObjectiveItem ("Destructibles", string.Empty + objectives.breakQuota, max);
		}
	}
	
	public void FireButtonClicked() {
		Fire ();
	}
	
	public void Fire() {
		NGUITools.SetActive(hudPanel, true);
		barrel.PlaySound();
		fpc.UnpauseGame();
		fpc.SlowTimeStarting();
		
		SetVisible (false);
	}
}
