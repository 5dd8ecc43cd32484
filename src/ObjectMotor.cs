/*
 * Moves or rotates the child "MovingContainer" between lowerLimit and upperLimit, with a parameter
 * t from 0 to 1. Type "x" lerps localPosition in MovePos and "rot" lerps Euler angles in
 * ChangeRot; other types start nothing. With startOnStart set, Start runs StartMotor, which
 * applies the optional random start and speed, catches up to elapsedTime and then starts the
 * coroutine. Otherwise the container is only placed at startPercent until StartMotor is called.
 * endAction decides what happens at each end.
 */
using UnityEngine;
using System.Collections;

/*
Type can be changed inbetween runs of the game
*/
public class ObjectMotor : MonoBehaviour 
{
	public string type = "x";  //ex: x, xy, rot
	public Vector3 lowerLimit = new Vector3(-4, 0, 0);
	public Vector3 upperLimit = new Vector3(4, 0, 0);
	public float startPercent = .5f;
	public bool startRandom;
	public bool speedRandom; //starting position and speed, respectively, wil be randomized
	public int startDir = 1; //essentially time direction, starting backwards toggles speed to negative
	public float speed = 2; //speed is distance traveled per second
	public string endAction = "none";
	public bool startOnStart = true;
	private FirstPersonController fpc;
	private GameObject container;



	
	void Start () 
	{
		//call startMotor when level begins
		fpc = GameObject.FindGameObjectWithTag("Player").GetComponent<FirstPersonController>();
		container = transform.Find("MovingContainer").gameObject;
		if(startOnStart)
		{
			StartMotor();
		}
		else
		{
			SetStartPos();
		}
		//startMotor function can be called in other scripts also
	}

	/*
	Starts the motion, so that waves can be started individually
	*/
	public void StartMotor()
	{
		if(type == "x")
		{
			MoveX();
		}
		else if(type == "rot")
		{
			Rot();
		}
	}

	private void MoveX()
	{
		if(startRandom)
		{
			startPercent = Random.Range(0f, 1f);
		}

		if(speedRandom)
		{
			// The new speed lies between half the set speed and the full set speed, and the
			// direction becomes 1 or -1 with even odds.
			speed = Random.Range(speed/2, speed);
			startDir = (Random.Range(0, 2) == 1) ? 1 : -1;
		}

		if(startOnStart)
		{
			CatchUp();
		}

		// Starting backwards with AboutFace turns the container 180 degrees first, the same turn
		// it makes at each end.
		if(endAction == "AboutFace" && startDir == -1)
		{
			AboutFace();
		}

		StartCoroutine(MovePos());
	}

	IEnumerator MovePos()
	{
		float t = startPercent;
		int dir = startDir;
		float dist = Vector3.Distance(lowerLimit, upperLimit);
		while(t <= 1)
		{
			if(!fpc.IsPaused())
			{
				// speed / dist turns units per second into a fraction of the range. With limits -4
				// and 4 (distance 8) and speed 2, t moves 0.25 per second, so one sweep takes 4
				// seconds.
				t += dir * Time.deltaTime * speed / dist;
				container.transform.localPosition = Vector3.Lerp(lowerLimit, upperLimit, t);
				
				// At an end, "AboutFace" reverses and turns around, and "Repeat" flips twice so
				// the direction stays while t jumps to the opposite end. "Stop" ends the
				// coroutine, and any other value simply reverses.
				if(dir == 1 && t >= 1)
				{
					t = 1;
					dir *= -1;
					if(endAction == "AboutFace")
					{
						AboutFace();
					}
					else if(endAction == "Repeat")
					{
						dir *= -1;
						t = 0;
					}
					else if(endAction == "Stop")
					{
						break;
					}
				}
				else if((dir == -1 & t <= 0))
				{
					t = 0;
					dir *= -1;
					if(endAction == "AboutFace")
					{
						AboutFace();
					}
					else if(endAction == "Repeat")
					{
						dir *= -1;
						t = 1;
					}
					else if(endAction == "Stop")
					{
						break;
					}
				}
			}
			yield return null;
		}
		yield return null;
	}

