// Replaces the UI library's widget base here: the colour shared by UILabel and UISprite
// (and tweened by TweenColor). Nothing is drawn; the value is only held.
using UnityEngine;

public class UIWidget : MonoBehaviour {

	public Color color = new Color(1, 1, 1, 1);
}
