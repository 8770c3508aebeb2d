using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Music, store, ads and leaderboard.
/// </summary>
public class ThirdManager : MonoBehaviour {

	public static ThirdManager instance;
	public AudioClip sound_effect;
	public GameObject menu;

	void Awake () {
		instance = this;
	}

	void Update () {
		GetComponent<AudioSource>().volume = R.music_vol;
	}

	public void BuyProduct(){
		Store.Purchase("unlimited_session", paid => {
			if (paid) {
				PlayerPrefs.SetInt("maxsession", int.MaxValue);
			}
		});
	}

	public void ShowAd(string placement){
		Advertisement.Show(placement, new ShowOptions { resultCallback = OnAdResult });
	}

	void OnAdResult(ShowResult result){
		// Only a finished ad refills the sessions; music and menu come back either way.
		if (result == ShowResult.Finished) {
			PlayerPrefs.SetInt("sessioncount", 0);
		}
		GetComponent<AudioSource>().Play();
		menu.SetActive(true);
	}

	public void ShowLeaderboard(){
		Social.ShowLeaderboardUI();
	}
}
