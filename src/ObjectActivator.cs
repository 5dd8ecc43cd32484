/*
 * Declares a private player field; Start and Update have empty bodies.
 */
using UnityEngine;

public class ObjectActivator : MonoBehaviour 
{
	private GameObject player;

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
