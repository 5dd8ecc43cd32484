/*
 * Keeps the camera at its starting offset from the player while isFollowing is true. When it is
 * cleared, mode 0 backs the camera away 15 units. Mode 1 parents the camera to a CamCenter object
 * that is moved to the player each frame and spun around Y. isZooming makes sure each coroutine
 * starts once.
 */
using UnityEngine;
using System.Collections;

public class PlayerCamera : MonoBehaviour 
{
	[HideInInspector]
	public bool isFollowing = true;
	[HideInInspector]
	public int mode; //0 - zoom out, 1 - revolve around
	
	private Vector3 offset; //distance of camera from player
	private float orientationConstant = 1;
	private GameObject player;
	private FirstPersonController fpc;
	private bool isZooming;
	private bool isRotating = true;
	private GameObject camCenter;
	private float endPosY;
	private Vector3 ppos;
	private float xpos;
	private bool isShifting;
	

	void Awake () 
	{
		
	}

	void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		fpc = player.GetComponent<FirstPersonController>();
		offset = transform.position - player.transform.position;
		camCenter = new GameObject("CamCenter");
	}
	
	void LateUpdate () //called every frame after everything's been executed (most circumstances)
	{
		if(isFollowing)
		{
			transform.localPosition = player.transform.position + offset*orientationConstant;
		}
		else
		{
			if(mode == 0) //zoom out
			{
				if(!isZooming)
				{
					StartCoroutine(ZoomOutForResults());
					isZooming = true;
				}
			}

			if(mode == 1) //revolve around
			{
				if(!isZooming)
				{
					endPosY = player.transform.position.y;
					StartCoroutine(RotateForResults());
					ppos = player.transform.position;
					xpos = ppos.x;
					isZooming = true;
					camCenter.transform.position = new Vector3(xpos, ppos.y, ppos.z);
					transform.parent = camCenter.transform;
				}
				else if(isZooming)
				{
					ppos = player.transform.position;
					camCenter.transform.position = new Vector3(ppos.x, ppos.y, ppos.z);
				}
			}
		}
	}

	private IEnumerator ZoomOutForResults()
	{
		float dist = 0;
		// The step is set once from the first frame's deltaTime, so each unpaused frame moves the
		// same amount. With deltaTime 0.02 the step is 0.06, so it takes 250 frames.
		float amount = 3*Time.deltaTime;
		while(dist<15)
		{
			if(!fpc.IsPaused())
			{
				transform.Translate(new Vector3(0,0,-amount));
				dist += amount;
			}
			yield return new WaitForEndOfFrame();
		}
		yield return false;
	}

	/*rotate faster until 90 degrees, then slow down
	*/
	private IEnumerator RotateForResults()
	{
		isShifting = true;
		// WaitForSeconds counts scaled time, so multiplying by timeScale gives about half a real
		// second. Dividing deltaTime by timeScale below likewise turns the rates into real
		// seconds.
		yield return new WaitForSeconds(.5f*Time.timeScale); //so speed doesn't buildup during shiftOut
		isShifting = false;
		GameObject camContainer = new GameObject("camContainer");
		float rotAmt = 0;
		float rotTime = 0;
		float rotVal = 0;
		bool isWarming = true;
		int direction =  player.transform.position.x > 0 ? 1 : -1;

		while(rotTime<6 && rotAmt<180)
		{
			if(!fpc.IsPaused())
			{
				// The spin speed climbs at 90 degrees per second to 90, then falls at 35 per
				// second to a floor of 10. It ends after 6 real seconds or 180 degrees, and the
				// direction follows the sign of the player's x.
				if(rotVal < 90 && isWarming)
				{
					rotVal += 90*Time.deltaTime / Time.timeScale;
				}
				else if(rotVal > 90) 
				{
					rotVal = 90;
					isWarming = false;
				}
				else if(rotVal <= 90)
				{
					rotVal -=35*Time.deltaTime / Time.timeScale;
					if(rotVal < 10)
					{
						rotVal = 10;
					}
				}

				if(isRotating)
				{
					camCenter.transform.Rotate(new Vector3(0, direction*rotVal*Time.deltaTime / Time.timeScale, 0));
					rotAmt += rotVal*Time.deltaTime / Time.timeScale;
				}
				rotTime += Time.deltaTime / Time.timeScale;
			}
            yield return new WaitForEndOfFrame();
		}	

		
		yield return false;
	}
}
