/*
 * Keeps a shadow on the ground under the player, with alpha and scale that shrink as the player
 * rises. With min .05, max .3, maxLiftHeight 10 and y 5, alpha is .175 and scale .6125. At or
 * above maxLiftHeight it stays at the minimum.
 */
using UnityEngine;

public class PlayerShadow : MonoBehaviour 
{
	private FirstPersonController fpc;
	private GameObject player;
	private GameObject quad;
	[HideInInspector]
	public bool isFollowing = true;
	public float minAlphaPercent = .05f;
	public float maxAlphaPercent = .3f;
	private float alpha;
	
	void Start () 
	{
		player = GameObject.FindGameObjectWithTag("Player");
		fpc = player.GetComponent<FirstPersonController>();
		quad = transform.Find("Shadow").gameObject;
	}
	
	void LateUpdate () 
	{
		transform.position = new Vector3(player.transform.position.x, 0, player.transform.position.z);
		float val = fpc.maxLiftHeight - player.transform.position.y; //approaches, gets to zero, becomes negative
		if(val < 0)
		{
			val = 0;
		}
		float a = minAlphaPercent + (maxAlphaPercent - minAlphaPercent)*val / fpc.maxLiftHeight;
		quad.renderer.material.color = new Color(1f, 1f, 1f, a);
		transform.localScale = new Vector3(a*3.5f, 1, a*3.5f);
	}
}
