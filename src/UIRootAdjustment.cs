using UnityEngine;

/// <summary>
/// Script that can be attached to a UIRoot which will keep the content a constant size regardless of resolution.
/// </summary>

[RequireComponent(typeof(UIRoot))]
public class UIRootAdjustment : MonoBehaviour
{
	UIRoot mRoot;
	public int targetHeight = 720;
	
	void Awake ()
	{
		mRoot = GetComponent<UIRoot>();
	}
	
	void Update ()
	{
		if(Screen.width > Screen.height) {
			mRoot.manualHeight = targetHeight;	
		}
		else {
		    // Portrait keeps width constant: at 1080x1920, height becomes 720*1920/1080 = 1280.
		    mRoot.manualHeight = Mathf.RoundToInt(targetHeight * ((float)Screen.height / Screen.width));
		}
	}
}
