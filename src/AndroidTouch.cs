/*
 * Reads Unity touch input each frame and turns it into three things: per-finger press states, a
 * single-touch tap state, and decaying drag and pinch-zoom values that other components read
 * through the getters. Update runs HandlePress and HandleZoom every frame. HandleTap and
 * HandleDrag run only while no pinch is active, so a two-finger pinch freezes tap and drag
 * updates. MoveToZero then eases drag and zoom back toward zero at their gravity rates.
 * UpdateOldPresses ages the fingers dictionary so each "down" and "up" state lasts for one update
 * cycle.
 */
using UnityEngine;
using System.Collections.Generic;

public class AndroidTouch : MonoBehaviour {

	/// <summary>
	/// Each component lies in [-1, 1] after HandleDrag and is pulled back to zero by dragGravity
	/// per second.
	/// </summary>
	private Vector2 drag = new Vector2(0,0);
	public float dragGravity = 2;
	public float dragSensitivity = 3;
	
	/// <summary>
	/// Comes from the change in pinch distance scaled by frame time, then decays toward zero by
	/// zoomGravity per second.
	/// </summary>
	private float zoom;
	public float zoomGravity = 1;
	public float zoomSensitivity = 3;
	
	/// <summary>
	/// Finger distance at the previous pinch frame. The next Moved frame measures its change
	/// against this.
	/// </summary>
	private float pinchPrevDistance = 0;
	/// <summary>
	/// True from a two-finger Began until either of the two touches ends.
	/// </summary>
	private bool isPinch = false;
	
	/// <summary>
	/// Pixels the single touch may move from its start on either axis before it stops counting as a
	/// tap.
	/// </summary>
	public float maxDragForTap = 10;
	/// <summary>
	/// isTapped, isDown and isUp are one-frame flags cleared at the start of each HandleTap run.
	/// isHeld stays set from Began until Ended.
	/// </summary>
	private bool isTapped = false;
	private bool isDown = false;
	private bool isUp = false;
	private bool isHeld = false;
	private Vector2 position;
	
	private bool isTapping = false;
	private int tapId;
	private Vector2 tapStart;
	private Vector2 tapPosition;
	
	/// <summary>
	/// fresh marks an entry written this frame, so that UpdateOldPresses leaves its state unchanged
	/// for one call.
	/// </summary>
	public struct Finger
	{
		public string state;
		public Vector3 position;
		public bool fresh;

		public Finger(string st, Vector3 pos, bool is_fresh)
		{
			this.state = st;
			this.position = pos;
			this.fresh = is_fresh;
		}
	};

	public Dictionary<int, Finger> fingers;
	/// <summary>
	/// fingerId of the most recent Began touch, or of the only touch when exactly one is down.
	/// </summary>
	public int lastFinger;
	
	void Start () 
	{
		fingers = new Dictionary<int, Finger>();
	}
	
	void Update () 
	{
		HandlePress ();
		HandleZoom ();
		if(!isPinch)
		{
			HandleTap ();
			HandleDrag();
		}
		MoveToZero (); // move movement to center
	}
	void HandlePress()
	{
		Touch[] d = Input.touches;
		if (d.Length > 0)
		{
			for (var i = 0; i < d.Length; i++)
			{
				var t = d [i];			
				if (t.phase == TouchPhase.Began)
				{
					// A Began touch always overwrites the entry with a fresh "down", even if that
					// id is still listed.
					fingers[t.fingerId] = new Finger("down", t.position, true);
					lastFinger = t.fingerId;
				}
				else if (t.phase == TouchPhase.Ended)
				{
					// Only fingers already tracked are marked "up". An Ended touch with an unknown
					// id is ignored.
					if(fingers.ContainsKey(t.fingerId))
					{
						fingers[t.fingerId] = new Finger("up", t.position, true);
					}
				}
				else if (t.phase == TouchPhase.Moved)
				{
				
				}
			}
		}
		if (d.Length == 1)
		{
			lastFinger = d[0].fingerId;
		}
		// Aging runs after this frame's phases are written, so fresh entries keep their new state
		// until the next frame.
		UpdateOldPresses ();
	}

	/// <summary>
	/// Example: a finger that begins reads "down" for one frame, then "held". After it ends it
	/// reads "up" for one frame and is then dropped, because non-fresh "up" entries are not copied.
	/// </summary>
	void UpdateOldPresses ()
	{
		// Building a new dictionary avoids changing the one being enumerated, which would throw.
		Dictionary<int, Finger> newPresses = new Dictionary<int, Finger>();
		
		foreach (KeyValuePair<int, Finger> entry in fingers)
		{
			if (!entry.Value.fresh)
			{
				if (entry.Value.state != "up")
				{
					newPresses.Add(entry.Key, fingers[entry.Key]);			
				}
				if (entry.Value.state.Equals("down"))
				{
					var finger = entry.Value;
					finger.state = "held";
					newPresses[entry.Key] = finger;
				}
			}
			else
			{
				var finger = entry.Value;
				finger.fresh = false;
				newPresses[entry.Key] = finger;
			}
		}
		fingers = newPresses;
	}

	public bool HasFinger(int key)
	{
		return fingers.ContainsKey(key);
	}

	public bool HasPress ()
	{
		return fingers.Count > 0;
	}
	
