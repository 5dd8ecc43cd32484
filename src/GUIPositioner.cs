/*
 * Places up to six anchor objects at the screen corners, the center and the top center, projected
 * through cam at camDistance. It places them again whenever the screen size differs from the one
 * recorded in Start.
 */
using UnityEngine;

public class GUIPositioner : MonoBehaviour {

	public float camDistance = 1.0f;
	public Camera cam;
	public GameObject anchorTL, anchorTR, anchorBR, anchorBL, anchorC, anchorTC;
	private Vector2 prevRes;
	// Use this for initialization
	void Start () {
		PositionAnchors();
		prevRes.x = Screen.width;
		prevRes.y = Screen.height;
	}
	
	// Update is called once per frame
	void Update () {
		if((prevRes.x != Screen.width) || (prevRes.y != Screen.height)) {
			PositionAnchors();
		}
	}

	/// <summary>
	/// Unassigned anchors are skipped. The centers use integer division, so a width of 1281 puts
	/// the center at x 640.
	/// </summary>
	void PositionAnchors() {
		if(anchorTL) {
			anchorTL.transform.position = cam.ScreenToWorldPoint(new Vector3(0, Screen.height, camDistance));
		}
		if(anchorTR) {
			anchorTR.transform.position = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, camDistance));
		}
		if(anchorBR) {
			anchorBR.transform.position = cam.ScreenToWorldPoint(new Vector3(Screen.width, 0, camDistance));
		}
		if(anchorBL) {
			anchorBL.transform.position = cam.ScreenToWorldPoint(new Vector3(0, 0, camDistance));
		}
		if(anchorC) {
			anchorC.transform.position = cam.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height/2, camDistance));
		}
		if(anchorTC) {
			anchorTC.transform.position = cam.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height, camDistance));
		}
	}
}
