/*
 * In Awake, fills a level section by instantiating prefabs at its anchor transforms. Anchors
 * tagged "PersonAnchor" get person; children named BoosterAnchor, LifterAnchor or ObstacleAnchor
 * get booster, lifter or obstacle. Each spawned object takes the anchor's pose and becomes its
 * child.
 */
using UnityEngine;

public class LevelSection : MonoBehaviour {

	public GameObject person;
	public GameObject booster;
	public GameObject lifter;
	public GameObject obstacle;
	
	void Awake ()
	{
		// The array is taken before spawning, so newly created children are not visited by this
		// loop.
		Transform[] children = GetComponentsInChildren<Transform>();
		foreach (Transform t in children)
		{
			if (t.tag == "PersonAnchor")
			{
				((GameObject)Instantiate(person, t.position, t.rotation)).transform.parent = t;
			}
			else if (t.name == "BoosterAnchor")
			{
				((GameObject)Instantiate(booster, t.position, t.rotation)).transform.parent = t;
			}
			else if (t.name == "LifterAnchor")
			{
				((GameObject)Instantiate(lifter, t.position, t.rotation)).transform.parent = t;
			}
			else if (t.name == "ObstacleAnchor")
			{
				((GameObject)Instantiate(obstacle, t.position, t.rotation)).transform.parent = t;
			}
		}
	}
	
	void Start () 
	{
	}
	
	void Update ()
	{	
	}
}
