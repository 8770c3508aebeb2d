/*
 * Keeps the in-game pause state in the static is_pause flag, which main_control also toggles. Each
 * frame Update shows or hides the pause screen to match that flag and refreshes the coin and round
 * labels from R and geometric. Start and each enable clear the pause and reset geometric.roundNum
 * to 0. OnQuitBtn returns to the start UI.
 */
using UnityEngine;

public class pause_btn : MonoBehaviour {


	public static bool is_pause;
	public UILabel currentSession;
	public UILabel coinCount;
	public UILabel roundNum;
	public GameObject pauseScreen;
	public GameObject man;
	public GameObject startui;
	public GameObject wheel;
	public GameObject clouds;
	public GameObject gameui;
	// Use this for initialization
	void Start () {
		init ();
	}

	void OnEnable(){
		init ();
	}

	void init(){
		is_pause = false;
		geometric.roundNum = 0;
	}

	// Update is called once per frame
	void Update () {
		pauseScreen.SetActive(is_pause);
		changeLabel ();
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if(is_pause){
				OnPasueBtn();
			}else{
				OnResumeBtn();
			}
		}
	}

	public void OnPasueBtn(){
		is_pause = true;
		Time.timeScale = 0;
	}

	public void OnResumeBtn(){
		is_pause = false;
		Time.timeScale = 1;
	}

	public void OnQuitBtn(){
		// Time must run again before returning to the menu, or everything stays frozen at a paused
		// scale of 0.
		Time.timeScale = 1;

		// The player is put back at its start height so the next run begins there.
		man.transform.position = new Vector3(0,1.13f,0);

		startui.SetActive (true);
		wheel.SetActive (false);
		clouds.SetActive (false);
		gameui.SetActive (false);
		man.SetActive (false);
	}

	void changeLabel(){
		coinCount.text = string.Empty + R.coin;
		roundNum.text = string.Empty + geometric.roundNum;
	}
}
