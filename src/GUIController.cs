/*
 * Holds the objectives panel. Its visibility methods act on its own GameObject, and
 * AddObjectiveItem builds one thumbnail per objective inside a grid.
 */
using UnityEngine;

public class GUIController : MonoBehaviour {

	public GameObject thumbPrefab;
	public GameObject list;
	[HideInInspector]
	public Objectives objectives;
	[HideInInspector]
	public bool isShown = false;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ToggleVisibility() {
		gameObject.SetActive(!gameObject.activeSelf);
	}

	public void SetVisible(bool is_visible) {
		gameObject.SetActive(is_visible);
	}

	public void AddObjectiveItem(string name, string count, string max) {
		//thumbnail object
		GameObject thumb = (GameObject)Instantiate(thumbPrefab);
		// Any name other than these three keeps the prefab's own sprite.
		if (name.Equals("Standard Kills")) {
			thumb.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "skull_logo";
		} else if (name.Equals("VIP Kills")) {
			thumb.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "skull_crowned_logo";
		} else if (name.Equals("Destructibles")) {
			thumb.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "destructible_logo";
		}
		thumb.transform.FindChild("Count").GetComponent<UILabel>().text = count;
		thumb.transform.FindChild("MaxCount").GetComponent<UILabel>().text = max;
		// Reparenting keeps the world scale, so the local scale is reset to one to match the list.
		thumb.transform.parent = list.transform;
		thumb.transform.localScale = new Vector3(1f, 1f, 1f);

		//add to list
		list.GetComponent<UIGrid>().Reposition();
	}
}
