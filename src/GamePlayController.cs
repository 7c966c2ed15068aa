/*
 * Runs the in-game pause, help and objective dialogs by toggling UI objects and Time.timeScale,
 * with 0 freezing play and 1 resuming it. Start shows the objective dialog and freezes time, so
 * play begins only after the continue button is pressed. Pause, restart, main menu and help also
 * send ShowAdmobInterstitial to the object tagged ads_obj.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GamePlayController : MonoBehaviour {
	public GameObject pauseGameDialogueBg;
	public GameObject gameObjectiveDialog;
	public GameObject okBtn;
	public GameObject playContinueBtn;
	public AudioClip clickSound;
	private AudioSource audiosource;
	// Use this for initialization
	void Start () {
		audiosource = Camera.main.gameObject.transform.GetComponent<AudioSource> ();
		gameObjectiveDialog.SetActive (true);
		okBtn.SetActive (false);
		pauseGameDialogueBg.SetActive (false);
		// Only a time scale of exactly 1 is set to 0. Any other value is left unchanged.
		if(Time.timeScale==1){
			Time.timeScale = 0f;
		}
	}
	//puaseBtn on click
	public void puaseBtnOnClick(){
		audiosource.PlayOneShot (clickSound);
		pauseGameDialogueBg.SetActive(true);
		Time.timeScale = 0f;
		GameObject.FindGameObjectWithTag ("ads_obj").SendMessage ("ShowAdmobInterstitial");
	}
	//resume btn on click
	public void resumeBtnOnClick(){
		audiosource.PlayOneShot (clickSound);
		pauseGameDialogueBg.SetActive(false);
		Time.timeScale = 1f;
	}
	//Restart button on Click
	public void restartBtnOnClick(){
		audiosource.PlayOneShot (clickSound);
		pauseGameDialogueBg.SetActive(false);
		// Reloading runs Start again, which reopens the objective dialog. Time stays frozen,
		// because a scale left at 0 by pause is not 1.
		Application.LoadLevel(Application.loadedLevel);
		GameObject.FindGameObjectWithTag ("ads_obj").SendMessage ("ShowAdmobInterstitial");
	}
	//Main Menu BtnOnClick
	public void mainMenuBtnOnClick(){
		audiosource.PlayOneShot (clickSound);
		Application.LoadLevel ("MainMenuScene");
		GameObject.FindGameObjectWithTag ("ads_obj").SendMessage ("ShowAdmobInterstitial");
	}
	//HelpBtn OnClick
	public void helpBtnOnClick(){
		audiosource.PlayOneShot (clickSound);
		gameObjectiveDialog.SetActive (true);
		// Help reuses the objective dialog but shows OK instead of continue. OK hides the dialog
		// and sets time back to 1.
		okBtn.SetActive (true);
		playContinueBtn.SetActive (false);
		Time.timeScale = 0f;
		GameObject.FindGameObjectWithTag ("ads_obj").SendMessage ("ShowAdmobInterstitial");
	}
	////Continue Btn on click
	public void playBtnContinueOnCliCk(){
		audiosource.PlayOneShot (clickSound);
		Time.timeScale = 1f;
		gameObjectiveDialog.gameObject.SetActive (false);
	}
	//Ok Button to hide the help dialogue
	public void OkBtnOnClickToHideHelpDialgue(){
		audiosource.PlayOneShot (clickSound);
		okBtn.SetActive (false);
		gameObjectiveDialog.gameObject.SetActive (false);
		Time.timeScale = 1f;
	}
}
