using UnityEngine;

/// <summary>
/// Cycles the child Flamer on and off. An onTime of zero or less disables cycling, and an offTime
/// of zero or less defaults to onTime.
/// </summary>
public class PowerController : MonoBehaviour {

	public float onTime = -1;
	public float offTime = -1;
	public bool startOn = true;
	
	float onTimeRem = 0;
	float offTimeRem = 0;
	
	bool isOn = true;
	Flamer flamer;
	GameObject flamerParticles;
	
	bool isEnabled = true;
	
	FirstPersonController fpc;
	
	void Start () {
		
		isOn = startOn;
		fpc = GameObject.FindGameObjectWithTag("Player").GetComponent<FirstPersonController>();
		
		flamer = GetComponentInChildren<Flamer>();
		flamerParticles = flamer.transform.Find ("Particles").gameObject;
		
		if (onTime <= 0)
		{
			isEnabled = false;
		}
		else
		{
			if (offTime <= 0)
			{
				// Both periods are now positive, so the CatchUp loop terminates.
				offTime = onTime;
			}
		}

		if (isEnabled)
		{
			CatchUp();	
		}
	}
	
	void Update () {
		
		if (isEnabled)
		{
			if (isOn)
			{	
				// A timer runs below zero before its state flips. Each timer is reloaded when its
				// phase ends, ready for its next turn.
				if (onTimeRem < 0)
				{
					onTimeRem = onTime;
					isOn = false;
					flamer.SetEnabled(false);
				}
				else
				{
					onTimeRem -= Time.deltaTime;
				}
			}
			else
			{
				if (offTimeRem < 0)
				{
					offTimeRem = offTime;
					isOn = true;
					flamer.SetEnabled(true);
				}
				else
				{
					offTimeRem -= Time.deltaTime;
				}
			}
		}
	}
	
	/// <summary>
	/// Subtracts alternating on and off periods from fpc.elapsedTime, starting from startOn, until
	/// the remainder is zero or less. The run is in the period subtracted last: the overshoot
	/// becomes that state's remaining time, and the other state gets its full period.
	/// </summary>
	void CatchUp()
	{
		float elapsedTime = fpc.elapsedTime;
		bool currIsOn = isOn;
		
		while (elapsedTime > 0)
		{
			if (currIsOn)
			{
				elapsedTime -= onTime;
				currIsOn = false;
			}
			else
			{
				elapsedTime -= offTime;
				currIsOn = true;
			}
		}
		
		if (currIsOn)
		{
			offTimeRem = -elapsedTime;
			onTimeRem = onTime;
			isOn = !currIsOn;
		}
		else
		{
			onTimeRem = -elapsedTime;
			offTimeRem = offTime;
			isOn = !currIsOn;
		}
	}
}
