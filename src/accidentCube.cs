using UnityEngine;

public class accidentCube : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider c) 
	{
		// Tag comparison is exact. The flag is only set here, never cleared.
		if (c.tag.Equals ("Street") || c.tag.Equals ("Road") || c.tag.Equals ("Grass")) 
		{
			Constants.civilianHit = true;
		}
		
	}
}
