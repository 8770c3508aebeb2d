using UnityEngine;

/// <summary>
/// A shape riding the wheel; its statics are shared by the run.
/// </summary>
public class geometric : MonoBehaviour {

	public static bool is_damage;
	public static bool is_des;
	public static int roundNum;

	void Update () {
		if (transform.position.x < -2.1f) {
			is_des = true;
			Destroy(gameObject);
		}
	}

	void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.tag == "man") {
			GetComponent<Collider2D>().enabled = false;
			is_damage = true;
		}
	}
}
