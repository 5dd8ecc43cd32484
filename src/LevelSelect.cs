/*
 * Builds the level-select lists for four acts at start. For each tagged list it creates one item
 * per level from saved counts, marks each item's unlock and star state, and links items and act
 * labels for keypad navigation. After that, every frame it shows only the list whose act label is
 * selected and highlights that label's background sprite, while ActClicked does the same for
 * pointer clicks. LevelItemClicked loads the level stored on the chosen item.
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour {

	public  GameObject listItem;
	public  GameObject loadingPrefab;
	public  Color noStar = new Color(1,1,1,1);
	public  Color goldStar = new Color(1,1,1,1);

	int levelCount;
	int currentZone;
	GameObject[] lists;
	UILabel[] labels;
	UISprite[] sprites;
	int selectedAct = 0;

	// Use this for initialization
	void Start () { 		
		// In all three arrays, index 0 to 3 is the act number minus one, and the ActLabel names
		// carry that number.
		lists = new GameObject[4];
		labels = new UILabel[4];
		sprites = new UISprite[4];

		labels[0] = GameObject.Find("ActLabel1").GetComponent<UILabel>();	
		labels[1] = GameObject.Find("ActLabel2").GetComponent<UILabel>();	
		labels[2] = GameObject.Find("ActLabel3").GetComponent<UILabel>();	
		labels[3] = GameObject.Find("ActLabel4").GetComponent<UILabel>();	

		sprites[0] = GameObject.Find("ActLabel1/ActLabelBG").GetComponent<UISprite>();	
		sprites[1] = GameObject.Find("ActLabel2/ActLabelBG").GetComponent<UISprite>();	
		sprites[2] = GameObject.Find("ActLabel3/ActLabelBG").GetComponent<UISprite>();	
		sprites[3] = GameObject.Find("ActLabel4/ActLabelBG").GetComponent<UISprite>();	

		
		// currentZone must already hold a valid index into SaveScript.levelCount, or this lookup
		// throws.
		currentZone = SaveScript.currentZone;
		levelCount = SaveScript.levelCount[currentZone]; 
		CreateListAlt();	
	}
	
	// Update is called once per frame
	void Update () {

		// Any fire button press moves selection to LevelSelectTemp, and a selected ClickBlocker is
		// sent there too, so selection does not stay on the blocker.
		if(Input.GetButtonDown("Fire1") || Input.GetButtonDown("Fire2") || Input.GetButtonDown("Fire3")){
			UICamera.selectedObject = GameObject.Find("LevelSelectTemp");
		}

		if(UICamera.selectedObject != null && UICamera.selectedObject.name.Equals("ClickBlocker")){
			UICamera.selectedObject = GameObject.Find("LevelSelectTemp");
		}

		CheckActiveList();
	}  

	void createList(){
		// find and fill all lists
		GameObject[] lvlLists = GameObject.FindGameObjectsWithTag("LevelList");
		for(int j = 0; j < lvlLists.Length; j++){
			GameObject list = lvlLists[j];

			Debug.Log("level list ind: " + j + " | " + list.transform.parent.parent.name.Substring(3));
			int currentIndex = int.Parse(list.transform.parent.parent.name.Substring(3));

			for(int i = 0; i < SaveScript.levelCount[currentIndex - 1]; i++){ 
				GameObject LevelItem_obj = (GameObject)Instantiate(listItem); 

				LevelItem itm = LevelItem_obj.GetComponent<LevelItem>();
				itm.levelName = "Act" + (currentZone + 1) + "_" + (i + 1);
				itm.levelName = "Act" + currentIndex + "_" + (i + 1);

				string briefing = itm.levelName + "_briefing";
				if(Application.CanStreamedLevelBeLoaded(briefing)){
					 itm.levelName = briefing;
				} 
			
				if(SaveScript.unlockCount[currentIndex - 1] >= (i + 1)){
					itm.isUnlocked = true; 
					LevelItem_obj.transform.FindChild("Lock").GetComponent<UISprite>().alpha = 0; 
				}
				else{
					itm.isUnlocked = false;  
				} 

				LevelItem_obj.transform.FindChild("Label").GetComponent<UILabel>().text = "" + (i + 1);
				
				UISprite star = LevelItem_obj.transform.Find("Star").GetComponent<UISprite>();
				int stars = SaveScript.levelScore[currentIndex - 1, i];
				star.color = noStar;

				if(stars == 3){
					star.color = goldStar;
				}
				
				LevelItem_obj.transform.parent = list.transform;
				if(list.name.Equals("Grid_Landscape")){
					LevelItem_obj.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
				}
				else{
					LevelItem_obj.transform.localScale = new Vector3(1f,1f,1f);
				}

				list.GetComponent<UIGrid>().repositionNow = true; 

			} 
		}

		this.gameObject.SetActive(false); 
	}

	void CreateListAlt(){ 
		// find and fill all lists		
		foreach(GameObject list in GameObject.FindGameObjectsWithTag("LevelList")){			
			// The text after the first three characters of the list name must be the act number.
			// For example, a three-letter prefix followed by 2 gives currentIndex 2 and slot
			// lists[1]; any other text makes int.Parse throw.
			int currentIndex = int.Parse(list.name.Substring(3));

			lists[currentIndex - 1] = list;

			// Collected so ConnectItems can link left and right neighbours in level order.
			GameObject[] lvlList = new GameObject[SaveScript.levelCount[currentIndex - 1]];

			for(int i = 0; i < SaveScript.levelCount[currentIndex - 1]; i++){ 
				GameObject LevelItem_obj = (GameObject)Instantiate(listItem); 

				LevelItem itm = LevelItem_obj.GetComponent<LevelItem>();
				itm.levelName = "Act" + (currentZone + 1) + "_" + (i + 1);
				itm.levelName = "Act" + currentIndex + "_" + (i + 1);

				// A scene named like Act2_3_briefing, if the build can load it, replaces Act2_3 as
				// the target.
				string briefing = itm.levelName + "_briefing";
				if(Application.CanStreamedLevelBeLoaded(briefing)){
					 itm.levelName = briefing;
				} 
			
				// unlockCount holds how many levels of the act are open. With a count of 3, items
				// 1 to 3 are unlocked and their lock sprite is hidden by zero alpha, while item 4
				// stays locked.
				if(SaveScript.unlockCount[currentIndex - 1] >= (i + 1)){
					itm.isUnlocked = true; 
					LevelItem_obj.transform.FindChild("Lock").GetComponent<UISprite>().alpha = 0; 
				}
				else{
					itm.isUnlocked = false;  
				} 

				LevelItem_obj.transform.FindChild("Label").GetComponent<UILabel>().text = "" + (i + 1);

				UISprite star = LevelItem_obj.transform.Find("Star").GetComponent<UISprite>();
				int stars = SaveScript.levelScore[currentIndex - 1, i];
				star.color = noStar;

				// Only a score of exactly 3 gets the gold colour; any other value keeps noStar.
				if(stars == 3){
					star.color = goldStar;
				}

				LevelItem_obj.transform.parent = list.transform;		

				if(list.name.Equals("Grid_Landscape")){
					LevelItem_obj.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
				}
				LevelItem_obj.transform.localScale = new Vector3(1.5f,1.5f,1.5f);

				lvlList[i] = LevelItem_obj;
				// Asks the grid to lay out its children again now that a new item was added.
				list.GetComponent<UIGrid>().repositionNow = true; 

				// Filled lists start hidden; CheckActiveList or ActClicked shows one once its act
				// label is selected.
				list.SetActive(false);

			} 

			ConnectItems(lvlList, currentIndex); 			
		}
	}

	/// <summary>
	/// Links navigation with wrap-around. Down goes to the next act's label and up to the previous
	/// one: for act 2, down is ActLabel3 and up is ActLabel1, while act 4 wraps down to ActLabel1
	/// and act 1 wraps up to ActLabel4. Left and right step through the items and wrap from last to
	/// first. The act's own label then points right and on click to the first item, and left to the
	/// last.
	/// </summary>
	void ConnectItems(GameObject[] items, int actNum){
		UIButtonKeys labelBtn = labels[actNum-1].gameObject.GetComponent<UIButtonKeys>();

		for(int i = 0; i < items.Length; i++){
			UIButtonKeys btn = items[i].GetComponent<UIButtonKeys>();

			if(actNum < labels.Length){
				btn.selectOnDown = labels[actNum].gameObject.GetComponent<UIButtonKeys>();
			}
			else{
				btn.selectOnDown = labels[0].gameObject.GetComponent<UIButtonKeys>();
			}
						
			if(actNum > 1){
				btn.selectOnUp = labels[actNum - 2].gameObject.GetComponent<UIButtonKeys>();
			}
			else{
				btn.selectOnUp = labels[labels.Length - 1].gameObject.GetComponent<UIButtonKeys>();
			}

			if(i > 0){
				btn.selectOnLeft = items[i - 1].GetComponent<UIButtonKeys>();
			}
			else{
				btn.selectOnLeft = items[items.Length - 1].GetComponent<UIButtonKeys>();
			}

			if(i < items.Length - 1){
				btn.selectOnRight = items[i + 1].GetComponent<UIButtonKeys>();
			}
			else{
				btn.selectOnRight = items[0].GetComponent<UIButtonKeys>();
			}
		}


		// An empty act would throw here, since items[0] is read.
		labelBtn.selectOnRight = items[0].GetComponent<UIButtonKeys>();
		labelBtn.selectOnClick = items[0].GetComponent<UIButtonKeys>();
		labelBtn.selectOnLeft = items[items.Length-1].GetComponent<UIButtonKeys>();
	}

	
	public void ActClicked(){
		
		GameObject go = null;

		// The selected object wins over the last raycast hit, and a hit on ClickBlocker is
		// ignored.
		Transform hitTrans = UICamera.lastHit.transform;
		Transform selectedTrans = UICamera.selectedObject != null ? UICamera.selectedObject.transform : null;

		if(selectedTrans != null){
			 go = selectedTrans.gameObject;
		}
		else if(hitTrans != null && !hitTrans.name.Equals("ClickBlocker")){
			go = hitTrans.gameObject;
		} 

		if(go != null){
			Debug.Log("clicked: " + go.name);

			//turn off other lists		
			lists[selectedAct].SetActive(false);

			// The act index comes from the last character of the name, so ActLabel3 gives index 2;
			// only names ending in a digit from 1 to 4 fit the arrays.
			int index = int.Parse(go.name.Substring(go.name.Length-1)) - 1;
			
			//turn on this list 
			lists[index].SetActive(true); 

			// Every label background is reset before the chosen one gets the foreground sprite,
			// and every list is hidden before the chosen one is shown, so exactly one act ends up
			// highlighted and visible.
			sprites[0].spriteName = "scroll_bar_bg";
			sprites[1].spriteName = "scroll_bar_bg";
			sprites[2].spriteName = "scroll_bar_bg";
			sprites[3].spriteName = "scroll_bar_bg";
			
			sprites[index].spriteName = "scroll_bar_fg";		

			lists[0].SetActive(false);
			lists[1].SetActive(false);
			lists[2].SetActive(false);
			lists[3].SetActive(false);
			
			lists[index].SetActive(true);
			selectedAct = index;

		} 
	}

	/// <summary>
	/// Mirrors ActClicked for keypad selection. When an act label is selected and its list is
	/// hidden, it highlights that label and shows only its list. The activeSelf check stops this
	/// from repeating every frame while the selection stays on the same label.
	/// </summary>
	void CheckActiveList(){
		if(UICamera.selectedObject != null){
			if(UICamera.selectedObject.name.Equals("ActLabel1") && !lists[0].activeSelf){
				sprites[0].spriteName = "scroll_bar_fg";
				sprites[1].spriteName = "scroll_bar_bg";
				sprites[2].spriteName = "scroll_bar_bg";
				sprites[3].spriteName = "scroll_bar_bg";

				lists[0].SetActive(true); 
				lists[1].SetActive(false); 
				lists[2].SetActive(false); 
				lists[3].SetActive(false); 
			}				
			else if(UICamera.selectedObject.name.Equals("ActLabel2") && !lists[1].activeSelf){
				sprites[0].spriteName = "scroll_bar_bg";
				sprites[1].spriteName = "scroll_bar_fg";
				sprites[2].spriteName = "scroll_bar_bg";
				sprites[3].spriteName = "scroll_bar_bg";

				lists[0].SetActive(false); 
				lists[1].SetActive(true); 
				lists[2].SetActive(false); 
				lists[3].SetActive(false); 
			}			
			else if(UICamera.selectedObject.name.Equals("ActLabel3") && !lists[2].activeSelf){
				sprites[0].spriteName = "scroll_bar_bg";
				sprites[1].spriteName = "scroll_bar_bg";
				sprites[2].spriteName = "scroll_bar_fg";
				sprites[3].spriteName = "scroll_bar_bg";

				lists[0].SetActive(false); 
				lists[1].SetActive(false); 
				lists[2].SetActive(true); 
				lists[3].SetActive(false); 
			}			
			else if(UICamera.selectedObject.name.Equals("ActLabel4") && !lists[3].activeSelf){
				sprites[0].spriteName = "scroll_bar_bg";
				sprites[1].spriteName = "scroll_bar_bg";
				sprites[2].spriteName = "scroll_bar_bg";
				sprites[3].spriteName = "scroll_bar_fg";

				lists[0].SetActive(false); 
				lists[1].SetActive(false); 
				lists[2].SetActive(false); 
				lists[3].SetActive(true); 
			}	
		} 
	}

	public void LevelItemClicked()
	{
		Transform hitTrans = UICamera.lastHit.transform;
		Transform selectedTrans = UICamera.selectedObject != null ? UICamera.selectedObject.transform : null;

		// If anything is selected, only that object counts, so a selected object without the
		// LevelListItem tag loads nothing even when the last hit was a level item.
		if(selectedTrans != null){
			if(selectedTrans.tag.Equals("LevelListItem")){
				Application.LoadLevel(selectedTrans.GetComponent<LevelItem>().levelName);	
			}
		}
		else if(hitTrans != null && hitTrans.tag.Equals("LevelListItem")) {
			Application.LoadLevel(UICamera.lastHit.transform.GetComponent<LevelItem>().levelName);	
		} 
	}
}
