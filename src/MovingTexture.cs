/*
 * Scrolls the renderer's main texture offset at xRate and yRate units per second. When a toggle
 * time is nonzero, that axis reverses direction every toggle interval. Start first catches up to
 * the player controller's elapsedTime, so a late-spawned surface matches one that has been moving
 * since the start.
 */
using UnityEngine;

public class MovingTexture : MonoBehaviour 
{
	public float xRate;
	public float yRate = -2;
	public float xToggleTime;
	public float yToggleTime;
	
	private float xdir = 1;
	private float ydir = 1;
	private float xOffset;
	private float yOffset;
	private float xToggleTimeRem;
	private float yToggleTimeRem;
	private bool xToggle;
	private bool yToggle;
	private float xStart;
	private float yStart;
	private int iters;
	private FirstPersonController fpc;
	
	
	void Start () 
	{
		fpc = GameObject.FindGameObjectWithTag("Player").GetComponent<FirstPersonController>();
		xToggleTimeRem = xToggleTime;
		yToggleTimeRem = yToggleTime;

		if(xToggleTime != 0)
		{
			xToggle = true;
			CatchUpX();
		}
		else
		{
			xOffset = xRate * fpc.elapsedTime;
		}

		if(yToggleTime != 0)
		{
			yToggle = true;
			CatchUpY();
		}
		else
		{
			yOffset = yRate * fpc.elapsedTime;
		}
	}

	/// <summary>
	/// Replays elapsed time one toggle interval at a time. With xRate 1, xToggleTime 2 and elapsed
	/// 5, the legs give +2 and then -2, and the rest gives +1. The offset ends at 1, moving
	/// forward, with 1 second left before the next reversal.
	/// </summary>
	private void CatchUpX()
	{
		float time = fpc.elapsedTime;
		xOffset = 0;
		while(time > xToggleTime)
		{
			xOffset += xRate * xToggleTime * xdir;
			xdir *= -1;
			time -= xToggleTime;
		}
		xOffset += xRate * time * xdir;
		xToggleTimeRem = xToggleTime - time;
	}

	private void CatchUpY()
	{
		float time = fpc.elapsedTime;
		while(time > yToggleTime)
		{
			yOffset += yRate * yToggleTime * ydir;
			ydir *= -1;
			time -= yToggleTime;
		}
		yOffset += yRate * time * ydir;
		yToggleTimeRem = yToggleTime - time;
	}

	
	void FixedUpdate () 
	{
		iters++;
		// When the interval has run out, the direction flips and the countdown restarts before
		// this step's movement is applied.
		if(xToggle && xToggleTimeRem<=0)
		{
			xdir *= -1;
			xStart = xOffset;
			xToggleTimeRem = xToggleTime;
		}

		if(yToggle && yToggleTimeRem <= 0)
		{
			ydir *= -1;
			yStart = yOffset;
			yToggleTimeRem = yToggleTime;
		}

		if(xToggle)
			xToggleTimeRem -= Time.deltaTime;

		if(yToggle)
			yToggleTimeRem -= Time.deltaTime;
		

		//resume moving from toggle point with elapse time factored in
		xOffset += xRate * Time.deltaTime * xdir;
		yOffset += yRate * Time.deltaTime * ydir;

		
		renderer.material.SetTextureOffset("_MainTex", new Vector2(xOffset, yOffset));
	}
}
