/*
 * Reacts to trigger contacts by tag. A "circle" sets Constants.circleHit, hides that object and
 * adds one to Constants.circleCounter three seconds later. A "Civilians" contact sets
 * Constants.civilianHit, which GameController reads to fail the level.
 */
using UnityEngine;
using System.Collections;

public class CarCollision : MonoBehaviour {
	GameObject c;
	// Use this for initialization
	void Start () {
		Constants.circleCounter = 0;
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider c) {      
		Debug.Log("Collided with" + c.name);     
		if(c.tag.Equals ("circle")){
			Constants.circleHit = true;
			StartCoroutine (delayToCompleteLevel (3));
			c.collider.gameObject.SetActive(false);
			Debug.Log (Constants.circleHit);
		} 
		if(c.tag.Equals ("Civilians")){
			Constants.civilianHit=true;
			Debug.Log ("Civilian hit " + Constants.civilianHit);
		}
	}  

	public IEnumerator delayToCompleteLevel(int waitTime)
	{
		// WaitForSeconds counts scaled time, so while Time.timeScale is 0 the counter is not
		// raised.
		yield return new WaitForSeconds(waitTime);
		Constants.circleCounter = Constants.circleCounter + 1;
		Debug.Log ("The Circle counter is : ......................" + Constants.circleCounter);

	}

}
