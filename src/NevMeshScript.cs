/*
 * Moves a NavMeshAgent between randomly chosen entries of targets, picking a new one when the
 * agent comes within 10 units of its current target or enters a trigger tagged "cube".
 */
using UnityEngine;
using System.Collections;

public class NevMeshScript : MonoBehaviour {
	
	private NavMeshAgent agent;
	public GameObject car;
	
	private GameObject target;
	public GameObject[] targets;
	
	private GameObject[] ramps;
	
	private float distance;
	private float distance1;
	private float vehicleDistance;
	
	private int i = 1;
	
	// Use this for initialization
	void Start () {
		
		
		agent = GetComponent <NavMeshAgent>();
		
		ramps = GameObject.FindGameObjectsWithTag ("ramp");
		
		Debug.Log ("the value of i is : " + i);
		Debug.Log("Agent name is " + agent.name + "    " + targets[i].name);
		
		// Random.Range with ints excludes the upper bound, so i is 0 to 3 and targets needs at
		// least four entries.
		i = Random.Range(0, 4);
		
		agent.SetDestination(targets[i].transform.position);
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		distance = Vector3.Distance(agent.transform.position, targets[i].transform.position );
		
		Debug.Log ("My name is " + agent.name + " my target is " + targets[i]);
		
		// Checked every frame against the target's current position.
		if(distance <= 10) {
			i = Random.Range(0, 4);
			agent.SetDestination(targets[i].transform.position);
		}
		
	}
	
	void OnTriggerEnter(Collider c) {
		Debug.Log ("Triggerdd with ramp ...................................");
		if(c.tag.Equals ("cube")) {
			i = Random.Range(0, 4);
			agent.SetDestination(targets[i].transform.position);
		}
	}
	
	void avoidRamps() {
		
		// Every ramp closer than 15 units re-picks a target, so several nearby ramps can redirect
		// the agent several times in one call.
		for(int rampIndex = 0; rampIndex < ramps.Length; rampIndex++) {
			distance1 = Vector3.Distance ( agent.transform.position, ramps[rampIndex].transform.position);
			if(distance1 < 15) {
				
				i = Random.Range(0, 4);
				agent.SetDestination(targets[i].transform.position);
				
				Debug.Log ("The distance from " + agent.name + " is : " + distance1);
			}
			
		}
		
		
	}
	
	IEnumerator WaitToPass(int waitTime) {
		yield return new WaitForSeconds(waitTime);
		
		
	}
	
}
