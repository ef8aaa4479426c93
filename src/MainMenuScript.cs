/*
 * Runs the main menu: on start it sets up analytics and ads, hides the rate and exit dialogs, and
 * restores the saved sound choice. The public methods are button handlers. disableFlag works as a
 * lock: opening a dialog clears it, and while it is clear the back key, rate, more-apps, sound and
 * play actions do nothing until that dialog's own buttons set it again. soundCheck 0 means sound
 * on (music plays and buttons click), 1 means off, and it is saved under the "Sound" preference.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour {
	
//  ********************************** MENU BUTTONS
	
	public GameObject soundOff;
	public GameObject soundOn;
	public GameObject rateUs;
	public GameObject playGame;
	public GameObject moreApps;
	public GameObject rateUsDialog;
	public GameObject exitDialog;
	public AudioClip buttonSound;
	
	/// <summary>
	/// True while no dialog is open; the other menu actions check it before doing anything.
	/// </summary>
	private bool disableFlag;
	private int soundCheck;
	
	
	// Use this for initialization
	void Start () {

		AGameUtils.initAnalytics();

		MoPubAds.createBanner (MoPubAds._bannerAdUnitId, MoPubAdPosition.TopLeft);
		MoPubAds.requestInterstitalAd (MoPubAds._interstitialOnStartId);
		MoPubAds.hideBanner (false);


		disableFlag = true;
		// A missing key reads as 0, so a first launch starts with sound on.
		soundCheck = PlayerPrefs.GetInt ("Sound");
		Debug.Log ("Game Controller , Player pref  " + soundCheck);
		// Looked up before being deactivated, since GameObject.Find only returns active objects.
		rateUsDialog = GameObject.Find ("RateUsDialog");
		exitDialog = GameObject.Find ("ExitDialog");
		rateUsDialog.SetActive (false);
		exitDialog.SetActive (false);
		// With sound on, the visible button is the one that turns it off, and the reverse below.
		if (soundCheck == 0) {
			soundOn.SetActive (false);		// Setting Sound On
			soundOff.SetActive (true);
			audio.Play();
		}
        if (soundCheck == 1) {
			audio.Stop();
			soundOff.SetActive (false);		// Setting Sound Off
			soundOn.SetActive (true);
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		//If the user presses the back key and there is no screen flipping then ask whether to quit the app
		if (Input.GetKeyDown (KeyCode.Escape) && disableFlag == true) {
			disableFlag = false;
			exitDialog.SetActive (true);
		}
	}
	
	public void exitYes() {
		if (soundCheck == 0) {
			audio.PlayOneShot(buttonSound);
		}
		Application.Quit ();
	}
	
	public void exitNo() {
		if (soundCheck == 0) {
			audio.PlayOneShot(buttonSound);
		}
		disableFlag = true;
		exitDialog.SetActive (false);
	}
	
	public void RateUs() {
		if (soundCheck == 0) {
			audio.PlayOneShot(buttonSound);
		}
		// The click sound plays even when the lock blocks the dialog from opening.
		if(disableFlag == true) {
			disableFlag = false;
			Debug.Log("rate us. . s. s. . . . ");
			rateUsDialog.SetActive(true);
		}
	}
	
	public void rateYes() {
		if (soundCheck == 0) {
			audio.PlayOneShot(buttonSound);
		}
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.racing.game");
		rateUsDialog.SetActive (false);
		disableFlag = true;
	}
	
	public void rateNo() {
		if (soundCheck == 0) {
			audio.PlayOneShot(buttonSound);
		}
		rateUsDialog.SetActive (false);
		disableFlag = true;
	}
	
	public void MoreApps() {
		if (soundCheck == 0) {
			audio.PlayOneShot(buttonSound);
		}
		if(disableFlag == true) {
			Application.OpenURL("market://search?q=pub:Example+Studio");
		}
	}
	
	public void SoundControl(Button b) {
		if (soundCheck == 0) {
			audio.PlayOneShot(buttonSound);
		}
		Debug.Log("i m in sound control");
		if (disableFlag == true) {
			// The button's tag picks the direction: SoundOff stops the music and saves 1, SoundOn
			// plays it and saves 0.
			if(b.CompareTag("SoundOff")) {
				audio.Stop();
				soundOn.SetActive(true);
				PlayerPrefs.SetInt("Sound", 1);
				soundCheck = 1;
				soundOff.SetActive(false);
				
			}
			
			if(b.CompareTag("SoundOn")) {
				audio.Play();
				soundOn.SetActive(false);
				PlayerPrefs.SetInt("Sound", 0);
				soundCheck = 0;
				soundOff.SetActive(true);
			}
		}
	}
	
	public void PlayGame() {
		if (soundCheck == 0) {
			audio.PlayOneShot(buttonSound);
		}
		if(disableFlag == true) {
			
			Application.LoadLevel("LevelSelection");
		} 
	}

	void OnApplicationQuit()
	{
		if(Application.platform == RuntimePlatform.Android ||
		   Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Debug.Log ("   *****   Unity3D :     OnApplicationQuit()    called");
			AGameUtils.closeAnalytics();
		}
	}

	/// <summary>
	/// Analytics close when the app pauses; on resume they restart only on Android.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(Application.platform == RuntimePlatform.Android ||
		   Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(pauseStatus)
			{
				AGameUtils.closeAnalytics();
			}
			else
			{
				if(Application.platform == RuntimePlatform.Android)
				{
					AGameUtils.initAnalytics();
				}
			}
		}
	}
	
}
