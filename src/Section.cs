/*
 * Swap places fresh copies of the section and people prefabs 2000 units further along z at the
 * same x and y, then destroys this object; SectionEnd calls it when the player enters its trigger.
 */
using UnityEngine;

public class Section : MonoBehaviour {
	public GameObject sectionPrefab;
	public GameObject peoplePrefab;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Swap()
	{
		Vector3 pos = new Vector3(this.transform.position.x, 
		                          this.transform.position.y, 
		                          this.transform.position.z + 2000);

		Instantiate(sectionPrefab, pos, Quaternion.identity);
		Instantiate(peoplePrefab, pos, Quaternion.identity);
		Destroy(this.gameObject);
	}
}
