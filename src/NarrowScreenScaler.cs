/*
 * Every ten frames, starting on the first, scales the object to 0.8 when width over height is
 * under 1.4 and to 1 otherwise. For example, 4:3 gives 1.33 and shrinks, while 16:9 gives 1.78 and
 * does not.
 */
using UnityEngine;

public class NarrowScreenScaler : MonoBehaviour {

	
	private bool isNarrow;
	private int counter = 10;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if(counter == 10){
			float screenRatio = (float)Screen.width / (float)Screen.height;

			if(screenRatio < 1.4f && !isNarrow){
				transform.localScale = new Vector3(0.8f, 0.8f, 1);
				isNarrow = true;
			}
			else if(screenRatio >= 1.4f && isNarrow){
				transform.localScale = new Vector3(1f, 1f, 1);
				isNarrow = false;
			}

			counter = 0;
		}	

		counter++;	
	}
}
