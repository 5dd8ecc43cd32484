/*
 * Puts any attached rigidbody to sleep in Awake, so it rests until something wakes it.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

	void Awake ()
	{
		if (rigidbody != null)
		{
			rigidbody.Sleep();
		}
	}
}
