/*
 * Reads the outcome string that the gameplay scene stored under the PlayerPrefs key GameOver and
 * shows the matching dialog, sound or sprite. Level progress (LevelID, UnlockedLevel) and the
 * rate-us prompt state (CallRU, RateUs) also live in PlayerPrefs. The button handlers play a
 * click, load a scene and send ShowAdmobInterstitial to the object tagged ads_obj. Start must run
 * before any handler, because it fills audiosource.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour {
	public GameObject restart2;
	public GameObject rateUsDialog;
	public GameObject timesUpDialog;
	public GameObject levelCompleteDialog;
	public GameObject gameoverDialog;
	public GameObject NextButton;
	public GameObject loadingImage;
	public AudioClip clickSound;
	public AudioClip levelCompleteSound;
	public AudioClip timesUpSound;
	public AudioClip levelFailSound;

	private AudioSource audiosource;
	// Use this for initialization
	void Start () {
		loadingImage.gameObject.SetActive (false); 
		// All result and click sounds play through the AudioSource on the main camera.
		audiosource = Camera.main.gameObject.transform.GetComponent<AudioSource> ();
		GameStatus ();
		GameObject.FindGameObjectWithTag ("ads_obj").SendMessage ("start_ad");
	}
	void GameStatus(){
		Debug.Log (PlayerPrefs.GetString ("GameOver"));
		// The branches are tested in order, so a value containing LevelComplete wins over the
		// others. A value that matches none of them shows nothing.
		if (PlayerPrefs.GetString ("GameOver").Contains ("LevelComplete")) {
			
			// Unlocks a new level only when the beaten level is the highest unlocked one.
			// Replaying an earlier level leaves UnlockedLevel unchanged.
			if(PlayerPrefs.GetInt("LevelID")==PlayerPrefs.GetInt("UnlockedLevel")){
				PlayerPrefs.SetInt ("UnlockedLevel", PlayerPrefs.GetInt ("UnlockedLevel")+1);
			}
			audiosource.PlayOneShot(levelCompleteSound);
			levelCompleteDialog.SetActive (true);
			// On LevelID 15 the Next button is hidden, so no further level can be started from
			// this screen.
			if(PlayerPrefs.GetInt("LevelID")==15){
				NextButton.SetActive(false);
			}
			// Both branches turn 0 into 1, and larger values grow by one. While RateUs is 0,
			// CallRateUs puts the counter back to 0, so every completion prompts. Once RateUs is
			// 1, the counter goes 2, 3 and so on, and never triggers again.
			if (PlayerPrefs.GetInt ("CallRU") == 0) {
				PlayerPrefs.SetInt ("CallRU", 1);
			} else {				
				PlayerPrefs.SetInt ("CallRU", PlayerPrefs.GetInt("CallRU")+1);
			}	
			if (PlayerPrefs.GetInt ("CallRU") == 1) {
				CallRateUs ();
			}
		}
		else if (PlayerPrefs.GetString ("GameOver").Contains ("Time'sUp")) {
			audiosource.PlayOneShot(timesUpSound);
			timesUpDialog.SetActive (true);
		}
		else if (PlayerPrefs.GetString ("GameOver").Contains ("GameFail")) {
			audiosource.PlayOneShot(levelFailSound);
			gameoverDialog.SetActive (true);
		}
		else if (PlayerPrefs.GetString ("GameOver").Contains ("Crashed")) {
			// The crash and violation cases reuse the same screen: they swap the sprite on the Tag
			// image, hide Restart_1 and Next, and show restart2. GameObject.Find only finds active
			// objects.
			GameObject.Find ("Tag").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("2D/GameOver/Crashed");
			GameObject.Find ("Restart_1").SetActive(false);
			GameObject.Find ("Next").SetActive(false);
			restart2.SetActive (true);
		}
		else if (PlayerPrefs.GetString ("GameOver").Contains ("Violation1")) {
			GameObject.Find ("Tag").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("2D/GameOver/Violation1");
			GameObject.Find ("Restart_1").SetActive(false);
			GameObject.Find ("Next").SetActive(false);
			restart2.SetActive (true);
		}
		else if (PlayerPrefs.GetString ("GameOver").Contains ("Violation2")) {
			GameObject.Find ("Tag").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("2D/GameOver/Violation2");
			GameObject.Find ("Restart_1").SetActive(false);
			GameObject.Find ("Next").SetActive(false);
			restart2.SetActive (true);
		}
	}
		
	public void OnMainMenueBtnClick(){
		audiosource.PlayOneShot (clickSound);
		SceneManager.LoadScene ("MainMenuScene");
		GameObject.FindGameObjectWithTag ("ads_obj").SendMessage ("ShowAdmobInterstitial");
	}
	public void OnRestartBtnClick(){
		audiosource.PlayOneShot (clickSound);
		// Loads the scene one build index below this one.
		Application.LoadLevel (Application.loadedLevel - 1);
		GameObject.FindGameObjectWithTag ("ads_obj").SendMessage ("ShowAdmobInterstitial");
	}
	public void OnNextBtnClick(){
		audiosource.PlayOneShot (clickSound);
		// LevelID is advanced before the reload, so the gameplay scene activates the next level.
		// The loading image covers the wait.
		PlayerPrefs.SetInt ("LevelID", PlayerPrefs.GetInt("LevelID")+1);
		loadingImage.gameObject.SetActive (true);
		Application.LoadLevel(Application.loadedLevel - 1);
		GameObject.FindGameObjectWithTag ("ads_obj").SendMessage ("ShowAdmobInterstitial");
	}
	public void OnFeedback(){
		audiosource.PlayOneShot (clickSound);
		rateUsDialog.SetActive (false);
	}
	public void OnReview(){
		audiosource.PlayOneShot (clickSound);
		// Setting RateUs to 1 stops CallRateUs from ever showing the dialog again.
		PlayerPrefs.SetInt ("RateUs", 1);
		rateUsDialog.SetActive (false);
		AGameUtils.rateUsLink ();
	}
	public void OnCross(){
		audiosource.PlayOneShot (clickSound);
		rateUsDialog.SetActive (false);
	}
	void CallRateUs(){		
		if (PlayerPrefs.GetInt ("RateUs") == 0) {
			rateUsDialog.SetActive (true);
			// Resetting CallRU to 0 lets the next completion count back up to 1.
			PlayerPrefs.SetInt ("CallRU", 0);
		}
	}
}
