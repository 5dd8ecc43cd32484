// Replaces the UI library's TweenColor here: once played, moves the colour of the UISprite or
// UILabel on its object from `from` to `to` over `duration` seconds of real (unscaled) time, then stops.
using UnityEngine;

public class TweenColor : MonoBehaviour {

	public Color from = new Color(1, 1, 1, 1);
	public Color to = new Color(1, 1, 1, 1);
	public float duration = 1;

	bool playing;
	float elapsed;
	float lastTime;

	// Puts the widget back to `from` and starts the tween over.
	public void Reset () {
		elapsed = 0;
		lastTime = Time.realtimeSinceStartup;
		Apply(0);
	}

	public void Play () {
		playing = true;
		lastTime = Time.realtimeSinceStartup;
	}

	void Update () {
		if (!playing) {
			return;
		}
		float now = Time.realtimeSinceStartup;
		elapsed += now - lastTime;
		lastTime = now;
		float t = duration > 0 ? Mathf.Clamp(elapsed / duration, 0, 1) : 1;
		Apply(t);
		if (t >= 1) {
			playing = false;
		}
	}

	void Apply (float t) {
		UIWidget widget = GetComponent<UISprite>();
		if (widget == null) {
			widget = GetComponent<UILabel>();
		}
		if (widget != null) {
			widget.color = new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t,
				from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}
}
