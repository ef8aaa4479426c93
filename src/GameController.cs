/*
 * Runs one level scene. Start picks the countdown for the loaded scene index, resets shared flags
 * in Constants, and hides the dialogs and dashboard. Update watches Constants.civilianHit and
 * Constants.circleCounter, which the car's collision script sets, to end the level as failed or
 * completed, and UpdateTimer fails it when the countdown reaches zero. Pausing, completing and
 * failing all freeze play with Time.timeScale = 0 and hide the driving controls. resume, restart,
 * next and mainMenu are button handlers that undo this or load another scene, and clicks play a
 * sound only when the saved Sound setting is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class GameController : MonoBehaviour {
	GameObject car;
	GameObject dashBoard;
	public GameObject internalCamBtn;
	public GameObject mainCamBtn;
	public GameObject pauseGameBtn;
	public GameObject steering;
	public GameObject pauseDialog;
	public GameObject hudCam;
	public GameObject LevelFailDialog;
	public GameObject LevelCompleteDialog;
	public Camera internalCam;
	public Camera mainCam;
	bool dashboardShown;
	public Text timer;

	public AudioSource failSound;
	public AudioSource completeSound;
	/// <summary>
	/// Read from PlayerPrefs "Sound": 0 means sound on and 1 means off; a missing key reads as 0,
	/// so sound starts on.
	/// </summary>
	int soundCheck;
	public AudioClip buttonSound;


	/// <summary>
	/// Seconds left, counted down once per second by UpdateTimer; Start picks the value from the
	/// scene index.
	/// </summary>
	float time;

	// Use this for initialization
	void Start () {
		MoPubAds.hideBanner (true);
		mainCamBtn.SetActive (false);
		Debug.Log ("the loaded level is : " + Application.loadedLevel);
		Constants.circleCounter = 0;
		InvokeRepeating ("UpdateTimer", 1f, 1f);
		Time.timeScale = 1f;
		// 200 stays only for scene indices the checks below do not list, such as 0 or 11; level 1
		// gets 40, so it fails after 40 ticks.
		time = 200;
		Constants.civilianHit = false;


		soundCheck = PlayerPrefs.GetInt("Sound");
		if(soundCheck == 0)
		{	
			audio.Play();
		}
		if(soundCheck == 1)
		{
			audio.Stop();
		}

		if(Application.loadedLevel.Equals(1)){
			time = 40;
		}

		if(Application.loadedLevel.Equals(2)){
			time = 50;
		}

		if(Application.loadedLevel.Equals(3)){
			time = 70;
		}
		if(Application.loadedLevel.Equals(4)){
			time = 90;
		}
		if(Application.loadedLevel.Equals(5) || Application.loadedLevel.Equals(6)){
			time = 120;
		}
		if(Application.loadedLevel.Equals(7) || Application.loadedLevel.Equals(8)|| Application.loadedLevel.Equals(9)){
			time = 160;
		}
		if(Application.loadedLevel.Equals(10)){
			time = 220;
		}

		Constants.circleHit = false;
		Constants.driftBrake = false;

		// GameObject.Find only returns active objects, so these objects must be active when the
		// scene loads. Each is found first and then hidden, and the found object replaces any set
		// in the Inspector.
		pauseDialog = GameObject.Find ("LevelPauseBg");
		pauseDialog.SetActive (false);

		LevelCompleteDialog = GameObject.Find ("LevelCompleteBg");
		LevelCompleteDialog.SetActive (false);

		LevelFailDialog = GameObject.Find ("LevelFailDialog");
		LevelFailDialog.SetActive (false);


		//HUDCAMERA
		hudCam = GameObject.Find ("HUDCamera");
		hudCam.SetActive (true);


		//Dashboard
		dashBoard = GameObject.Find ("Dashboard");
		dashBoard.SetActive (false);
		
		
		//internalCam
		internalCam.enabled = false;
		mainCam.enabled = true;

	}
	
	// Update is called once per frame
	void Update () {		
		// Cleared before LevelFailed so the failure runs once rather than every frame.
		if (Constants.civilianHit) {
			Constants.civilianHit=false;
			LevelFailed();		
		}
		// Required circles per scene index: 1 for levels 1 and 2, 2 for 3, 3 for 4, 4 for 5, 5 for
		// 6, 6 for 7 and 8, 3 for 9 and 10 for 10. Zeroing the counter first makes completion fire
		// once.
		if (Application.loadedLevel.Equals (1) || Application.loadedLevel.Equals (2)) {
			if(Constants.circleCounter.Equals (1)){
				Debug.Log ("The value of Circle Counter is : " + Constants.circleCounter);
				Constants.circleCounter = 0;
				LevelCompleted();
			}
		}
		if (Application.loadedLevel.Equals (3)) {
			if(Constants.circleCounter.Equals (2)){
				Debug.Log ("The circle counter is : " + Constants.circleCounter);
				Constants.circleCounter = 0;
				LevelCompleted();
			}
		}
		if (Application.loadedLevel.Equals (4)) {
			if(Constants.circleCounter.Equals (3)){
				Constants.circleCounter = 0;
				Debug.Log ("The circle counter is : " + Constants.circleCounter);
				LevelCompleted();
			}
		}
		if (Application.loadedLevel.Equals (5)) {
			if(Constants.circleCounter.Equals (4)){
				Debug.Log ("The value of Circle Counter is : " + Constants.circleCounter);
				Constants.circleCounter = 0;
				LevelCompleted();
			}
		}
		if (Application.loadedLevel.Equals (6)) {
			Debug.Log ("The value of Circle Counter is : " + Constants.circleCounter);
			if(Constants.circleCounter.Equals (5)){
				Debug.Log ("The value of Circle Counter is : " + Constants.circleCounter);
				Constants.circleCounter = 0;
				LevelCompleted();
			}
		}
		if (Application.loadedLevel.Equals (7) || Application.loadedLevel.Equals (8)) {
			if(Constants.circleCounter.Equals (6)){
				Debug.Log ("The value of Circle Counter is : " + Constants.circleCounter);
				Constants.circleCounter = 0;
				LevelCompleted();
			}
		}
		if (Application.loadedLevel.Equals (9)) {
			if (Constants.circleCounter.Equals (3)) {
				Debug.Log ("The value of Circle Counter is : " + Constants.circleCounter);
				Constants.circleCounter = 0;
				LevelCompleted ();
			}
		}
		if (Application.loadedLevel.Equals (10)) {
			if (Constants.circleCounter.Equals (10)) {
				Debug.Log ("The value of Circle Counter is : " + Constants.circleCounter);
				Constants.circleCounter = 0;
				LevelCompleted ();
			}
		}


		// The Android back key opens the same pause state as the pause button, while the level is
		// in play (not paused, completed or failed).
		if(Input.GetKeyDown(KeyCode.Escape) && Time.timeScale > 0){
			pauseGameBtn.SetActive(false);
			internalCamBtn.SetActive(false);
			mainCamBtn.SetActive(false);
			pauseDialog.SetActive(true);
			hudCam.camera.enabled =false;
			steering.SetActive(false);
			Time.timeScale=0;
		}
	}

	/// <summary>
	/// The button's tag picks the view: "internalBtn" shows the dashboard and internal camera, and
	/// "mainBtn" shows the main camera. dashboardShown records the choice so resume can show the
	/// matching toggle, and Constants.intCam shares it with other scripts.
	/// </summary>
	public void CameraToggle(Button b){
		if(soundCheck == 0)
		{
			audio.PlayOneShot(buttonSound);
		}
		Debug.Log ("camera Toggle");
		if(b.tag.Equals("internalBtn")){
			Debug.Log ("internal////////////");
			dashboardShown =true;
			internalCamBtn.SetActive(false);
			mainCamBtn.SetActive(true);
			Debug.Log (dashBoard.name + " internal");
			mainCam.enabled = false;
			dashBoard.SetActive(true);
			Constants.intCam =true;
			internalCam.enabled =true;
		}
		if(b.tag.Equals("mainBtn")){
			Debug.Log ("main ./ //////");
			dashboardShown =false;
			internalCamBtn.SetActive(true);
			mainCamBtn.SetActive(false);
			Debug.Log (dashBoard.name+ " main");
			dashBoard.SetActive(false);
			Constants.intCam =false;
			internalCam.enabled =false;
			mainCam.enabled = true;
			
		}

	}
	
	

	public void mainMenu(){
		if(soundCheck == 0)
		{
			audio.PlayOneShot(buttonSound);
		}
		Application.LoadLevel ("Level0");
	}
	
	public void restart(){
		if(soundCheck == 0)
		{
			audio.PlayOneShot(buttonSound);
		}
		if(soundCheck == 0)
		{
			audio.Play();
		}
		// Reloading the current scene index reruns Start, which sets Time.timeScale back to 1 and
		// clears the shared flags.
		Application.LoadLevel (Application.loadedLevel);
	}
	
	public void resume(){
		if(soundCheck == 0)
		{
			audio.PlayOneShot(buttonSound);
		}
		if(soundCheck == 0)
		{
			audio.Play();
		}
		// Only the toggle for the view not in use is shown: with the dashboard up, mainCamBtn
		// returns; otherwise internalCamBtn does.
		internalCamBtn.SetActive(!dashboardShown);
		mainCamBtn.SetActive(dashboardShown);
		pauseDialog.SetActive(false);
		hudCam.camera.enabled =true;
		pauseGameBtn.SetActive(true);
		steering.SetActive(true);
		
		Time.timeScale=1;
	}

	public void playPauseGame(Button b){
		if(soundCheck == 0)
		{
			audio.PlayOneShot(buttonSound);
		}
		// Only a button tagged "playBtn" pauses; the steps match the Escape handling in Update.
		if(b.tag.Equals("playBtn")){
			if(soundCheck == 0)
			{
				audio.Stop();
			}
			pauseGameBtn.SetActive(false);
			internalCamBtn.SetActive(false);
			mainCamBtn.SetActive(false);
			pauseDialog.SetActive(true);
			
			hudCam.camera.enabled =false;
			steering.SetActive(false);
			Time.timeScale=0;
		}
	}
	
	public IEnumerator delayToCompleteLevel(int waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	}

	public void next(){
		if(soundCheck == 0)
		{
			audio.PlayOneShot(buttonSound);
		}
		// Scene indices double as level numbers, so finishing level 3 loads scene 4.
		Application.LoadLevel (Application.loadedLevel + 1);
	}

	private void LevelCompleted(){
		if (soundCheck == 0) {
			audio.Stop ();
			completeSound.Play ();
		} 
		// The saved count goes up by one only when the level just completed is the last unlocked
		// one. For example, with a count of 3, completing level 3 makes it 4; replaying level 1 keeps it.
		Constants.Level = Application.loadedLevel;
		mainCamBtn.SetActive(false);
		pauseGameBtn.SetActive(false);
		steering.SetActive (false);
		if (Constants.Level == PlayerPrefs.GetInt (Constants.Player_Last_Unlock)) {
			PlayerPrefs.SetInt (Constants.Player_Last_Unlock, PlayerPrefs.GetInt (Constants.Player_Last_Unlock) + 1);
		}
		// A timeScale of 0 stops physics and scaled time behind the dialog; Start in the next or
		// reloaded level sets it back to 1.
		Time.timeScale =0;
		LevelCompleteDialog.SetActive (true);
		pauseGameBtn.SetActive (false);
		internalCamBtn.SetActive(false);
		mainCamBtn.SetActive(false);

		// Mopub Interstitial ads............Mopub END GAME --------------------------------------
		MoPubAds.requestInterstitalAd(MoPubAds._interstitialOnGpEndId);
		// Reverses the hideBanner(true) call made in Start.
		MoPubAds.hideBanner (false);
	}

	/// <summary>
	/// Reached from Update on a civilian hit and from UpdateTimer at zero. Unlike LevelCompleted,
	/// it also disables the HUD camera and leaves the unlock count alone.
	/// </summary>
	public void LevelFailed(){
		if (soundCheck == 0) {
			audio.Stop ();
			failSound.Play ();
		}
		Time.timeScale = 0;
		LevelFailDialog.SetActive (true);
		internalCamBtn.SetActive(false);
		mainCamBtn.SetActive(false);
		pauseGameBtn.SetActive(false);
		steering.SetActive (false);
		hudCam.camera.enabled = false;

		// Mopub Interstitial ads............Mopub END GAME --------------------------------------
		MoPubAds.requestInterstitalAd(MoPubAds._interstitialOnGpEndId);
		MoPubAds.hideBanner (false);
	}

	private void UpdateTimer()
	{
		time= time - 1;
		// Rounds to one decimal place; starting from a whole number and stepping by one, 40
		// becomes 39, then 38, as shown in the timer text.
		time = Mathf.Round(time*10)/10.0f;
		timer.text = time.ToString();
		if(time <= 0)
		{
			LevelFailed ();

		}
	}
	
	// ANALYTICS FUNCTIONS----------------------------------------------


	void OnApplicationQuit() {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log("   *****   Unity3D :     OnApplicationQuit()    called");
			AGameUtils.closeAnalytics ();
		}
	}
	
	
	/// <summary>
	/// On either mobile platform, analytics are closed when the app pauses and reopened on resume
	/// only on Android.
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
