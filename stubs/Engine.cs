// Stand-in for the Unity engine: only the members the game's scripts call, with the engine's
// activation, frame, coroutine, parent/child and PlayerPrefs rules they depend on. No renderer,
// physics or sound: the start (example/) plays frames and sends what physics and clicks would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using StbImageWriteSharp;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward => new Vector3(0, 0, 1);
		/// <summary>
		/// Prints only x and y, to two decimals, unlike Unity, whose Vector3.ToString gives all
		/// three components.
		/// </summary>
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
	}

	public struct Rect
	{
		/// <summary>
		/// The arguments are dropped here, unlike Unity's Rect, which keeps its position and size.
		/// </summary>
		public Rect(float x, float y, float width, float height) { }
	}

	public struct Bounds { public Vector3 size; }

	public class Sprite { public Bounds bounds; }

	public enum KeyCode { Escape }

	public enum TextureFormat { RGB24 }

	public class Object
	{
		public string name;

		/// <summary>An active copy of the prefab with copies of its components.</summary>
		public static GameObject Instantiate(GameObject original)
		{
			// Only components are copied, not children, and the copy is always made active; Unity
			// also copies the children and keeps the original's active state.
			var copy = new GameObject(original.name) { tag = original.tag };
			copy.transform.position = original.transform.position;
			foreach (var c in original.components)
			{
				var clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			copy.SetActive(true);
			return copy;
		}

		/// <summary>
		/// Here a GameObject is switched off and removed at once, and any other object is ignored;
		/// Unity destroys after the current Update loop and destroys components too.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject g)
			{
				g.SetActive(false);
				g.transform.parent = null;
				GameObject.all.Remove(g);
			}
		}
	}

	public class GameObject : Object
	{
		/// <summary>Every object in the frame loop, in creation order.</summary>
		public static List<GameObject> all = new List<GameObject>();
		public string tag = "Untagged";
		public bool activeSelf;
		public Transform transform;
		public List<Component> components = new List<Component>();

		/// <summary>Made inactive, so the start wires the scene before turning anything on.</summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			all.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy)
				Switched(!was);
		}

		void Switched(bool on)
		{
			// Switching off only stops coroutines here and calls no OnDisable, unlike Unity, which
			// calls OnDisable on each enabled behaviour.
			foreach (var b in components.OfType<MonoBehaviour>().ToArray())
			{
				if (!on)
					MonoBehaviour.routines.RemoveAll(r => r.owner == b);
				else
				{
					if (!b.awoken)
					{
						b.awoken = true;
						b.Call("Awake");
					}
					if (b.enabled)
						b.Call("OnEnable");
				}
			}
			foreach (var child in transform.children.ToArray())
				if (child.gameObject.activeSelf)
					child.gameObject.Switched(on);
		}

		public void SendMessage(string method, object value = null)
		{
			bool received = false;
			foreach (var b in components.OfType<MonoBehaviour>().ToArray())
				received |= b.Call(method, value == null ? null : new[] { value });
			if (!received)
				Debug.Log("SendMessage " + method + " has no receiver");
		}
	}

	public class Transform
	{
		public GameObject gameObject;
		public List<Transform> children = new List<Transform>();
		Vector3 pos;
		Transform par;

		/// <summary>World position; children move with it.</summary>
		public Vector3 position
		{
			get => pos;
			set
			{
				foreach (var c in children)
					c.position = new Vector3(c.pos.x + value.x - pos.x, c.pos.y + value.y - pos.y, c.pos.z + value.z - pos.z);
				pos = value;
			}
		}

		public Transform parent
		{
			get => par;
			set
			{
				par?.children.Remove(this);
				par = value;
				value?.children.Add(this);
			}
		}

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		/// <summary>Turns this object and its children about point in the screen's plane, counterclockwise for a positive angle about forward.</summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			// Only the axis's z is used and the object's own rotation is not kept, unlike Unity,
			// which turns about any axis and rotates the object as well.
			double a = angle * axis.z * Math.PI / 180;
			float dx = pos.x - point.x, dy = pos.y - point.y;
			pos = new Vector3(point.x + (float)(dx * Math.Cos(a) - dy * Math.Sin(a)), point.y + (float)(dx * Math.Sin(a) + dy * Math.Cos(a)), pos.z);
			foreach (var c in children)
				c.RotateAround(point, axis, angle);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float wait;
			public bool endOfFrame;

			public void Step()
			{
				if (!steps.MoveNext())
				{
					routines.Remove(this);
					return;
				}
				wait = (steps.Current as WaitForSeconds)?.seconds ?? 0;
				endOfFrame = steps.Current is WaitForEndOfFrame;
			}
		}

		public static List<Routine> routines = new List<Routine>();

		internal bool Call(string method, object[] args = null)
		{
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(this, args);
			return m != null;
		}

		public void StartCoroutine(IEnumerator steps)
		{
			var r = new Routine { owner = this, steps = steps };
			routines.Add(r);
			r.Step();
		}

		/// <summary>Plays one frame: Start once, then Update, on each running behaviour; then the coroutines.</summary>
		public static void PlayFrame()
		{
			foreach (var g in GameObject.all.ToArray())
				foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
				{
					if (!b.enabled || !g.activeInHierarchy)
						continue;
					if (!b.started)
					{
						b.started = true;
						b.Call("Start");
					}
					b.Call("Update");
				}
			// WaitForSeconds counts game time, within float rounding.
			foreach (var r in routines.ToArray())
				if (!r.endOfFrame && routines.Contains(r) && (r.wait -= Time.deltaTime) < 0.0001f)
					r.Step();
			foreach (var r in routines.ToArray())
				if (r.endOfFrame && routines.Contains(r))
					r.Step();
			Input.keysUp.Clear();
		}
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// A fixed sixtieth of a second scaled by timeScale, unlike Unity, where deltaTime is the
		/// measured time of the last frame.
		/// </summary>
		public static float deltaTime => timeScale / 60;
	}

	public static class Input
	{
		public static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		public static float value => (float)random.NextDouble();
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (max - min) * value;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Screen
	{
		public static int width = 480, height = 800;
	}

	public static class Application
	{
		public static string persistentDataPath = ".";
		public static bool isEditor => true;
		public static bool quit;
		public static void Quit()
		{
			quit = true;
			Console.WriteLine("quit");
		}
		public static void OpenURL(string url) => Console.WriteLine("open " + url);
	}

	/// <summary>Saved in one file in the data folder, written on each Set.</summary>
	public static class PlayerPrefs
	{
		static string file => Path.Combine(Application.persistentDataPath, "prefs.txt");

		static Dictionary<string, string> Load() => File.Exists(file)
			? File.ReadLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		static void Set(string key, IConvertible value)
		{
			var prefs = Load();
			prefs[key] = value.ToString(CultureInfo.InvariantCulture);
			File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
		}

		public static int GetInt(string key, int defaultValue = 0) => Load().TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Load().TryGetValue(key, out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Load().TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
	}

	public class Camera : Component
	{
		/// <summary>
		/// A settable field here; Unity's Camera.main is read-only and finds the enabled camera
		/// tagged MainCamera.
		/// </summary>
		public static Camera main;
		public float orthographicSize;
	}

	public class SpriteRenderer : Component { public Sprite sprite; }

	public class Collider2D : Behaviour { }

	public class CircleCollider2D : Collider2D { }

	public class Collision2D { public GameObject gameObject; }

	/// <summary>Remembers the last trigger; the start plays the clip it starts.</summary>
	public class Animator : Behaviour
	{
		public string trigger;
		/// <summary>
		/// Only stores the name, unlike Unity's Animator, where a trigger starts the state
		/// machine's transitions.
		/// </summary>
		public void SetTrigger(string name) => trigger = name;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) =>
			Console.WriteLine("sound " + clip.name + " at volume " + volume.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>No renderer: ReadPixels leaves the screen's black pixels.</summary>
	public class Texture2D : Object
	{
		int width, height;
		byte[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { }

		public byte[] EncodeToJPG()
		{
			var jpeg = new MemoryStream();
			new ImageWriter().WriteJpg(pixels, width, height, ColorComponents.RedGreenBlue, jpeg, 75);
			return jpeg.ToArray();
		}
	}

	/// <summary>The device's Java bridge: there is no Android device here.</summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) => throw new NotSupportedException("no Android device");
		public T Call<T>(string method, params object[] args) => throw new NotSupportedException();
		public void Call(string method, params object[] args) => throw new NotSupportedException();
		public T GetStatic<T>(string field) => throw new NotSupportedException();
		public T CallStatic<T>(string method, params object[] args) => throw new NotSupportedException();
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>Leaderboard stand-in: there is no game service here.</summary>
	public static class Social
	{
		public static void ShowLeaderboardUI() => Console.WriteLine("leaderboard shown");
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Scenes are not part of this project: it prints the scene's name.</summary>
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Console.WriteLine("load scene " + sceneName);
	}
}
