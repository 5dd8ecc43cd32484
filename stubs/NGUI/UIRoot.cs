// Replaces the UI library's UIRoot here: holds the height the UI is laid out for.
using UnityEngine;

public class UIRoot : MonoBehaviour {

	public int manualHeight = 720;
}
