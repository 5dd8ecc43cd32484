/*
 * Shows live counters for each active objective in a grid. Populate, called once by HUDController,
 * makes one thumb from the pointsThumb prefab for each objective type with a quota or a max. From
 * then on, Update copies kill counts from Objectives into the matching labels. Start must run
 * before Populate, because AddObjectiveItem parents each thumb under the list object that Start
 * sets.
 */
using UnityEngine;

public class PointHUD : MonoBehaviour {

	public GameObject pointsThumb;

	private Objectives objectives;
	
	private GameObject list;
	
	/// <summary>
	/// Counts last shown; a label is rewritten only when its count differs from these.
	/// </summary>
	private int commonPoints = 0;
	private int vipPoints = 0;
	private int breakPoints = 0;
	
	
	private UILabel commonText;
	private UILabel vipText;
	private UILabel breakText;
	
	private bool hasPopulated = false;
	
	// Use this for initialization
	void Start () {
		list = gameObject;
	}
	
	void Update() {
		if (hasPopulated) {
			UpdatePoints ();
		}
	}
	
	public void Populate() {
		objectives = GameObject.FindGameObjectWithTag ("CrossLevelObjects").GetComponent<Objectives>();
	
		if (objectives.commonQuota > 0 || objectives.commonMax > 0 || objectives.isFlappy) {
			AddObjectiveItem ("Standard Kills", string.Empty + objectives.commonQuota, "max " + objectives.commonMax, pointsThumb);
		}
		
		if (objectives.vipQuota > 0 || objectives.vipMax > 0) {
			AddObjectiveItem ("VIP Kills", string.Empty + objectives.vipQuota, "max " + objectives.vipMax, pointsThumb);
		}
		
		if (objectives.breakQuota > 0 || objectives.breakMax > 0) {
			AddObjectiveItem ("Destructibles", string.Empty + objectives.breakQuota, "max " + objectives.breakMax, pointsThumb);
		}
		
		hasPopulated = true;
	}
	
	/// <summary>
	/// The name must be one of the three titles to get an icon and a label registered for updates;
	/// any other name gets a thumb that is never updated. The label starts at "0", not at count.
	/// </summary>
	public void AddObjectiveItem(string name, string count, string max, GameObject thumbPrefab) {
		GameObject o = (GameObject)Object.Instantiate(thumbPrefab);
		
		UILabel label = o.transform.FindChild ("Count").GetComponent<UILabel> ();
		label.text = string.Empty + 0;
		
		if (name.Equals ("Standard Kills")) {
			o.transform.FindChild ("Sprite").GetComponent<UISprite> ().spriteName = "skull_logo";
			commonText = label;
		} else if (name.Equals ("VIP Kills")) {
			o.transform.FindChild ("Sprite").GetComponent<UISprite> ().spriteName = "skull_crowned_logo";
			vipText = label;
		} else if (name.Equals ("Destructibles")) {
			o.transform.FindChild ("Sprite").GetComponent<UISprite> ().spriteName = "destructible_logo";
			breakText = label;
		}
		
		o.transform.parent = list.transform;
		o.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		// Reposition lays out the new child in the grid immediately.
		list.GetComponent<UIGrid>().Reposition();
	}
	
	/// <summary>
	/// Needs Populate to have created a label for every count that changes. For example,
	/// commonKills going from 0 to 1 rewrites commonText to "1".
	/// </summary>
	public void UpdatePoints () {
		int tempScore = objectives.commonKills;
		if (commonPoints != tempScore) {
			commonPoints = tempScore;
			commonText.text = string.Empty + tempScore;
		}
		
		tempScore = objectives.vipKills;
		if (vipPoints != tempScore) {
			vipPoints = tempScore;
			vipText.text = string.Empty + tempScore;
		}
		
		tempScore = objectives.breakKills;
		if (breakPoints != tempScore) {
			breakPoints = tempScore;
			breakText.text = string.Empty + tempScore;
		}
		
	}
}
