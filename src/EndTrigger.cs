using UnityEngine;

public class EndTrigger : MonoBehaviour {

	FirstPersonController fpc;
	PlayerCamera cam;
	public GameObject hud;
	HUDController hudController;
	// Use this for initialization
	void Start () {
		fpc = GameObject.FindGameObjectWithTag("Player").GetComponent<FirstPersonController>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter (Collider collider)
	{
		if (collider.tag.Equals("Player"))
		{
			// Reaching the end finishes the run through SetDead, tagged "end".
			fpc.SetDead(true, 0, "end");
		}
	}
}
