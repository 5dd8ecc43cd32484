// Replaces the UI library's UILabel here: a text widget that only holds its text and colour
// (the player's show/inspect print them).
using UnityEngine;

public class UILabel : UIWidget {

	public string text = string.Empty;
}