	private void Rot()
	{
		
		if(startRandom)
		{
			startPercent = Random.Range(0f, 1f);
		}

		if(speedRandom)
		{
			Debug.Log(Random.Range(speed/2, speed) + "");
			speed = Random.Range(speed/2, speed);
			startDir = (Random.Range(0, 2) == 1) ? 1 : -1;
		}

		if(startOnStart)
		{
			CatchUp();
		}
		
		StartCoroutine(ChangeRot());
	}

	IEnumerator ChangeRot()
	{
		float t = startPercent;
		int dir = startDir;
		float dist = Vector3.Distance(lowerLimit, upperLimit);
		float xrot = 0;
		float yrot = 0;
		float zrot = 0;

		while(t <= 1)
		{
			if(!fpc.IsPaused())
			{
				t += dir * Time.deltaTime * speed / dist;

				xrot = Mathf.Lerp(lowerLimit.x, upperLimit.x, t);
				yrot = Mathf.Lerp(lowerLimit.y, upperLimit.y, t);
				zrot = Mathf.Lerp(lowerLimit.z, upperLimit.z, t);
				container.transform.localRotation = Quaternion.Euler(xrot, yrot, zrot);
				
				if(dir == 1 && t >= 1)
				{
					t = 1;
					dir *= -1;
					if(endAction == "AboutFace")
						{
							AboutFace();
						}
					else if(endAction == "Repeat")
					{
						dir *= -1;
						t = 0;
					}
				}
				else if((dir == -1 & t <= 0))
				{
					t = 0;
					dir *= -1;
					if(endAction == "AboutFace")
						{
							AboutFace();
						}
					else if(endAction == "Repeat")
					{
						dir *= -1;
						t = 1;
					}
				}
			}
                
			yield return null;
		}
	}

	private void AboutFace()
	{
		// Adds 180 degrees to the container's Y Euler angle and keeps X and Z.
		container.transform.localRotation = Quaternion.Euler(new Vector3(container.transform.localRotation.eulerAngles.x,
			container.transform.localRotation.eulerAngles.y + 180, container.transform.localRotation.eulerAngles.z));
	}

	private void Repeat()
	{

	}


	/*
	realign container to account for the time already elapsed
	*/
	private void CatchUp()
	{
		// Walks elapsed distance leg by leg to find the current startPercent and startDir. With
		// range 8, startPercent 0.5, speed 2, elapsed 5 and startDir 1, there are 10 units to
		// cover and the first leg to the upper end is 4. After that 6 remain, d flips to -1 and
		// the next leg is 8, which overshoots by 2. The result is startPercent 0.25 moving down.
		// When elapsed time is 0 the loop is skipped.
		float range = Vector3.Distance(upperLimit, lowerLimit);
		float dist = speed * fpc.elapsedTime;
		float dsp = startPercent * range;

		float adjustedDist = dist%(2*range); //remaining distance after finishing a full loop

		int d = startDir;
		float amt;

		float dv = fpc.elapsedTime * speed;
		dsp = (d == 1) ? range - dsp : dsp;

		while(dv > 0)
		{
			dv -= dsp;
			if(dv <= 0)
			{
				startDir = d;
				if(d==1)
				{
					amt = range + 1*dv;
				}
				else
				{
					amt = -1*dv;
				}
				startPercent = amt/range;
				break;
			}
			else
			{
				if(endAction != "Repeat")
				{
					d *= -1;
				}
			}
			dsp = range;
		}
	}

	private void SetStartPos()
	{
		if(type.Equals("rot"))
		{
			float xrot = Mathf.Lerp(lowerLimit.x, upperLimit.x, startPercent);
			float yrot = Mathf.Lerp(lowerLimit.y, upperLimit.y, startPercent);
			float zrot = Mathf.Lerp(lowerLimit.z, upperLimit.z, startPercent);
			container.transform.localRotation = Quaternion.Euler(xrot, yrot, zrot);
		}
		else if(type.Equals("x"))
		{
			container.transform.localPosition = Vector3.Lerp(lowerLimit, upperLimit, startPercent);
		}
	}

}
