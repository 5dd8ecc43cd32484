/*
 * Copies NGUI's press and release events into the HUD controller's isPressed flag.
 */
using UnityEngine;

public class HUDButton : MonoBehaviour {

	private HUDController hud;

	// Use this for initialization
	void Start () {
		hud = GameObject.FindGameObjectWithTag("GUIContainer").GetComponent<HUDController>();
	}

	void OnPress (bool isDown) {
		hud.isPressed = isDown;
	}
}
