using UnityEngine;

/// <summary>
/// The craft's handling values, read by the player controller at start.
/// </summary>
public class PlayerSpecs : MonoBehaviour {

	public float maxSpeed = 40f;			// forward speed cap
	public float firePercent = 0.5f;		// fraction of maxSpeed the barrel fires the craft at
	public float mass = 2f;					// rigidbody mass
	public float lift = 0.5f;				// added to 9.5 for the hover force
	public float slowmoTime = 4f;			// seconds of slow motion on a full charge
	public float slowmoFactor = 5f;			// time-scale divisor in slow motion
	public float slowmoCooldownTime = 8f;	// seconds to refill the charge
}
