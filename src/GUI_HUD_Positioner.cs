using UnityEngine;

/// <summary>
/// Keeps HUD elements sized to the screen and fills the speed bar from forward speed.
/// </summary>
public class GUI_HUD_Positioner : MonoBehaviour {

	/// <summary>
	/// Reference resolution the speed bar inset was laid out for.
	/// </summary>
	private Vector2 defaultRes = new Vector2(400, 710);
	public GameObject slowmoButton;
	public GameObject resetButton;
	public GameObject pauseButton;
	public GameObject speedHud;
	public GameObject speedFillHud;
	private GUITexture slowmoGui;
	private GUITexture pauseGui;
	private GUITexture speedGui;
	private GUITexture speedFillGui;
	private FirstPersonController fpc;

	private float prevHeight;
	private float prevWidth;
	private float aspectRatio;

	private Rect speedInset;
	private Vector3 speedPos;

	// Use this for initialization
	void Start () {
		fpc = GameObject.FindGameObjectWithTag("Player").GetComponent<FirstPersonController>();
		prevHeight = Screen.height;
		prevWidth = Screen.width;
		// Screen.width is an int but prevHeight is a float, so this is a float division.
		aspectRatio = Screen.width / prevHeight;

		slowmoGui = slowmoButton.GetComponent<GUITexture>();
		pauseGui = pauseButton.GetComponent<GUITexture>();
		speedGui = speedHud.GetComponent<GUITexture>();
		speedFillGui = speedFillHud.GetComponent<GUITexture>();
		speedInset = speedGui.pixelInset;
		speedPos = speedHud.transform.localPosition;

		Debug.Log(speedPos.x);

		//adjust scale based on aspect ratio
		ScaleElement(slowmoGui, 1f);
		ScaleElement(pauseGui, 1f);
	}
	
	// Update is called once per frame
	void Update () {
		//update scale based on aspect ratio
		if (Screen.width != prevWidth) {
			aspectRatio = (float)Screen.width / (float)Screen.height;
			ScaleElement(slowmoGui, 1f);
			ScaleElement(pauseGui, 1f);
		}

		SetSpeedFill(speedFillGui, fpc.rigidbody.velocity.z, fpc.GetMaxSpeed());

		prevWidth = Screen.width;
	}

	private void ScaleElement(GUITexture element, float imgRatio) {
		//scale appropriately
		element.transform.localScale = new Vector3(
			element.transform.localScale.y / aspectRatio * imgRatio,
			element.transform.localScale.y,
			element.transform.localScale.z
		);
	}

	private void SetSpeedFill(GUITexture element, float speed, float maxSpeed) {
		//position
		float myx = Screen.width > 1100 ? speedPos.x / 4f : speedPos.x;
		speedHud.transform.localPosition = new Vector3(	//set the position along the top
			myx,
			speedHud.transform.localPosition.y,
			speedHud.transform.localPosition.z
		);

		//size of overall (only adjusts width to not go beyond original image size)
		float hudwidth = Mathf.Clamp(speedInset.width * Screen.width / defaultRes.x, 0, 64);
		float hudheight = Mathf.Clamp(speedInset.height * Screen.height / defaultRes.y, 0, 10);
		speedGui.pixelInset = new Rect(
			speedGui.pixelInset.x,
			speedGui.pixelInset.y,
			hudwidth,
			hudheight
		);

		//size of speed (overall height adjustment not needed, adjusted via speedGui)
		element.pixelInset = new Rect(
			element.pixelInset.x,
			element.pixelInset.y,
			speedGui.pixelInset.width * Mathf.Clamp(speed / maxSpeed, 0f, 1f),
			speedGui.pixelInset.height
		);
	}
}
