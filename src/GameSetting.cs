/*
 * Binds the settings panel's widgets to the shared R values. Start copies the current music
 * volume, sound volume and language into the controls. Each change handler writes the control's
 * value back to R and persists it in PlayerPrefs under the key that other scripts read on launch.
 */
using UnityEngine;

public class GameSetting : MonoBehaviour {

	public UISlider music;
	public UISlider sound;
	public UIPopupList language;
	public UILabel lang_label;
	public GameObject shop_background;
	// Use this for initialization
	void Start () {
		music.value = R.music_vol;
		sound.value = R.sound_vol;
		language.value = R.language;
	}

	public void OnClose(){
		// The shop backdrop is a separate object, so closing must hide it too or it stays on
		// screen.
		gameObject.SetActive (false);
		shop_background.SetActive (false);
	}

	public void OnLanguage(){
		lang_label.text = language.value;
		R.language = language.value;
		PlayerPrefs.SetString ("language", R.language);
		// The choice is stored before switching, so the saved language already matches what gets
		// applied.
		R.SwitchLanguage (R.language);
	}

	public void OnMusic(){
		R.music_vol = music.value;
		PlayerPrefs.SetFloat ("music_vol", R.music_vol);
	}

	public void OnSound(){
		R.sound_vol = sound.value;
		PlayerPrefs.SetFloat ("sound_vol", R.sound_vol);
	}

	public void OnSettings(){
			UnityEngine.SceneManagement.SceneManager.LoadScene ("setting");
	}
}
