/*
 * Drives the level-select scene. Start marks levels up to the saved unlock count as clickable, and
 * Update raycasts each click from HUDCamera, storing the tagged level number in
 * Constants.loadLevel and showing the matching preview from levelsArray. goRace then loads that
 * scene index behind the Loading popup. The Escape key, ButtonBack and a hit tagged "Back" all
 * return to Level0, and sounds follow the saved Sound setting, where 0 means on.
 */
using UnityEngine;

public class Levels : MonoBehaviour {
	public Camera HUDCamera;
	int UnlockedLevel;
	public GameObject Level;
	GameObject selectedLevel;
	//  Levels Loading popup.........................................
	public GameObject Loading;

	public GameObject backButton;

	public GameObject race;

	// levels map array..............................................
	public GameObject[] levelsArray;
	public AudioClip buttonSound;
	int soundCheck;

	// Use this for initialization
	void Start () {
		Loading.SetActive(false);
		// A first run starts with one level unlocked.
		if(!PlayerPrefs.HasKey(Constants.Player_Last_Unlock))
			PlayerPrefs.SetInt(Constants.Player_Last_Unlock , 1);
		
		UnlockedLevel = PlayerPrefs.GetInt (Constants.Player_Last_Unlock);
		Debug.Log ("Unlocekd Levels are : " + UnlockedLevel);
		// Children 0 to UnlockedLevel-1 get their first child hidden and a BoxCollider so the
		// click raycast in Update can hit them; with 3 unlocked, that is children 0, 1 and 2.
		for (int i=0; i<Level.transform.GetChildCount (); i++) {
			if(i <UnlockedLevel){
				Level.transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(false); 
				Level.transform.GetChild(i).gameObject.AddComponent<BoxCollider> ();
			}

		}
		// levelsArray needs at least ten entries, one preview per level, all hidden until a level
		// is clicked.
		for(int i = 0; i < 10; i++)
		{
			levelsArray[i].SetActive(false);
		}
		soundCheck = PlayerPrefs.GetInt("Sound");
		Debug.Log("Game Controller , Player pref  "+ soundCheck);
		if(soundCheck == 0)
		{	
			audio.Play();
		}
		if(soundCheck == 1)
		{
			audio.Stop();
		}
		
	}
	public void ButtonBack()
	{
		if(soundCheck == 0)
		{
			audio.PlayOneShot(buttonSound);
		}
		
		Application.LoadLevel("Level0");
	}
	
	public void goRace(){
		if(soundCheck == 0)
		{
			audio.PlayOneShot(buttonSound);
		}
		// Nothing loads until a level has been clicked, because loadLevel starts at 0 and is set
		// back to 0 here after loading starts.
		if (Constants.loadLevel>0) {
			LoadingScreen();
			Application.LoadLevel (Constants.loadLevel);
			Constants.loadLevel = 0;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		// Re-read every frame from PlayerPrefs, the value that GameController raises on
		// completion.
		UnlockedLevel = PlayerPrefs.GetInt (Constants.Player_Last_Unlock);
		Debug.Log ("unlocked levels arfe " + UnlockedLevel);

		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel("Level0");
		}

		if (Input.GetMouseButtonDown (0)) {
			RaycastHit hit; //for checking the hit
			Ray ray = HUDCamera.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit)) {	
				// All previews are hidden on every hit, so at most one stays shown. For example,
				// tag "4" sets loadLevel to 4 and shows levelsArray[3]; each level also stores its
				// own value under "score".
				for(int i = 0; i < 10; i++)
				{
					levelsArray[i].SetActive(false);
				}
				if(hit.transform.tag == "1")
				{
					selectedLevel = GameObject.Find ("Level1");
					Constants.loadLevel = 1;

					PlayerPrefs.SetInt("score", 2);
					levelsArray[Constants.loadLevel-1].SetActive(true);
				}
				else if(hit.transform.tag == "2")
				{
					selectedLevel = GameObject.Find ("Level2");
					Constants.loadLevel = 2;

					PlayerPrefs.SetInt("score", 4);
					levelsArray[Constants.loadLevel-1].SetActive(true);
				}
				else if(hit.transform.tag == "3")
				{
					selectedLevel = GameObject.Find ("Level3");
					Constants.loadLevel = 3;
					PlayerPrefs.SetInt("score", 5);
					levelsArray[Constants.loadLevel-1].SetActive(true);
				}
				else if(hit.transform.tag == "4")
				{
					selectedLevel = GameObject.Find ("Level4");
					Constants.loadLevel = 4;
					PlayerPrefs.SetInt("score", 4);
					levelsArray[Constants.loadLevel-1].SetActive(true);

				}
				else if(hit.transform.tag == "5")
				{
					selectedLevel = GameObject.Find ("Level5");
					Constants.loadLevel = 5;
					PlayerPrefs.SetInt("score", 8);
					levelsArray[Constants.loadLevel-1].SetActive(true);
				}
				else if(hit.transform.tag == "6")
				{
					selectedLevel = GameObject.Find ("Level6");
					Constants.loadLevel = 6;
					PlayerPrefs.SetInt("score", 8);
					levelsArray[Constants.loadLevel-1].SetActive(true);
				}
				else if(hit.transform.tag == "7")
				{
					selectedLevel = GameObject.Find ("Level7");
					Constants.loadLevel = 7;
					PlayerPrefs.SetInt("score", 4);
					levelsArray[Constants.loadLevel-1].SetActive(true);
				}
				else if(hit.transform.tag == "8")
				{
					selectedLevel = GameObject.Find ("Level8");
					Constants.loadLevel = 8;
					PlayerPrefs.SetInt("score", 6);
					levelsArray[Constants.loadLevel-1].SetActive(true);
				}
				else if(hit.transform.tag == "9")
				{
					selectedLevel = GameObject.Find ("Level9");
					Constants.loadLevel = 9;
					PlayerPrefs.SetInt("score", 4);
					levelsArray[Constants.loadLevel-1].SetActive(true);
				}
				else if(hit.transform.tag == "10")
				{
					selectedLevel = GameObject.Find ("Level10");
					Constants.loadLevel = 10;
					PlayerPrefs.SetInt("score", 6);
					levelsArray[Constants.loadLevel-1].SetActive(true);
				}
				
				// Checked separately from the level tags; a hit with any other tag only clears the
				// previews.
				if (hit.transform.tag == "Back") {

					Application.LoadLevel ("Level0");
				}				
			}
		}
	}
	private void LoadingScreen(){
		Debug.Log (Loading.name);
		Loading.SetActive (true);
		backButton.SetActive (false);
		race.SetActive (false);
		
	}


	// ANALYTICS FUNCTIONS----------------------------------------------
	
	
	void OnApplicationQuit() {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log("   *****   Unity3D :     OnApplicationQuit()    called");
			AGameUtils.closeAnalytics ();
		}
	}
	
	
	/// <summary>
	/// Uses the same analytics handling as the level scene: closed on pause on mobile, and reopened
	/// on resume only on Android.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (pauseStatus) {
				AGameUtils.closeAnalytics();
			}
			else {
				if (Application.platform == RuntimePlatform.Android) {
					AGameUtils.initAnalytics();
				}
			}
		}
	}
}
