/*
 * Scales the volume of each Obstacle-tagged AudioSource by the player's forward speed while the
 * game runs. It also pauses, and later replays, the sources that are playing when the player
 * controller reports a pause or the application loses focus. The pause path and the focus path
 * each keep their own list of paused sources. isStopped records whether the pause path is active,
 * and OnApplicationFocus reads it to choose a path. Sources on GlobalScripts-tagged objects are
 * never paused, so they keep playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioController : MonoBehaviour {
	FirstPersonController fpc;
	Rigidbody playerRigidBody;
	GameObject[] obstacles;
	AudioSource[] audioSources;
	float maxSpeed;
	AudioSource[] sources;
	bool isFirstUpdate = true;
	bool alreadyStarted = true;
	bool isStopped;
	List<AudioSource> playingSources = new List<AudioSource>();
	List<AudioSource> focusPlayingSources = new List<AudioSource>();

	AudioSource cameraAudio;
	AudioSource globalMusic;
	AudioSource flipperAudio;

	void Awake()
	{
	}

	void Start () {
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		fpc = player.GetComponent<FirstPersonController>();

		GameObject global = GameObject.FindGameObjectWithTag("GlobalScripts");
		globalMusic = global.audio;

		GameObject flip = GameObject.Find("FlipperScreenParticles");
		if(flip != null)
		{
			flipperAudio = flip.audio;
		}

		cameraAudio = GameObject.FindGameObjectWithTag("MainCamera").audio;

		playerRigidBody = player.rigidbody;
	}

	void Update () {
		//Get the maxSpeed, must be done here because the value
		//is not initialized in Start.
		if(isFirstUpdate)
		{
			maxSpeed = fpc.GetMaxSpeed();
			isFirstUpdate = false;
		}

		// The isStopped guard runs StopAllAudio once per pause. A second call would clear
		// playingSources and rebuild it from sources that are no longer playing, so nothing would
		// be replayed on unpause.
		if(fpc.IsPaused() && !isStopped)
		{
			StopAllAudio();
		}else if(!fpc.IsPaused()){
			if(isStopped)
			{
				StartAllAudio();
			}

			obstacles = GameObject.FindGameObjectsWithTag("Obstacle");
			foreach(GameObject obj in obstacles)
			{
				AudioSource aud = obj.GetComponent<AudioSource>();
				if(aud)
				{
					//Normalize to fit 0 to 1
					float currentSpeed = playerRigidBody.velocity.z;
					// With maxSpeed 20, a forward velocity of 10 gives volume 0.5, and standing
					// still or moving backwards gives 0.
					aud.volume = (currentSpeed <= 0) ? 0 : 
							(currentSpeed / maxSpeed);
				}
				
			}
		}
	}


	public void StopAllAudio()
	{
		isStopped = true;

		// Only sources playing at this moment are recorded, so sources that were already paused or
		// stopped are not restarted later.
		sources = FindObjectsOfType<AudioSource>();
		playingSources.Clear();
		foreach(AudioSource audio in sources)
		{
			if(audio.isPlaying)
			{
				playingSources.Add(audio);
			}
		}
		foreach(AudioSource audio in playingSources)
		{
			if(audio.tag != "GlobalScripts")
			{
				audio.Pause();
			}
		}

		alreadyStarted = false;
	}

	public void StartAllAudio()
	{
		isStopped = false;

		foreach(AudioSource audio in playingSources)
		{
			// The null check skips recorded sources whose objects were destroyed during the pause.
			if(audio != null && audio.tag != "GlobalScripts")
			{
				audio.Play();
			}
		}

		alreadyStarted = true;
	}



	/// <summary>
	/// Mirrors StopAllAudio but fills focusPlayingSources and leaves isStopped alone, so a focus
	/// loss does not overwrite the pause list.
	/// </summary>
	void StopFromFocus()
	{
		sources = FindObjectsOfType<AudioSource>();
		focusPlayingSources.Clear();
		foreach(AudioSource audio in sources)
		{
			if(audio.isPlaying)
			{
				focusPlayingSources.Add(audio);
			}
		}
		foreach(AudioSource audio in focusPlayingSources)
		{
			if(audio.tag != "GlobalScripts")
			{
				audio.Pause();
			}
		}
		
		alreadyStarted = false;
	}
	
	void StartFromFocus()
	{
		foreach(AudioSource audio in focusPlayingSources)
		{
			if(audio != null && audio.tag != "GlobalScripts")
			{
				audio.Play();
			}
		}
		
		alreadyStarted = true;
	}
	

	void OnApplicationFocus(bool isFocusing)
	{
		if(isFocusing)
		{
			// fpc is assigned in Start, so these checks cover a focus event that arrives before
			// Start has run. Losing focus while already stopped does nothing, because the pause
			// path has already paused the playing sources.
			if(fpc != null && fpc.IsPaused())
			{
				if(isStopped)
				{
					StopFromFocus();
				}
			}else if (fpc != null){
				StartFromFocus();
			}
		} else {
			if(!isStopped)
			{
				StopFromFocus();
			}
		}
	}
}
