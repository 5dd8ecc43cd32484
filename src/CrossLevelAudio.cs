/*
 * Chooses and plays background music from marker objects named ZZPlayGlobal_ followed by organ2,
 * theme or exec. Start and Update look for a marker, checking those three names in order and
 * keeping the first one found. Outside briefing scenes, Update then sets the matching clip and
 * marks playback as started. PlayClip instead stops the music and arms a delay that Update counts
 * down before starting. Whenever audio is idle, a marker exists and isStarted is true, Update
 * plays the clip with an eight second fade-in; with no marker it stops.
 */
using UnityEngine;
using System.Collections;

public class CrossLevelAudio : MonoBehaviour {
	
	private GameObject editorObject;
	private GameObject playGlobal;
	[HideInInspector]
	public bool isStarted = false;
	private bool isStarting;
	private float preStartDelay;

	public AudioClip theme;
	public AudioClip organ2;
	public AudioClip exec;
	private float maxVolume;

	// Use this for initialization
	void Start () {
		playGlobal = GameObject.Find("ZZPlayGlobal_organ2");
		if (playGlobal == null) {
			playGlobal = GameObject.Find("ZZPlayGlobal_theme");
		}
		if (playGlobal == null) {
			playGlobal = GameObject.Find("ZZPlayGlobal_exec");
		}
		// The volume at start becomes the fade-in target.
		maxVolume = audio.volume;

		//set defaults based on found global thing
		if (playGlobal != null) {
			// Substring(13) drops the 13 characters of the ZZPlayGlobal_ prefix, leaving the clip
			// key.
			if (playGlobal.name.Substring(13).Equals("organ2")) {
				audio.clip = organ2;
			} else if (playGlobal.name.Substring(13).Equals("theme")) {
				audio.clip = theme;
			} else if (playGlobal.name.Substring(13).Equals("exec")) {
				audio.clip = exec;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		//reset
		if (playGlobal == null && Application.loadedLevelName.Contains("_briefing")) {
			isStarted = false;
		}

		//control changing music
		if (playGlobal == null) {
			playGlobal = GameObject.Find("ZZPlayGlobal_organ2");
		}
		if (playGlobal == null) {
			playGlobal = GameObject.Find("ZZPlayGlobal_theme");
		}
		if (playGlobal == null) {
			playGlobal = GameObject.Find("ZZPlayGlobal_exec");
		}
		if (playGlobal != null && !Application.loadedLevelName.Contains("_briefing")) {
			if (playGlobal.name.Substring(13).Equals("organ2")) {
				audio.clip = organ2;
				isStarted = true;
			} else if (playGlobal.name.Substring(13).Equals("theme")) {
				audio.clip = theme;
				isStarted = true;
			} else if (playGlobal.name.Substring(13).Equals("exec")) {
				audio.clip = exec;
				isStarted = true;
			}
		}

		if (editorObject == null) {
			editorObject = GameObject.FindGameObjectWithTag("EditorScript");
		}

		//delays
		if (preStartDelay > 0 && isStarting) {
			preStartDelay -= Time.fixedDeltaTime;
		} else if (isStarting) {
			isStarted = true;
			isStarting = false;
		}

		//control playback
		if (!audio.isPlaying && playGlobal != null) {
			if (isStarted) {
				audio.Play();
				StartCoroutine(FadeMusicIn(8f));
			}
		} else if (playGlobal == null && audio.isPlaying) {
			audio.Stop();
		}
	}

	IEnumerator FadeMusicIn(float time) {
		// Uses real time rather than scaled time, so the fade runs at normal speed whatever
		// Time.timeScale is. At 2 of 8 seconds the volume is a quarter of maxVolume.
		float t = 0f;
		float start = Time.realtimeSinceStartup;
		while (t < time) {
			audio.volume = t / time * maxVolume;
			t = Time.realtimeSinceStartup - start;
			yield return null;
		}
		audio.volume = maxVolume;
	}

	public void PlayClip(string clip_name, float delay) {
		audio.Stop();
		if (clip_name.Equals("organ2")) {
			if (audio.clip != organ2) {
				audio.clip = organ2;
			}
			preStartDelay = delay;
			isStarting = true;
		} else if (clip_name.Equals("RideTheBulletTheme1")) {
			if (audio.clip != theme) {
				audio.clip = theme;
			}
			preStartDelay = delay;
			isStarting = true;
		} else if (clip_name.Equals("RideTheBulletExecutioner")) {
			if (audio.clip != exec) {
				audio.clip = exec;
			}
			preStartDelay = delay;
			isStarting = true;
		}
	}
}
