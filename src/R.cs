using UnityEngine;

/// <summary>
/// Values shared by the menu, the settings and the run.
/// </summary>
public class R {

	public static int coin;
	public static int session;
	public static string language;
	public static float music_vol = PlayerPrefs.GetFloat ("music_vol", 1);
	public static float sound_vol = PlayerPrefs.GetFloat ("sound_vol", 1);

	public static void SwitchLanguage(string lang){
		Localization.language = lang;
	}
}
