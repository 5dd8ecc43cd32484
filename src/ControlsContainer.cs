/*
 * Lets the player rebind five alternative keys through NGUI labels and shows the saved bindings.
 * Start finds the InputProbe and deactivates this object, so Update runs only once the object is
 * active again, and it fills the labels on that first frame. A click goes through ConfigClicked to
 * ConfigControls. That call either clears all five keys or stores the clicked label's name and
 * turns on inputProbe.isListening. Update then takes the first key pressed, writes it to the
 * matching InputProbe field, shows it, saves all five keys, and clears the name, which ends
 * listening on a later frame.
 */
using UnityEngine;

public class ControlsContainer : MonoBehaviour 
{
	InputProbe inputProbe;
	GameObject controlsTouch;
	GameObject controlsKeyboard;
	Transform controlTrans;
	bool waitAFrame;
	UILabel controlLabel;
	string controlName = "";
	bool hasPopulated = false;

	void Start () 
	{
		inputProbe = GameObject.FindGameObjectWithTag("GlobalScripts").GetComponent<InputProbe>();
		controlsTouch = GameObject.Find("Controls_Touch");
		controlsKeyboard = GameObject.Find("Controls_Keyboard");
		gameObject.SetActive(false);
	}

	void Update ()
	{
		// hasPopulated makes the labels fill only once per component, on its first active Update.
		if(!hasPopulated)
		{
			PopulateControls();
			hasPopulated = true;
		}

		if(inputProbe.isListening)
		{
			// The click's own frame passes first, so the key that made the click is not taken.
			if(!waitAFrame)
			{
				waitAFrame = true;
				return;
			}
			// Listening ends the frame after the key is taken, so the key is not also read as a
			// menu input.
			if(controlName.Equals(""))
			{
				inputProbe.isListening = false;
				waitAFrame = false;
				return;
			}
			// Scans every KeyCode each frame and takes only the first pressed key in enum order.
			// Value 0 is skipped because here 0 marks an unset key.
			foreach(KeyCode key in System.Enum.GetValues(typeof(KeyCode)))
			{
				if(key != (KeyCode)0 && Input.GetKeyDown(key))
				{
					if(controlName.Equals("FireKey")) inputProbe.select_alt = key;
					if(controlName.Equals("ResetKey")) inputProbe.reset_alt = key;
					if(controlName.Equals("PauseKey")) inputProbe.pause_alt = key;
					if(controlName.Equals("LeftKey")) inputProbe.left_alt = key;
					if(controlName.Equals("RightKey")) inputProbe.right_alt = key;
					controlLabel.text = key + "";
					// All five keys are saved together, even if controlName matched none of the
					// five names. Clearing controlName makes the next listening frame end
					// listening.
					SaveScript.SaveInputs(inputProbe.select_alt, inputProbe.reset_alt, inputProbe.pause_alt, inputProbe.left_alt, inputProbe.right_alt);
					controlName = "";
					break;
				}
			}
		}
	}

	public void ConfigClicked()
	{
		Transform trans = UICamera.lastHit.transform;
		Transform selectedTrans = null;
		// A selection held by UICamera.selectedObject, such as a keyboard or controller focus,
		// wins over the object under the last hit.
		if(UICamera.selectedObject != null)
		{
			selectedTrans = UICamera.selectedObject.transform;
		}
		if(selectedTrans != null)
		{
			ConfigControls(selectedTrans);
		}
		else if(trans != null)
		{
			ConfigControls(trans);
		}
	}



	private void ConfigControls(Transform trans)
	{
		// Sets all five alternative keys to 0, the unset value that PopulateControls skips, and
		// saves that.
		if(trans.name.Equals("ResetControls"))
		{
			UILabel control = GameObject.Find("FireKey").GetComponent<UILabel>();
			control.text = "<SPACE to set>";

			control = GameObject.Find("ResetKey").GetComponent<UILabel>();
			control.text = "<SPACE to set>";

			control = GameObject.Find("PauseKey").GetComponent<UILabel>();
			control.text = "<SPACE to set>";

			control = GameObject.Find("LeftKey").GetComponent<UILabel>();
			control.text = "<SPACE to set>";

			control = GameObject.Find("RightKey").GetComponent<UILabel>();
			control.text = "<SPACE to set>";

			inputProbe.select_alt = (KeyCode)0;
			inputProbe.reset_alt = (KeyCode)0;
			inputProbe.pause_alt = (KeyCode)0;
			inputProbe.left_alt = (KeyCode)0;
			inputProbe.right_alt = (KeyCode)0;

			SaveScript.SaveInputs(inputProbe.select_alt, inputProbe.reset_alt, inputProbe.pause_alt, inputProbe.left_alt, inputProbe.right_alt);
		}
		else
		{
			inputProbe.isListening = true;
			controlName = trans.name;
			controlTrans = trans;
			// The clicked object must carry a UILabel, because its text is overwritten at once.
			controlLabel = trans.GetComponent<UILabel>();
			controlLabel.text = "...press anything...";
			Debug.Log("configure the controls");
		}
	}

	private void PopulateControls()
	{
		// A key still at 0 leaves that label's existing scene text as it is.
		if(inputProbe.select_alt != (KeyCode)0)
		{
			GameObject.Find("FireKey").GetComponent<UILabel>().text = inputProbe.select_alt + "";
		}

		if(inputProbe.reset_alt != (KeyCode)0)
		{
			GameObject.Find("ResetKey").GetComponent<UILabel>().text = inputProbe.reset_alt + "";
		}

		if(inputProbe.pause_alt != (KeyCode)0)
		{
			GameObject.Find("PauseKey").GetComponent<UILabel>().text = inputProbe.pause_alt + "";
		}

		if(inputProbe.left_alt != (KeyCode)0)
		{
			GameObject.Find("LeftKey").GetComponent<UILabel>().text = inputProbe.left_alt + "";
		}

		if(inputProbe.right_alt != (KeyCode)0)
		{
			GameObject.Find("RightKey").GetComponent<UILabel>().text = inputProbe.right_alt + "";
		}
	}
}
