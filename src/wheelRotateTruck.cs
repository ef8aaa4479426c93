using UnityEngine;

public class wheelRotateTruck : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	
		
		// A value of 1 turns the wheel forward and -1 backward. Any other value leaves it still.
		if (Constants.truckWheel.Equals (1)) {
						transform.Rotate (Vector3.right, 5.0f);
				}

		if (Constants.truckWheel.Equals (-1)) {
						transform.Rotate (Vector3.left, 5.0f);
				}




	}
}
