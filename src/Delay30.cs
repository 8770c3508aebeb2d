using UnityEngine;
using System.Collections;

/// <summary>
/// The wait dialog: after 720 s of game time the sessions are refilled and it hides itself.
/// </summary>
public class Delay30 : MonoBehaviour {

	public bool created;
	int remaining = 720;

	void Start () {
		created = true;
		StartCoroutine(countdown());
	}

	/// <summary>
	/// Hiding the dialog stops the countdown; showing it again carries on from where it was.
	/// </summary>
	public void resume(){
		StartCoroutine(countdown());
	}

	IEnumerator countdown(){
		while (remaining > 0) {
			yield return new WaitForSeconds(1);
			remaining--;
		}
		PlayerPrefs.SetInt("sessioncount", 0);
		remaining = 720;
		gameObject.SetActive(false);
	}
}
