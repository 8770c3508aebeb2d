using UnityEngine;

/// <summary>
/// The wheel: turns counterclockwise about its centre, faster with each speed stage, and counts
/// its full turns in geometric.roundNum.
/// </summary>
public class circle : MonoBehaviour {

	public static circle instance;
	public float speed;
	float turned;

	void Awake () {
		instance = this;
	}

	void Update () {
		if (!pause_btn.is_pause && !main_control.game_end) {
			float step = speed + main_control.speed_stage * 0.1f;
			transform.RotateAround(transform.position, Vector3.forward, step);
			turned += step;
			if (turned >= 360) {
				turned -= 360;
				geometric.roundNum++;
			}
		}
	}
}
