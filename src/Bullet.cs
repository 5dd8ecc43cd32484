using UnityEngine;

/// <summary>
/// The craft as a bullet: in flames it bursts, leaving its pop effect where it was.
/// </summary>
public class Bullet : MonoBehaviour {

	public GameObject pop;					// the pop effect prefab, with its sound

	public void PopFromFire () {
		GameObject popped = (GameObject)Instantiate(pop, transform.position, transform.rotation);
		popped.audio.Play();
		renderer.enabled = false;
	}
}
