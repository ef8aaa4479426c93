using UnityEngine;

/// <summary>
/// Static fields survive scene loads, so every scene that relies on them sets or resets them
/// itself.
/// </summary>
public class Constants : MonoBehaviour {

	public static bool circleHit = false;	
	public static int circleCounter;
	public static int Level;
	public static bool driftBrake;
	public static bool intCam;
	public static bool civilianHit ;
	public static string Player_Last_Unlock = "Player_Last_Unlock";
	public static int loadLevel;
	public static int truckWheel;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}
