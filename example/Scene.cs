// The start: lays out the game's objects as its scene does, plays 60 frames a second of game time
// and turns typed lines into the player's clicks, keys and touches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the game's scene in code and drives it from console lines. The constructor creates every
/// object through Obj, registered by name in objects, and wires the game components' fields to one
/// another. It then switches on only the audio manager, the camera and the menu, and plays one
/// frame so Awake, OnEnable and Start run. Main feeds each input line to Run, which turns it into a
/// message, a key, a collision, a dialog answer or a widget value and then plays one frame. Frames
/// drives the frame loop and stands in for the death clip by sending OnDead.
/// </summary>
public class Scene
{
	public const string Commands = "commands: frames N | click OBJECT [METHOD] | escape | touch [ball|shape|coin]"
		+ " | yes | no | later | type LABEL TEXT | slide music|sound VALUE | pick LANGUAGE | show";

	public Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	public static void Main(string[] args)
	{
		var scene = new Scene(args.Length > 0 ? args[0] : ".");
		Console.WriteLine(Commands);
		string line;
		// The loop ends when the game calls Application.Quit or when input runs out.
		while (!Application.quit && (line = Console.ReadLine()) != null)
		{
			try
			{
				scene.Run(line);
			}
			catch (Exception e)
			{
				// SendMessage reaches its methods through reflection, so their exceptions arrive
				// wrapped, and the inner message is the useful one; a bad command only prints, and
				// the loop goes on.
				Console.WriteLine(e.InnerException?.Message ?? e.Message);
			}
		}
	}

	public Scene(string dataFolder)
	{
		// This is set before any component runs, because PlayerPrefs keeps its file under this
		// path. The folder is created if missing and reused if present.
		Application.persistentDataPath = Directory.CreateDirectory(dataFolder).FullName;

		var third = Make<ThirdManager>("ThirdManager");
		third.sound_effect = new AudioClip { name = "hit" };
		// The music source is marked playing before anything is active, so Show reports it as
		// playing from the start.
		third.gameObject.AddComponent<AudioSource>().Play();
		Camera.main = Make<Camera>("camera");
		Camera.main.orthographicSize = 5;
		var menu = Make<menuBtn>("menu");
		third.menu = menu.gameObject;

		var man = Make<Dead>("man");
		man.gameObject.tag = "man";
		man.gameObject.AddComponent<Animator>();
		var wheel = Make<circle>("wheel");
		wheel.speed = 2;
		wheel.transform.position = new Vector3(0, -1.4f, 0);
		var clouds = Make<CityBackground>("clouds");
		clouds.speed = -0.01f;
		clouds.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { bounds = new Bounds { size = new Vector3(12, 0, 0) } };
		var hud = Make<pause_btn>("hud");
		var buy = Make<Buy>("buy");
		var setting = Make<GameSetting>("settings");
		var shop_background = Obj("shopback");

		var control = wheel.gameObject.AddComponent<main_control>();
		control.circle = wheel.gameObject;
		control.man = man.gameObject;
		control.shape = new[] { Prefab<geometric>("shape", -3.9f) };
		control.ball = Prefab<Ball>("ball", -3.9f);
		control.coin_ori = Prefab<Coin>("coin", 0);

		menu.settings = menu.musicSetting = setting.gameObject;
		menu.delay30 = Obj("wait");
		menu.delay30.AddComponent<Delay30>();
		// The chained assignments give several components the same object, so the menu, the man
		// and the hud all switch the same screens on and off.
		menu.startScene = man.startui = hud.startui = buy.startUI = menu.gameObject;
		menu.wheel = man.wheel = hud.wheel = wheel.gameObject;
		menu.man = man.man = hud.man = man.gameObject;
		menu.clouds = man.clouds = hud.clouds = clouds.gameObject;
		menu.gameui = man.gameui = hud.gameui = hud.gameObject;
		menu.shopUI = Obj("shop");
		menu.shop_background = setting.shop_background = shop_background;
		menu.buy = buy.gameObject;

		var sessions = menu.gameObject.AddComponent<sessionManage>();
		// Labels are children that are active themselves, so they appear and take commands exactly
		// when their parent is active.
		sessions.session = Label("session", menu);
		sessions.maxsession = Label("maxsession", menu);
		var start = menu.gameObject.AddComponent<start_btn>();
		man.currentscore_value = Label("currentscore", menu);
		man.bestscore_value = Label("bestscore", menu);
		man.currentscore = start.currentscore = man.currentscore_value.gameObject;
		man.bestscore = start.bestscore = man.bestscore_value.gameObject;
		man.endui = Obj("endui");

		hud.currentSession = Label("hudsession", hud);
		hud.coinCount = Label("coins", hud);
		hud.roundNum = Label("round", hud);
		// Created with Obj rather than On, so the pause screen stays hidden even while the hud is
		// on.
		hud.pauseScreen = Obj("pause", hud);
		buy.yourcoin = Label("yourcoin", buy);
		buy.currentsession = Label("currentsession", buy);
		buy.sessionInput = Label("sessionInput", buy);
		setting.music = On<UISlider>("music", setting);
		setting.sound = On<UISlider>("sound", setting);
		setting.language = On<UIPopupList>("language", setting);
		setting.lang_label = Label("lang_label", setting);

		// Activation comes last because it runs Awake and OnEnable at once, and those may read the
		// fields wired above.
		third.gameObject.SetActive(true);
		Camera.main.gameObject.SetActive(true);
		menu.gameObject.SetActive(true);
		Frames(1);
	}

