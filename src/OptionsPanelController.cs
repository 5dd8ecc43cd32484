/*
 * Manages the bottom-left pause and reset buttons. On keyboard devices the whole AnchorBL group is
 * hidden, and ShowForResults restarts the reset button's colour tween when the result panel
 * appears.
 */
using UnityEngine;

public class OptionsPanelController : MonoBehaviour {
	
	public GameObject pauseObject;
	public GameObject resetObject;
	
	private UISprite pauseSprite;
	private UISprite resetSprite;
	private TweenColor resetTween;
	
	public Color resultColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	
	
	private InputProbe inputProbe;

	// Use this for initialization
	void Start () {
		inputProbe = GameObject.FindGameObjectWithTag ("GlobalScripts").GetComponent<InputProbe>();
		if (inputProbe.device.Equals ("keyboard")) {
			// The buttons are still looked up below, because Transform.Find also finds inactive
			// children.
			NGUITools.SetActive (transform.Find("AnchorBL").gameObject, false);
		}
		
		pauseObject = transform.Find ("AnchorBL/PauseButton").gameObject;
		resetObject = transform.Find ("AnchorBL/ResetButton").gameObject;
		
		pauseSprite = pauseObject.GetComponent<UISprite> ();
		resetSprite = resetObject.GetComponent<UISprite> ();
		resetTween = resetObject.GetComponent<TweenColor> ();
	}
	
	public void ShowForResults () {
		resetTween.Reset ();
		resetTween.Play ();
	}
}
