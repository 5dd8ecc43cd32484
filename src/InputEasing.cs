using UnityEngine;

/// <summary>
/// Eases the keyboard steering: horizontal moves from -1 to 1 toward the steering held (the
/// Horizontal axis or the alternate left and right keys) and back to 0 when none is held.
/// </summary>
public class InputEasing : MonoBehaviour {

	public float horizontal;				// eased steering, -1 to 1
	public float easeSpeed = 5f;			// change of horizontal per second
	private InputProbe inputProbe;

	void Start () {
		inputProbe = GameObject.FindGameObjectWithTag("GlobalScripts").GetComponent<InputProbe>();
	}

	void Update () {
		float target = Input.GetAxis("Horizontal");
		if(Input.GetKey(inputProbe.left_alt)) {
			target -= 1f;
		}
		if(Input.GetKey(inputProbe.right_alt)) {
			target += 1f;
		}
		target = Mathf.Clamp(target, -1f, 1f);
		horizontal = Mathf.MoveTowards(horizontal, target, easeSpeed * Time.deltaTime);
	}
}
