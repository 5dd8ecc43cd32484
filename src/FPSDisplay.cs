/*
 * Finds the UILabel on the same object in Start, blanks its text and starts the interval countdown
 * at updateInterval.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour {

	public float updateInterval = 0.5F;
	
	private float accum   = 0;
	private int   frames  = 0;
	private float timeLeft; // Left time for current interval
	private UILabel label;
	
	void  Start (){

		timeLeft = updateInterval;
		label = GetComponent<UILabel>();
		label.text = string.Empty;
	}
	
	void  Update (){

	}
}