	/// <summary>
	/// A repeated name replaces the earlier dictionary entry, but both objects stay in
	/// GameObject.all and keep playing frames.
	/// </summary>
	GameObject Obj(string name, Component parent = null)
	{
		var g = new GameObject(name);
		g.transform.parent = parent?.transform;
		return objects[name] = g;
	}

	T Make<T>(string name, Component parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

	/// <summary>
	/// Being active itself is not enough under an inactive parent; Awake waits until the parent is
	/// switched on.
	/// </summary>
	T On<T>(string name, Component parent) where T : Component, new()
	{
		var c = Make<T>(name, parent);
		c.gameObject.SetActive(true);
		return c;
	}

	UILabel Label(string name, Component parent) => On<UILabel>(name, parent);

	/// <summary>An inactive object with a collider, copied by Instantiate.</summary>
	GameObject Prefab<T>(string name, float y) where T : Component, new()
	{
		var c = Make<T>(name);
		// The touch command reads each rider's Collider2D, so a rider copied from a prefab without
		// one would throw there.
		c.gameObject.AddComponent<CircleCollider2D>();
		c.transform.position = new Vector3(0, y, 0);
		return c.gameObject;
	}

	public void Frames(int count)
	{
		var man = objects["man"];
		var animator = man.GetComponent<Animator>();
		for (int i = 0; i < count && !Application.quit; i++)
		{
			MonoBehaviour.PlayFrame();
			// The death clip calls OnDead at its end.
			if (animator.trigger == "tri_death")
			{
				// Clearing the trigger makes OnDead fire once per death, in the frame after
				// SetTrigger("tri_death") was called, not again on every later frame.
				animator.trigger = null;
				man.SendMessage("OnDead");
			}
		}
	}

	/// <summary>Runs one command; each but frames and show is followed by one frame.</summary>
	public void Run(string line)
	{
		// At most three parts keep spaces in the last one: "type sessionInput 12 34" gives w[2] =
		// "12 34". A missing argument throws, and Main prints the error.
		var w = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		switch (w.Length > 0 ? w[0] : string.Empty)
		{
			case "frames":
				Frames(int.Parse(w[1]));
				return;
			case "show":
				Show();
				return;
			case "click":
				// Without a method name this acts as a click on the object, sending OnMouseDown to
				// all its behaviours.
				OnScreen(w[1]).SendMessage(w.Length > 2 ? w[2] : "OnMouseDown");
				break;
			case "escape":
				// The key is seen by GetKeyUp during the following frame only, since PlayFrame
				// clears keysUp at its end.
				Input.keysUp.Add(KeyCode.Escape);
				break;
			case "touch":
				// As physics would: the man meets the first rider of the wheel whose collider is on.
				var rider = objects["wheel"].transform.children.Select(t => t.gameObject).FirstOrDefault(g =>
					g.activeInHierarchy && g.GetComponent<Collider2D>().enabled && (w.Length < 2 || g.name == w[1]));
				if (rider == null)
					Console.WriteLine("nothing to touch");
				else
					rider.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = objects["man"] });
				break;
			case "yes":
			case "no":
			case "later":
				// Answering takes the top dialog off, and the one it covered, if any, becomes
				// shown again.
				if (MobileNativeRateUs.shown == null)
					Console.WriteLine("no dialog");
				else
					MobileNativeRateUs.shown.Answer(w[0] == "yes" ? MNDialogResult.RATED : w[0] == "no" ? MNDialogResult.DECLINED : MNDialogResult.REMIND);
				break;
			case "type":
				// Only the text changes, and no message is sent; the game reads it when a later
				// click arrives.
				OnScreen(w[1]).GetComponent<UILabel>().text = w.Length > 2 ? w[2] : string.Empty;
				break;
			case "slide":
				// InvariantCulture makes "0.5" parse whatever the machine's locale is. Then
				// settings gets OnMusic for music and OnSound otherwise, as a slider's change
				// callback would.
				OnScreen(w[1]).GetComponent<UISlider>().value = float.Parse(w[2], CultureInfo.InvariantCulture);
				objects["settings"].SendMessage(w[1] == "music" ? "OnMusic" : "OnSound");
				break;
			case "pick":
				OnScreen("language").GetComponent<UIPopupList>().value = w[1];
				objects["settings"].SendMessage("OnLanguage");
				break;
			default:
				Console.WriteLine(Commands);
				return;
		}
		Frames(1);
	}

	/// <summary>
	/// Hidden widgets refuse commands, as on a real screen. An unknown name throws
	/// KeyNotFoundException from the dictionary instead.
	/// </summary>
	GameObject OnScreen(string name) => objects[name].activeInHierarchy ? objects[name] : throw new InvalidOperationException(name + " is not on screen");

	void Show()
	{
		// GameObject.all is in creation order and also holds objects not in the objects
		// dictionary, such as copies made by Instantiate.
		foreach (var g in GameObject.all.Where(g => g.activeInHierarchy))
		{
			// The first of label text, slider value and popup value is shown, or nothing for plain
			// objects; a position is printed only when it is off the origin.
			var value = g.GetComponent<UILabel>()?.text ?? g.GetComponent<UISlider>()?.value.ToString(CultureInfo.InvariantCulture) ?? g.GetComponent<UIPopupList>()?.value;
			var p = g.transform.position;
			Console.WriteLine(g.name + (value != null ? " \"" + value + "\"" : string.Empty) + (p.x != 0 || p.y != 0 ? " at " + p : string.Empty));
		}
		var d = MobileNativeRateUs.shown;
		if (d != null)
			Console.WriteLine("dialog " + d.title + ": " + d.message + " [yes: " + d.yes + "] [no: " + d.no + "] [later: " + d.later + "]");
		var music = objects["ThirdManager"].GetComponent<AudioSource>();
		Console.WriteLine("music " + (music.isPlaying ? "playing" : "stopped") + " at volume " + music.volume.ToString(CultureInfo.InvariantCulture) + (Time.timeScale == 0 ? "; paused" : string.Empty));
	}
}
