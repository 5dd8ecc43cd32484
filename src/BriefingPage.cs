/*
 * Forwards next and skip button clicks to the Briefing component on BriefingContainer, found once
 * in Start.
 */
using UnityEngine;

public class BriefingPage : MonoBehaviour {

	private Briefing briefing;
	// Use this for initialization
	void Start () {
		briefing = GameObject.Find("BriefingContainer").GetComponent<Briefing>();
	}

	public void NextClicked() {
		briefing.Next();
	}

	public void SkipClicked() {
		briefing.Skip();
	}
}