	void HandleZoom () // handles pinching and zooming
	{
		// Acts only when exactly two touches are present. A Began on either touch restarts the
		// pinch baseline.
		if (Input.touches.Length == 2)
		{	
			if (Input.touches[0].phase == TouchPhase.Began || Input.touches [1].phase == TouchPhase.Began)
			{
				Vector2 t1 = Input.touches[0].position;
				Vector2 t2 = Input.touches[1].position;
				
				pinchPrevDistance = Vector2.Distance (t1, t2);
				isPinch = true;
				
			}
			else if ((Input.touches[0].phase == TouchPhase.Moved && isPinch) || (Input.touches [1].phase == TouchPhase.Moved && isPinch))
			{
				Vector2 t1 = Input.touches[0].position;
				Vector2 t2 = Input.touches[1].position;
				
				float currentPinchDistance = Vector2.Distance( t1, t2 );
				float delta = currentPinchDistance - pinchPrevDistance;
				// Example: fingers spread 30 pixels, so delta is 30 and -60 lies inside the clamp.
				// With a deltaTime of 0.02, zoom becomes -1.2. Spreading the fingers gives
				// negative zoom and pinching them together gives positive zoom.
				zoom = Mathf.Clamp(-delta * 2f, -100f, 100) * Time.deltaTime;
				pinchPrevDistance = currentPinchDistance;
			}

			// Checked after the move branch, so a pinch ends even in a frame where the other
			// finger moved.
			if (Input.touches[0].phase == TouchPhase.Ended || Input.touches [1].phase == TouchPhase.Ended)
			{
			    isPinch = false;
			}
		}
		
	}
	
	/// <summary>
	/// A tap is a single touch that began, stayed within maxDragForTap on both axes, and ended with
	/// the same finger id. Any frame with other than one touch cancels the pending tap.
	/// </summary>
	void HandleTap()
	{
		isTapped = false;
		isDown = false;
		isUp = false;
		if (Input.touches.Length == 1)
		{
			Touch t = Input.touches[0];
			position = t.position;
			
			if (t.phase == TouchPhase.Began)
			{
				isTapping = true;
				tapId = t.fingerId;
				tapStart = t.position;
				tapPosition = t.position;
				isDown = true;
				isHeld = true;
			}
			else if (t.phase == TouchPhase.Moved)
			{
				// Example: with maxDragForTap at 10 and a start of (100,100), moving to (108,112)
				// gives a y offset of 12, which cancels the tap.
				if (Mathf.Abs(t.position.x - tapStart.x) > maxDragForTap || Mathf.Abs(t.position.y - tapStart.y) > maxDragForTap)
				{
					isTapping = false;
				}
			}
			else if (t.phase == TouchPhase.Ended)
			{
				if (isTapping && t.fingerId == tapId)
				{
					isTapped = true;
				}
				// Recorded on every end, whether or not the touch counted as a tap.
				tapPosition = t.position;
				isUp = true;
				isHeld = false;
			}
		}
		else 
		{
			isTapping = false;
		}
	}
	
	void HandleDrag()
	{
		// Only Moved frames set drag. The delta is negated and scaled by 0.1, so a 5-pixel move
		// right gives drag.x -0.5, and moves of 10 pixels or more saturate at ±1.
		if (Input.touches.Length == 1)
		{
			Touch d = Input.touches[0];
			if (d.phase == TouchPhase.Moved)
			{
				drag.x = Mathf.Clamp(-d.deltaPosition.x * 0.1f, -1,1); 
				drag.y = Mathf.Clamp(-d.deltaPosition.y * 0.1f, -1, 1);
			}
		}
	}
	
	/// <summary>
	/// Example: drag.x 0.5 with dragGravity 2 and deltaTime 0.02 becomes 0.46. A value that would
	/// cross zero is set to zero instead.
	/// </summary>
	void MoveToZero() // sets x/y to zero
	{
		if (drag.x > 0)
		{
			drag.x -= dragGravity * Time.deltaTime;
			if (drag.x < 0)
				drag.x = 0;
		}
		else if (drag.x < 0)
		{
			drag.x += dragGravity * Time.deltaTime;
			if (drag.x > 0)
				drag.x = 0;
		}
		if (drag.y > 0)
		{
			drag.y -= dragGravity * Time.deltaTime;
			if (drag.y < 0)
				drag.y = 0;
		}
		else if (drag.y < 0)
		{
			drag.y += dragGravity * Time.deltaTime;
			if (drag.y > 0)
				drag.y = 0;
		}
		
		if (zoom > 0)
		{
			zoom -= zoomGravity * Time.deltaTime;
			if (zoom < 0)
				zoom = 0;
		}
		else if (zoom < 0)
		{
			zoom += zoomGravity * Time.deltaTime;
			if (zoom > 0)
				zoom = 0;
		}	
	}
	
	public Vector2 GetDrag()
	{
		return drag;
	}
	
	public float GetZoom()
	{
		return zoom;
	}
	
	public bool IsZooming()
	{
		return isPinch;
	}
	
	/// <summary>
	/// These flags hold until the next HandleTap run clears them, so they also stay unchanged
	/// during a pinch.
	/// </summary>
	public bool IsTapped()
	{
		return isTapped;
	}
	public bool IsUp()
	{
		return isUp;
	}
	public bool IsDown()
	{
		return isDown;
	}
	public bool IsHeld()
	{
		return isHeld;
	}
	public Vector2 GetTapPosition()
	{
		return tapPosition;
	}
	public Vector2 GetPosition()
	{
		return position;
	}
}
