using UnityEngine;

public class SectionEnd : MonoBehaviour {
	Section section;

	// Use this for initialization
	void Start () {
		// Expects to sit directly under a GameObject that has a Section.
		section = transform.parent.GetComponent<Section>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider target)
	{
		if (target.tag == "Player")
		{
			// Only the player triggers recycling; other colliders pass through.
			section.Swap ();
		}
	}
}
