/*
 * Tracks the player's flame level as flamePercent in [0, 1] and shows it as a tinted overlay quad,
 * a looping sound and camera shake. FlameUp raises the level through the LerpAlpha ramp, and each
 * Update drains it at drainRate. When alpha reaches 85% of baseColor's alpha and stays there for
 * overheatTime seconds, the player's Bullet pops and the player is killed once. Update uses the
 * effect objects that Start finds under EffectCamera and ShakeContainer every frame.
 */
using UnityEngine;
using System.Collections;

public class FlamerBuildup : MonoBehaviour {
	
	FirstPersonController fpc;
	
	public float maxAlpha = 0.5f;
	public float flameTime = 3f;
	public float flameUpPercent = 0.35f;
	/// <summary>
	/// Flame level from 0 to 1. alpha is this value multiplied by baseColor.a.
	/// </summary>
	float flamePercent = 0f;
	/// <summary>
	/// Per-second drain, so a full level drains in about 7.1 seconds.
	/// </summary>
	float drainRate = 0.14f;
	public float overheatTime = 1f;
	/// <summary>
	/// Seconds between new random shake offsets.
	/// </summary>
	float shakePickTime = 0.03f;
	float shakePickTimeRemaining = 0;
	GameObject cam;
	GameObject shakeContainer;
	Vector3 shakePos = new Vector3(0,0,0);
	
	GameObject flamerEffect;
	GameObject overlay;
	/// <summary>
	/// Its alpha is the overlay's full-level opacity. The overheat check measures alpha against it.
	/// </summary>
	public Color baseColor = new Color(130f / 255f, 20f / 255f, 0, 127f / 255f);
	Vector3 baseCamPosition;
	float baseVolume; 
	float basePitch;
	
	float alpha = 0;
	bool flameOn = false;
	bool isOverheating = false;
	float overheatTimeRemaining = 0;
	Bullet bullet;
	bool didOverheat = false;
	GameObject flamerStopEffect;
	
	// Use this for initialization
	void Start () {
		fpc = GameObject.FindGameObjectWithTag("Player").GetComponent<FirstPersonController>();
		bullet = fpc.GetComponent<Bullet>();
		shakeContainer = GameObject.Find ("ShakeContainer").gameObject;
		
		GameObject effects = GameObject.Find("EffectCamera");
		if (effects != null)
		{
			if (effects.transform.Find ("FlamerScreenEffect") != null)
			{
				flamerEffect = effects.transform.Find ("FlamerScreenEffect").gameObject;
				flamerStopEffect = flamerEffect.transform.Find ("FlamerStopParticles").gameObject;
				flamerStopEffect.SetActive(false);
				overlay = flamerEffect.transform.Find ("Quad").gameObject;
				flamerEffect.SetActive(false);
				flamerEffect.audio.Stop();
				baseVolume = flamerEffect.audio.volume;
				basePitch = flamerEffect.audio.pitch;
			}
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// The effect object is shown only while alpha is positive. Its sound is stopped otherwise.
		if (alpha > 0)
		{
			flamerEffect.SetActive(true);
		}
		else
		{
			flamerEffect.SetActive(false);
			flamerEffect.audio.Stop();
		}
				
		UpdateColor();
		// Example: overheating starts once flamePercent reaches 0.85. From zero, back-to-back
		// FlameUp calls at 0.35 give 0.35, 0.70, then 1 (clamped), so the third crosses the
		// threshold.
		if (alpha / baseColor.a >= 0.85f)
		{
			if (!isOverheating)
			{	
	   			Overheat();
			}
		}
		else
		{
			// Dropping below the threshold cancels the overheat. The next crossing restarts the
			// full overheatTime countdown.
			if (isOverheating)
			{
				flamerStopEffect.SetActive(false);
			}
			isOverheating = false;
		}
		
		if (isOverheating)
		{
			if (overheatTimeRemaining > 0)
			{
				overheatTimeRemaining -= Time.deltaTime;
			}
			else
			{
				// didOverheat is never cleared here, so the pop and the death happen only once.
				if (!didOverheat)
				{
					Debug.Log ("did overheat at alpha: " + alpha);
					bullet.PopFromFire();
					fpc.SetDead(true, 0, string.Empty);
					didOverheat = true;
				}
			}
		}
		
		ScreenShake();
		FlameDown();
	}
	
	void UpdateColor()
	{
		overlay.renderer.material.SetColor("_Color", new Color(baseColor.r, baseColor.g, baseColor.b, alpha));
		// Volume rises in proportion to the flame level. Pitch follows Time.timeScale, so slowed
		// time lowers it.
		flamerEffect.audio.volume = (alpha / baseColor.a) * baseVolume;
		flamerEffect.audio.pitch = 1f * basePitch * Time.timeScale;
	}
	
	/// <summary>
	/// Shows the effect and starts its sound immediately, then raises the level over a 0.2-second
	/// ramp.
	/// </summary>
	public void FlameUp(float time)
	{
		flamerEffect.SetActive(true);
		flamerEffect.audio.Play();
		
		StartCoroutine(LerpAlpha(0.2f));
	}
	
	void FlameDown()
	{
		// Drains only while alpha is positive. Once it reaches zero, both values are snapped to
		// exactly zero.
		if (alpha > 0 && !flameOn)
		{
			flamePercent -= Time.deltaTime * drainRate;
			alpha = flamePercent * baseColor.a;
		}
		else
		{
			flamePercent = 0;
			alpha = 0;
		}
	}
	
	void Overheat()
	{
		Debug.Log ("Start overheat");
		isOverheating = true;
		overheatTimeRemaining = overheatTime;
		flamerStopEffect.SetActive(true);
	}
	
	/// <summary>
	/// The target level is fixed and clamped to 1 at the start. Example: at 0.5 with flameUpPercent
	/// 0.35, alpha ramps from about 0.249 to 0.423 over time_span seconds. Mathf.Lerp clamps t, so
	/// overshooting 1 is harmless.
	/// </summary>
	IEnumerator LerpAlpha(float time_span)
	{
		float t = 0;
		float startFlamePercent = flamePercent;
		flamePercent = Mathf.Clamp(flamePercent + flameUpPercent, 0, 1);
		float endFlamePercent = flamePercent;

		while (t < 1f)
		{
			t += Time.deltaTime / time_span;
			alpha = Mathf.Lerp(startFlamePercent * baseColor.a, endFlamePercent * baseColor.a, t);
			yield return null;
		}
	}
	
	void ScreenShake()
	{
		if (flamePercent > 0)
		{
			if (shakePickTimeRemaining <= 0)
			{
				shakePickTimeRemaining = shakePickTime;
				if (isOverheating)
				{
					// The shake radius scales with the level. At flamePercent 0.6 it is 0.3 while
					// overheating and 0.09 otherwise.
					shakePos = Random.insideUnitSphere * 0.5f * flamePercent;
				}
				else
				{
					shakePos = Random.insideUnitSphere * 0.15f * flamePercent;
				}
			}
			else
			{
				shakePickTimeRemaining -= Time.deltaTime;
			}
				
			
			// The blend factor rises from 0 to 1 as the pick timer runs down, so the container
			// eases toward each new offset over shakePickTime.
			shakeContainer.transform.localPosition = Vector3.Lerp(shakeContainer.transform.localPosition, shakePos, (shakePickTime - shakePickTimeRemaining) / shakePickTime);
		}
		else
		{
			shakeContainer.transform.localPosition = Vector3.zero;

		}
		
	}
}
