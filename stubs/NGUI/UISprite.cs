// Replaces the UI library's UISprite here: an image widget that only holds its sprite name,
// colour, alpha and fill amount (the player's inspect prints them).
using UnityEngine;

public class UISprite : UIWidget {

	public string spriteName = string.Empty;
	public float alpha = 1;
	public float fillAmount = 1;
}
