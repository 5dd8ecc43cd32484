// Replaces the UI library's UIButtonKeys here: the key-navigation links of a button. The moving
// itself is done once a frame by UICamera.Update.
using UnityEngine;

public class UIButtonKeys : MonoBehaviour {

	public UIButtonKeys selectOnClick;		// Return
	public UIButtonKeys selectOnUp;			// up arrow
	public UIButtonKeys selectOnDown;		// down arrow
	public UIButtonKeys selectOnLeft;		// left arrow
	public UIButtonKeys selectOnRight;		// right arrow
}
