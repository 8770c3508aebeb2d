/*
 * Shows sessions used over the maximum, both from PlayerPrefs with a default maximum of 10,
 * refreshed on Start and on every enable.
 */
using UnityEngine;

public class sessionManage : MonoBehaviour {

	public UILabel session;
	public UILabel maxsession;

	// Use this for initialization
	void Start () {
		init ();
	}

	void OnEnable(){
		init ();
	}

	void init(){
	
		int count = PlayerPrefs.GetInt ("sessioncount", 0);
	
		// The count is clamped for display, so a stored 12 with maximum 10 reads 10/10.
		if (count >= PlayerPrefs.GetInt ("maxsession", 10)) {
			count = PlayerPrefs.GetInt ("maxsession",10);
		}

		session.text = count + string.Empty;
		maxsession.text = "/"+PlayerPrefs.GetInt ("maxsession", 10);
	}
	
	// Update is called once per frame
	void Update () {

	}
}
