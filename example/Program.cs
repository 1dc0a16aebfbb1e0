using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Does the engine's part: builds the level in code and plays it from commands read one a line.
public static class Program {
	public static void Main ()
	{
		Run (Console.In);
	}

	public static void Run (TextReader input)
	{
		// Float parsing and printing then use '.' on any machine; the setting stays on the thread
		// after Run returns.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset ();
		Engine.scenes ["Race"] = BuildLevel;
		Engine.Load ("Race");
		string line;
		while ((line = input.ReadLine ()) != null) {
			string[] a = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0)
				continue;
			try {
				Command (a);
			} catch (Exception e) {
				// Scripts are reached through reflection (Engine.Call), which wraps what they
				// throw, so the inner exception carries the script's own message.
				Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	static void Command (string[] a)
	{
		switch (a [0]) {
		case "pref":
			// The words after the key are joined again, so a string value may hold spaces. An int
			// is tried first: "10" stays an int and "10.0" becomes the float 10. A word such as
			// "NaN" parses as a float but has no '.', so it is kept as a string.
			string value = string.Join (" ", a.Skip (2));
			if (int.TryParse (value, out int i))
				PlayerPrefs.SetInt (a [1], i);
			else if (value.Contains ('.') && float.TryParse (value, out float f))
				PlayerPrefs.SetFloat (a [1], f);
			else
				PlayerPrefs.SetString (a [1], value);
			break;
		case "prefs":
			foreach (var p in PlayerPrefs.values)
				Console.WriteLine (p.Key + "=" + p.Value);
			break;
		case "screen":
			Screen.width = int.Parse (a [1]);
			Screen.height = int.Parse (a [2]);
			break;
		case "wait":
			// Runs 0.1 s frames until the request is used up; the 1e-4 slack absorbs rounding, and
			// a remainder rounds up, so "wait 0.25" and "wait 0.3" both run three frames.
			for (double t = float.Parse (a [1]); t > 1e-4; t -= 0.1)
				Engine.Frame (0.1f);
			break;
		case "click":
		case "down":
			// The pointer goes to the object's own position, so the raycast hits it unless a
			// collider with a lower z overlaps there. Engine.Frame clears down and up, so a press
			// lasts one frame. A click adds a second frame for the release, and "up" releases
			// wherever the pointer last was.
			Input.mousePosition = Find (a [1]).transform.localPosition;
			Input.down = true;
			Engine.Frame (0.1f);
			if (a [0] == "down")
				break;
			goto case "up";
		case "up":
			Input.up = true;
			Engine.Frame (0.1f);
			break;
		case "crash":
			var hud = Find ("hud").GetComponent<HudCameraScript> ();
			hud.StartCoroutine (hud.WaitAndExecuteFunction (float.Parse (a [1])));
			Engine.Frame (0.1f);
			break;
		case "show":
			GameObject o = Find (a [1]);
			Console.WriteLine ("active=" + o.activeInHierarchy + "\nposition=" + o.transform.localPosition + "\nscale=" + o.transform.localScale);
			foreach (Component c in o.components) {
				if (c is TextMesh text)
					Console.WriteLine ("text=" + text.text);
				if (c is Animation animation && animation.playing != null)
					Console.WriteLine ("clip=" + animation.playing + "\nspeed=" + animation [animation.playing].speed);
				if (c is MonoBehaviour)
					foreach (FieldInfo field in c.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
						Console.WriteLine (field.Name + "=" + field.GetValue (c));
			}
			break;
		default:
			throw new Exception ("unknown command " + a [0]);
		}
	}

	/// <summary>
	/// Unlike GameObject.Find, this also finds inactive objects, so hidden dialogs can be shown.
	/// </summary>
	static GameObject Find (string name)
	{
		GameObject o = Engine.objects.Find (x => x.name == name);
		if (o == null)
			throw new Exception ("no object " + name);
		return o;
	}

	// A button: a collider at its own place, 60 wide; those in a dialog stand in front of the HUD.
	static GameObject Button (string name, float x, float y, GameObject dialog = null, string tag = "Untagged")
	{
		GameObject o = new GameObject (name) { tag = tag };
		o.transform.parent = dialog?.transform;
		// Dialog buttons at z -1 win the lowest-z raycast over plain buttons at 0 and the ground
		// at 10.
		o.transform.localPosition = new Vector3 (x, y, dialog == null ? 0 : -1);
		o.transform.localScale = new Vector3 (60, 60, 1);
		o.AddComponent<Collider> ();
		return o;
	}

	/// <summary>
	/// AddComponent runs each script's Awake at once, before the fields below are set; Start comes
	/// on the first Frame, when all of them are in place.
	/// </summary>
	public static void BuildLevel ()
	{
		GameObject hudObject = new GameObject ("hud");
		Camera hudCamera = hudObject.AddComponent<Camera> ();
		hudObject.AddComponent<AudioSource> ();
		HudCameraScript hud = hudObject.AddComponent<HudCameraScript> ();
		PauseMenuScript pause = hudObject.AddComponent<PauseMenuScript> ();

		// The ground is huge and farthest back at z 10, so it takes any press that lands on no
		// button.
		GameObject ground = Button ("ground", 400, 240);
		ground.transform.localPosition = new Vector3 (400, 240, 10);
		ground.transform.localScale = new Vector3 (100000, 100000, 1);
		GameObject pausedialog = new GameObject ("pausedialog");
		GameObject skipdialog = new GameObject ("skipdialog");
		hud.HudCamera = pause.HudCamera = hudCamera;
		pause.pausebutton = Button ("pause", 760, 440);
		Button ("skipLevel", 680, 440);
		Button ("cam", 600, 440, null, "cam");
		hud.raceButton = Button ("race", 720, 60, null, "race");
		Button ("resume-01", 400, 320, pausedialog);
		Button ("menu-01", 400, 240, pausedialog);
		Button ("restart-01", 400, 160, pausedialog);
		Button ("SKipyes", 340, 240, skipdialog);
		Button ("Skipno", 460, 240, skipdialog);
		pause.batterylowIndicator = Button ("batterylowIndicator", 40, 440);
		pause.joystick = Button ("joystick", 80, 80);
		pause.pausedialog = pausedialog;
		pause.skipdialog = skipdialog;
		// While a dialog is inactive its buttons are inactive in the hierarchy, so the raycast
		// skips them until a script shows the dialog.
		pausedialog.SetActive (false);
		skipdialog.SetActive (false);
		pause.adio = new AudioClip { name = "click" };
		pause.coinsound = new AudioClip { name = "coin" };
		pause.refilsound = new AudioClip { name = "refil" };
		pause.lowbatterysound = new AudioClip { name = "lowbattery" };

		Transform canvas = new GameObject ("WelbeVel_ha_Canvas").transform;
		new GameObject ("panel").transform.parent = canvas;
		GameObject loading = new GameObject ("loading");
		loading.transform.parent = canvas;
		loading.SetActive (false);

		GameObject animal = new GameObject ("animal");
		animal.AddComponent<Animation> ();
		animal.AddComponent<animalrun> ();
		GameObject label = new GameObject ("label");
		label.AddComponent<jumpcount> ().jumpoo = label.AddComponent<TextMesh> ();
		GameObject sprite = new GameObject ("sprite");
		sprite.transform.localPosition = new Vector3 (100, 50, 0);
		sprite.transform.localScale = new Vector3 (2, 1, 1);
		sprite.AddComponent<SpriteRenderer> ();
		sprite.AddComponent<Multires> ();
	}
}
