/*
 * Runs the gameplay loop on the spinning circle while time runs at normal speed. Each processed
 * frame advances a spawn counter, places an obstacle or ball under the circle once the counter
 * reaches a random distance, and raises speed_stage every ten spawns. A coroutine drops coins
 * every 0.2 seconds. The first damage flagged by geometric ends the run, plays the death animation
 * and advances the persisted session count. The static fields carry game state shared with
 * geometric, pause_btn and start_btn.
 */
using UnityEngine;
using System.Collections;

public class main_control : MonoBehaviour 
{
	public GameObject circle;

	public GameObject[] shape;

	public GameObject man;
	public GameObject coin_ori;
	public GameObject ball;

	/// <summary>
	/// Spawn position for shape obstacles; balls keep their prefab position.
	/// </summary>
	public static Vector3 startpoint;
	
	private GameObject obstacle;
	private GameObject array2;
	
	public bool flag1;
	public bool flag2;

	public static float count;
	public static float count_wall;
	public static int speed_stage;
	public static int damage_count;
	public static bool game_start;
	public static bool game_end;

	bool delay;
	int  first_delay_count;
	float distance;
	/// <summary>
	/// Counts spawns since the last skipped spawn; a skip needs more than two in a row.
	/// </summary>
	int skiped;   //for not skept twice
	bool started;
	
	void init()
	{
		skiped = 0;
		flag1 = false;
		flag2 = false;
	
		geometric.is_des = false;
		game_end = false;
		startpoint = new Vector3(0f,-3.9f,0f);
		speed_stage = 0;
		damage_count = 0;
		game_end = false;
		game_start = false;
		delay = false;
		first_delay_count = 0;

		// Session count defaults to 0 when no value is stored.
		R.session = PlayerPrefs.GetInt("sessioncount",0);
		// The first spawn waits 90 processed frames; later gaps are drawn in create_wall.
		distance = 90;
		// Removes everything left under this object from the previous run before a new one starts.
		NGUITools.DestroyChildren(transform);

		StartCoroutine(create_coin());
		
	}

	void OnEnable(){
		// The first enable leaves init to Start, so only one coin coroutine runs.
		if (started)
			init ();
	}

	void start_first()
	{
		float rnd = Random.value;
		// Values strictly between 0.3 and 0.8 pick a random shape prefab, everything else a ball:
		// a 50/50 split.
		if(rnd > 0.3f && rnd < 0.8f)
		{
			// A value between 0.45 and 0.48, about a 3% chance, spawns nothing and resets the run
			// counter, but only after more than two spawns, so skips never come back to back.
			if(rnd > 0.45f && rnd < 0.48f && skiped > 2){
				skiped = 0;
			}else{
				obstacle = Object.Instantiate(shape[Random.Range(0,shape.Length)]);
				obstacle.transform.position = startpoint;
				obstacle.transform.parent = this.circle.transform;
				skiped++;
			}
		}
		else{
			obstacle = Object.Instantiate(ball);
			obstacle.transform.parent = this.circle.transform;
			skiped++;
		}

		// obstacle holds only the newest spawn; destroy_first removes that one and clears flag1.
		flag1 = true;
		geometric.is_des = false;
	}
	
	void destroy_first()
	{
		Destroy(obstacle);
		flag1 = false;
	}
	void Start () {
		started = true;
		init ();
	}
	
	void create_wall()
	{
		// count rises by one per processed frame, so spacing is measured in frames rather than
		// seconds.
		count = count + 1f;
		if(count >= distance)
		{
			count = 0f;
			count_wall ++;
			// The gap shrinks as rounds grow: at roundNum 0 it is drawn from 30 to 50, at roundNum
			// 400 from 20 to 40.
			distance = Random.Range(30 -geometric.roundNum/40,50 - geometric.roundNum/40);
			if(count_wall >= 10)
			{
				count_wall = 0;
				speed_stage++;
				// speed_stage is capped at 300, reached after 3000 spawns.
				if(speed_stage >= 300)
				{
					speed_stage = 300;
				}
			}
			start_first();
		}
	}

	void damage(){
		if (geometric.is_damage) {
			geometric.is_damage = false;
			damage_count ++;
			// damage_count is at least 1 right after the increment, so the first hit always ends
			// the game.
			if(damage_count >=1){		//how many damaged time you can grant.
				damage_count = 0;
				man.GetComponent<Animator>().SetTrigger("tri_death");
				game_end = true;

				int count = PlayerPrefs.GetInt("sessioncount",0);
				// Clamping to maxsession minus one before adding one keeps the stored count at
				// most maxsession; with the default 10, a stored 10 becomes 9 and is saved as 10.
				if(count >= PlayerPrefs.GetInt("maxsession",10)){
					count = PlayerPrefs.GetInt("maxsession",10) - 1;
				}
				PlayerPrefs.SetInt("sessioncount",count+1);

				// The effect plays unless the soundeffect preference has been set to something
				// other than 1.
				if(PlayerPrefs.GetInt("soundeffect",1) == 1){
					AudioSource.PlayClipAtPoint(ThirdManager.instance.sound_effect, transform.position, R.sound_vol);
				}

			}
		}
	}

	/// <summary>
	/// init resets the counter to 0, so the first call drops it to -1 and sets delay, and spawning
	/// starts within that same process call.
	/// </summary>
	void first_delay(){
		first_delay_count -- ;
		if (first_delay_count < 0) {
			delay = true;
		}
	}

	void process(){

		if (!delay) {
			first_delay();
		}
		if (!game_end && delay) {
			create_wall();
			damage();
		}
	}

	/// <summary>
	/// Runs from init until stopped. Each 0.2 second tick has an 8% chance (0.4 to 0.48) to place a
	/// coin at its prefab x and a y between -5 and -4.8.
	/// </summary>
	IEnumerator create_coin(){
		while(true){
			yield return new WaitForSeconds(0.2f);
			var rnd = Random.value;
			if (rnd > 0.4f && rnd < 0.48f) {
				GameObject coin = GameObject.Instantiate (coin_ori);
				coin.transform.position = new Vector3 (coin.transform.position.x, Random.Range (-4.8f, -5f), 0);
				coin.transform.parent = circle.transform;
			}
		}
	}

	// Update is called once per frame
	void Update () {

		// Only exact normal speed processes a frame, so a paused scale of 0 freezes spawning and
		// damage checks.
		if (Time.timeScale == 1)
						process ();

		// Escape flips the shared pause flag and time scale together so both stay in step.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if(pause_btn.is_pause){
				pause_btn.is_pause = false;
				Time.timeScale = 1;
			}
			else{
				pause_btn.is_pause = true;
				Time.timeScale = 0;
			}
		}
	}

	

}
