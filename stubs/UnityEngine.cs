// Stand-in for the Unity engine, which cannot run here: only the members that src/ calls, the
// player loop that they count on (Engine.Frame) and what the start needs to make objects. Nothing
// is drawn; sounds and level loads are printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject> ();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<string> levels = new List<string> ();
		internal static string pending;
		internal static int level;
		internal static double now;

		public static void Reset ()
		{
			objects.Clear (); scenes.Clear (); coroutines.Clear (); levels.Clear (); PlayerPrefs.values.Clear ();
			pending = null; now = 0; Time.timeScale = 1;
			Screen.width = 800; Screen.height = 480;
		}

		// One frame: Start where due, Update, coroutines, then a requested level load.
		public static void Frame (float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			now += Time.deltaTime;
			var scripts = objects.SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (var s in scripts.Where (s => !s.started && s.gameObject.activeInHierarchy)) {
				s.started = true;
				Call (s, "Start");
			}
			foreach (var s in scripts.Where (s => s.started && s.gameObject.activeInHierarchy))
				Call (s, "Update");
			foreach (var c in coroutines.ToList ())
				if (!c.done && now >= c.until - 1e-4)
					c.Step ();
			coroutines.RemoveAll (c => c.done);
			Input.down = Input.up = false;
			if (pending != null)
				Load (pending);
		}

		public static void Load (string name)
		{
			objects.Clear (); coroutines.Clear (); pending = null;
			if (!levels.Contains (name))
				levels.Add (name);
			// Level indexes here follow the order of first load, unlike Unity, whose indexes come
			// from the build settings.
			level = levels.IndexOf (name);
			Console.WriteLine ("level " + name);
			if (scenes.ContainsKey (name))
				scenes [name] ();
		}

		// Finds the method by name, private ones too, as the engine's messages do.
		internal static object Call (object o, string method)
		{
			return o.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (o, null);
		}
	}

	public class Object {
		public virtual string name { get; set; }
		public override string ToString () => name;
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		public List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add (this);
		}
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive (bool value) => activeSelf = value;
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			// Awake runs here even when the object is inactive, unlike Unity, which waits until
			// the object becomes active.
			Engine.Call (c, "Awake");
			return c;
		}
		public static GameObject Find (string name) => Engine.objects.Find (o => o.name == name && o.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject;
		public override string name => gameObject.name;
		public string tag => gameObject.tag;
		public Transform transform => gameObject.transform;
		public AudioSource audio => gameObject.GetComponent<AudioSource> ();
		public Animation animation => gameObject.GetComponent<Animation> ();
		public Collider collider => gameObject.GetComponent<Collider> ();
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Transform GetChild (int index) => Engine.objects.Select (o => o.transform).Where (t => t.parent == this).ElementAt (index);
	}

	public class MonoBehaviour : Component {
		internal bool started;
		public Coroutine StartCoroutine (string methodName)
		{
			return Run (new Coroutine { name = methodName, routine = (IEnumerator)Engine.Call (this, methodName) });
		}
		public Coroutine StartCoroutine (IEnumerator routine) => Run (new Coroutine { routine = routine });
		Coroutine Run (Coroutine c)
		{
			c.owner = this;
			Engine.coroutines.Add (c);
			c.Step ();
			return c;
		}
		public void StopCoroutine (string methodName)
		{
			foreach (var c in Engine.coroutines.Where (c => c.owner == this && c.name == methodName))
				c.done = true;
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal double until;
		internal bool done;
		internal void Step ()
		{
			if (!routine.MoveNext ())
				done = true;
			else
				until = Engine.now + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
		}
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public class Camera : Component {
		// Screen and world share one plane.
		public Ray ScreenPointToRay (Vector3 position) => new Ray { origin = position };
	}

	public class Collider : Component { }
	public class SpriteRenderer : Component { }
	public class TextMesh : Component { public string text; }
	public class AudioClip : Object { }

	public class AudioSource : Component {
		public void PlayOneShot (AudioClip clip) => Console.WriteLine ("sound " + clip.name);
	}

	public class AnimationState { public float speed = 1; }

	public class Animation : Component {
		public string playing;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();
		public AnimationState this [string clip] {
			get {
				if (!states.ContainsKey (clip))
					states [clip] = new AnimationState ();
				return states [clip];
			}
		}
		public void Play (string clip) => playing = clip;
		public void Stop (string clip) { if (playing == clip) playing = null; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		/// <summary>
		/// Prints every digit of each float, unlike Unity, which rounds to a few decimals.
		/// </summary>
		public override string ToString () => "(" + x + ", " + y + ", " + z + ")";
	}

	public struct Ray { public Vector3 origin; }
	public struct RaycastHit { public Collider collider; }
	public struct Touch { }

	public static class Physics {
		// Hits the nearest (lowest z) active collider whose box, localPosition ± localScale/2, holds the point.
		public static bool Raycast (Ray ray, out RaycastHit hit)
		{
			Vector3 p = ray.origin;
			hit = new RaycastHit {
				collider = Engine.objects.Where (o => o.activeInHierarchy && o.GetComponent<Collider> () != null)
					.Select (o => o.transform)
					.Where (t => Math.Abs (p.x - t.localPosition.x) <= t.localScale.x / 2 && Math.Abs (p.y - t.localPosition.y) <= t.localScale.y / 2)
					.OrderBy (t => t.localPosition.z).FirstOrDefault ()?.GetComponent<Collider> ()
			};
			return hit.collider != null;
		}
	}

	public static class Input {
		public static Vector3 mousePosition;
		public static bool down, up;
		public static bool GetMouseButtonDown (int button) => button == 0 && down;
		public static bool GetMouseButtonUp (int button) => button == 0 && up;
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory and Engine.Reset clears them, unlike Unity, which keeps them
		/// between runs.
		/// </summary>
		public static SortedDictionary<string, object> values = new SortedDictionary<string, object> ();
		public static int GetInt (string key) => values.TryGetValue (key, out object v) && v is int i ? i : 0;
		public static float GetFloat (string key) => values.TryGetValue (key, out object v) && v is float f ? f : 0f;
		public static void SetInt (string key, int value) => values [key] = value;
		public static void SetFloat (string key, float value) => values [key] = value;
		public static void SetString (string key, string value) => values [key] = value;
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public enum RuntimePlatform { WindowsEditor }
	public enum ScreenOrientation { AutoRotation }

	public static class Screen {
		/// <summary>
		/// These are plain settable fields here; in Unity, width and height are read-only and come
		/// from the display.
		/// </summary>
		public static int width = 800, height = 480;
		public static ScreenOrientation orientation;
	}

	public static class Application {
		// Plays as the editor's play mode does.
		public static RuntimePlatform platform => RuntimePlatform.WindowsEditor;
		public static int loadedLevel => Engine.level;
		public static void LoadLevel (string name) => Engine.pending = name;
		public static void LoadLevel (int index) => Engine.pending = Engine.levels [index];
	}
}
