/*
 * Drives the start menu. init loads language and coins from PlayerPrefs and, once the used session
 * count has reached maxsession (default 10), opens a native three-button dialog instead of letting
 * play begin; OnPlay runs the same check before swapping the start screen for the gameplay
 * objects. OnAdsPopUpClose routes the dialog result to a purchase, a rewarded ad, or the Delay30
 * waiting panel. The share button saves a screenshot as a JPG and, on a device, hands it to
 * Android's share sheet with a text message and subject.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class menuBtn : MonoBehaviour {

	public GameObject settings;
	public GameObject delay30;
	public GameObject startScene;
	public GameObject wheel;
	public GameObject man;
	public GameObject clouds;
	public GameObject gameui;
	public GameObject shopUI;
	public GameObject shop_background;
	public GameObject buy;
	public UI2DSprite musicBtn;
	public Sprite[] music;
	public GameObject musicSetting;
	/// <summary>
	/// Set in Start so OnEnable skips the first enable, which Start already covers.
	/// </summary>
	bool started;

	// Use this for initialization
	void Start () {
	
		started = true;
		init ();
	}

	void OnEnable(){
		// The first enable leaves init to Start, so the dialog opens once.
		if (started)
			init ();
	}

	void init(){

		// Defaults are English and zero coins when nothing has been saved yet.
		R.language = PlayerPrefs.GetString ("language", "English");
		R.coin = PlayerPrefs.GetInt ("ninja_coins", 0);

		int count = PlayerPrefs.GetInt("sessioncount",0);
		if(count >= PlayerPrefs.GetInt("maxsession",10)){
			MobileNativeRateUs alert = new MobileNativeRateUs("No More Sessions", "Watch ads to get more sessions.");
			
			alert.yes = "$1.99 for Unlimited Session";
			alert.no = "No, Wait 12 minutes";
			alert.later = "Yes";   //show
		
			alert.OnComplete += OnAdsPopUpClose;
			// ...and just call show.
			alert.Start ();
		}
	}


	/// <summary>
	/// Receives the result of the out-of-sessions dialog opened by init or OnPlay.
	/// </summary>
	public void OnAdsPopUpClose (MNDialogResult result) {
		//parsing result
		switch(result) {
		case MNDialogResult.RATED:
			ThirdManager.instance.BuyProduct();
			break;
		// Stopping the manager's audio keeps the background track from playing over the ad, and
		// the menu object is hidden while the ad runs.
		case MNDialogResult.REMIND:
			ThirdManager.instance.ShowAd("rewardedVideo");
			ThirdManager.instance.gameObject.GetComponent<AudioSource>().Stop();
			
			gameObject.SetActive(false);
			break;
		case MNDialogResult.DECLINED:
			// A Delay30 that already exists is resumed rather than left to start over; otherwise
			// activating it is all that is done.
			if(delay30.GetComponent<Delay30>().created == true){
				delay30.SetActive(true);
				delay30.GetComponent<Delay30>().resume();
			}else{
				delay30.SetActive(true);
			}
			break;
		default:
			break;
	}
}


	// Update is called once per frame
	void Update () {

		// Escape first closes the settings panel if it is open; only from the bare menu does it
		// quit the application.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if(settings.activeSelf == true){
				settings.SetActive(false);
			}else{
				Application.Quit();
			}
		}
	}

	/// <summary>
	/// Same session limit as init: at or above maxsession the dialog replaces starting a game.
	/// </summary>
	public void OnPlay(){
		int count = PlayerPrefs.GetInt("sessioncount",0);
		if(count >= PlayerPrefs.GetInt("maxsession",10)){
			MobileNativeRateUs alert = new MobileNativeRateUs("No More Sessions", "Watch ads to get more sessions.");
			
			alert.yes = "$1.99 for Unlimited Session";
			alert.no = "No, Wait 12 minutes";
			alert.later = "Yes";   //show
			
			alert.OnComplete += OnAdsPopUpClose;
			// ...and just call show.
			alert.Start ();
		}else{
			man.SetActive (true);
			wheel.SetActive (true);
			clouds.SetActive (true);
			gameui.SetActive (true);
					
			startScene.SetActive (false);
		}
	}

	public void OnRate(){		
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.wheelgame");
	}

	public void OnShare(){
 		StartCoroutine(ShareAndroid());
	}

	/// <summary>
	/// Shows the buy object and hides the start screen.
	/// </summary>
	public void OnSetting(){
		buy.SetActive (true);
		startScene.SetActive (false);
			}

	public void OnMusic(){
		musicSetting.SetActive (true);
	}

	public void OnShop(){
		startScene.SetActive (false);
		shopUI.SetActive (true);
	}

	public void OnGameCenter(){
		ThirdManager.instance.ShowLeaderboard ();
	}

	/// <summary>
	/// Screenshot capture has to wait for the end of the frame, when rendering is finished; reading
	/// pixels earlier can capture an incomplete frame.
	/// </summary>
	IEnumerator ShareAndroid()
	{
		yield return new WaitForEndOfFrame();
		
		// Create a texture the size of the screen, RGB24 format
		int width = Screen.width;
		int height = Screen.height;
		// RGB24 without mipmaps matches a plain screen grab with no alpha.
		var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		
		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		// Apply uploads the read pixels to the texture before it is encoded.
		tex.Apply();
		
		// Encode texture into JPG
		var screenshot =  tex.EncodeToJPG();
		// The file name is the local time to the second, so two shares within one second overwrite
		// the same file.
		var destination = Path.Combine(Application.persistentDataPath, 
		                               System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".jpg");
		
		Debug.Log (destination);
		File.WriteAllBytes(destination, screenshot);

		string details = "This is crazy game. That's great!";
		var gameLink = "https://play.google.com/store/apps/details?id=com.example.wheelgame";
		var subject = "Ninja Spin Game";
			
		// The Android calls only run outside the editor; in the editor the screenshot is still
		// written and the texture freed.
		if(!Application.isEditor){
			
			var intentClass = new AndroidJavaClass("android.content.Intent");
			var intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			// Builds a send intent through Java interop, setting action, MIME type, message text
			// and subject.
			intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
			
			var uriClass = new AndroidJavaClass("android.net.Uri");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), details+"\n"+gameLink);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
			
			var fileObject = new AndroidJavaObject("java.io.File", destination);
			var uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
			var fileExist = fileObject.Call<bool>("exists");
			
			Debug.Log("File exist : " + fileExist);
			// The image is attached as a stream extra only if the written file exists, so a failed
			// write still shares the text.
			if (fileExist)
			{
				intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			}
			
			// The intent is started from Unity's current activity.
			var unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			var currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			
			currentActivity.Call("startActivity", intentObject);
		}	
		
		// Tidy up
		Destroy(tex);
	}

}
