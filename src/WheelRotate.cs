using UnityEngine;

public class WheelRotate : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// This turns 5 degrees every frame, so the spin rate follows the frame rate.
		transform.Rotate(Vector3.right,5.0f);
	}
}
