// Replaces the UI library's UIButton here: on an OnClick message it calls its handler
// (functionName on the target script), as the scene file's button wiring would; the handler is
// called directly, so a script on an inactive object still gets it.
using UnityEngine;

public class UIButton : MonoBehaviour {

	public bool isEnabled = true;			// the button's own on/off state, apart from the behaviour's enabled
	public MonoBehaviour target;			// the script whose method handles the click
	public string functionName;				// the handler's name

	void OnClick () {
		if (enabled && isEnabled && target != null && !string.IsNullOrEmpty(functionName)) {
			target.GetType().GetMethod(functionName).Invoke(target, null);
		}
	}
}
