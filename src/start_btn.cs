/*
 * Resets start_flag on start and on every enable, hides the score objects once on Start, and flips
 * main_control.game_start on mouse presses.
 */
using UnityEngine;

public class start_btn : MonoBehaviour {

	public static int start_flag;
	bool delay;

	public GameObject currentscore;
	public GameObject bestscore;
	// Use this for initialization
	void Start () {
		currentscore.SetActive (false);
		bestscore.SetActive (false);

		init ();
	}

	void OnEnable(){
		
		init ();
	}
	
	void init(){
		start_flag = 0;
		first_delay ();
	}
	
	// Update is called once per frame
	void Update () {
	}


	void first_delay(){
		int first_delay_count = 10000;
		first_delay_count -- ;
		if (first_delay_count < 0) {
			delay = true;
		}
	}

	/// <summary>
	/// Unity calls this for a press on this object's collider; each press flips game_start, so a
	/// second press clears it again.
	/// </summary>
	void OnMouseDown() { 
		if (!main_control.game_start) {
			main_control.game_start = true;
		} else {
			main_control.game_start = false;
		}
	}
	


}
