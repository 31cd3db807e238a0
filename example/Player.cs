// The host's part: what the Unity player does for the game's scripts. It loads the scene, runs the player loop at 30 frames a
// second of game time and turns a player's input into NGUI clicks, uGUI button clicks and touches. The example's commands and
// the tests both drive the game through this class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class Player
{
	public const float FrameTime = 1f / 30f;
	bool closed;

	/// <summary>Loads the scene with PlayerPrefs kept in the given file.</summary>
	public Player(string prefsFile, int? seed = null)
	{
		NewProcess();
		PlayerPrefs.File = prefsFile;
		if (seed.HasValue) Host.Seed(seed.Value);
		Host.QuitRequested = false;
		Host.LoadLevel(Scene.Level, Scene.Build);
		Frame();
	}

	/// <summary>The game's static fields start over, as in a new process of the player.</summary>
	static Dictionary<System.Reflection.FieldInfo, object> statics;

	static void NewProcess()
	{
		if (statics == null)
		{
			statics = new Dictionary<System.Reflection.FieldInfo, object>();
			foreach (Type t in typeof(mainInterface).Assembly.GetTypes())
				if (!t.IsGenericTypeDefinition && !t.Name.StartsWith("<"))
					foreach (var f in t.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
						if (!f.IsLiteral && !f.IsInitOnly) statics[f] = f.GetValue(null);
		}
		foreach (var s in statics) s.Key.SetValue(null, s.Value);
		AudioListener.volume = 1f;
		Host.Errors.Clear();
		Host.Log.Clear();
	}

	public bool Quit { get { return Host.QuitRequested; } }

	public void Frame(params Touch[] touches)
	{
		Host.touches = touches;
		Host.Frame(FrameTime);
		Host.touches = new Touch[0];
	}

	public void Wait(float seconds)
	{
		for (float t = 0; t < seconds && !Quit; t += FrameTime) Frame();
	}

	/// <summary>The active object whose name, or end of path, is the given one: the newest if several, or the Nth with "PATH#N".</summary>
	public GameObject Find(string path)
	{
		int n = 0, hash = path.LastIndexOf('#');
		if (hash > 0 && int.TryParse(path.Substring(hash + 1), out n)) path = path.Substring(0, hash);
		var all = Host.SceneObjects().Where(g => g.activeInHierarchy && (Path(g) == path || Path(g).EndsWith("/" + path))).ToList();
		return n > 0 ? all.ElementAtOrDefault(n - 1) : all.LastOrDefault();
	}

	/// <summary>Clicks an object, after a frame (what the player sees has started), in the next frame after the Updates, then a frame to show the result:
	/// NGUI gets OnPress(true), OnPress(false) and OnClick, a uGUI button runs its click.</summary>
	public bool Click(string path)
	{
		Frame();
		GameObject g = Find(path);
		if (g == null) return false;
		UnityEngine.UI.Button b = g.GetComponent<UnityEngine.UI.Button>();
		Host.input = () =>
		{
			if (b) b.Click();
			else
			{
				g.SendMessage("OnPress", true);
				g.SendMessage("OnPress", false);
				g.SendMessage("OnClick");
			}
		};
		Frame();
		Frame();
		return true;
	}

	/// <summary>A touch at a screen point, ended the next frame.</summary>
	public void Tap(float x, float y)
	{
		var p = new Vector2(x, y);
		Frame(new Touch { position = p, phase = TouchPhase.Began });
		Frame(new Touch { position = p, phase = TouchPhase.Ended });
		Frame();
	}

	/// <summary>A tap on a world object where the screen shows it.</summary>
	public bool TapOn(string path)
	{
		GameObject g = Find(path);
		if (g == null) return false;
		Vector3 p = Camera.main.WorldToScreenPoint(g.transform.position);
		Tap(p.x, p.y);
		return true;
	}

	/// <summary>One finger moving from one point to another over a few frames.</summary>
	public void Drag(float x1, float y1, float x2, float y2)
	{
		const int steps = 10;
		Frame(new Touch { position = new Vector2(x1, y1), phase = TouchPhase.Began });
		for (int i = 1; i <= steps; i++)
		{
			var p = new Vector2(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
			Frame(new Touch { position = p, phase = TouchPhase.Moved });
		}
		Frame(new Touch { position = new Vector2(x2, y2), phase = TouchPhase.Ended });
		Frame();
	}

	/// <summary>Two fingers around a point whose distance goes from one value to another.</summary>
	public void Pinch(float x, float y, float from, float to)
	{
		const int steps = 10;
		for (int i = 0; i <= steps + 1; i++)
		{
			float d = (from + (to - from) * Math.Min(i, steps) / steps) / 2;
			TouchPhase phase = i == 0 ? TouchPhase.Began : i > steps ? TouchPhase.Ended : TouchPhase.Moved;
			Frame(new Touch { position = new Vector2(x - d, y), phase = phase, fingerId = 0 },
				new Touch { position = new Vector2(x + d, y), phase = phase, fingerId = 1 });
		}
		Frame();
	}

	/// <summary>Sends OnApplicationQuit, as the player does when it closes.</summary>
	public void Close()
	{
		if (closed) return;
		closed = true;
		Host.Broadcast("OnApplicationQuit");
		Host.QuitRequested = true;
	}

	public static string Path(GameObject g)
	{
		string p = g.name;
		for (Transform t = g.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
		return p;
	}

	/// <summary>Labels with their text, buttons, and world objects with a Renderer at their screen position.</summary>
	public string Screen()
	{
		var sb = new StringBuilder();
		Camera cam = Camera.main;
		foreach (GameObject g in Host.SceneObjects().Where(g => g.activeInHierarchy))
		{
			UILabel l = g.GetComponent<UILabel>();
			UnityEngine.UI.Text t = g.GetComponent<UnityEngine.UI.Text>();
			if (l && l.text != "") sb.AppendLine("label  " + Path(g) + ": " + l.text);
			if (t) sb.AppendLine("label  " + Path(g) + ": " + t.text);
			if (g.GetComponent<UnityEngine.UI.Button>() || g.GetComponent<NGUIButton>() || g.GetComponent<UICheckbox>())
			{
				UICheckbox c = g.GetComponent<UICheckbox>();
				UISprite sp = g.GetComponent<UISprite>();
				UnityEngine.UI.Image im = g.GetComponent<UnityEngine.UI.Image>();
				bool grey = (sp && sp.color == Color.grey) || (im && im.color == Color.grey);
				sb.AppendLine("button " + Path(g) + (c ? (c.isChecked ? " [x]" : " [ ]") : "") + (grey ? " (grey)" : ""));
			}
			else if (g.GetComponent<UISprite>())
			{
				// a sprite placed on a label (the calendar's icons and highlight) says which
				UILabel on = g.transform.parent == null ? null : g.transform.parent.GetComponentsInChildren<UILabel>()
					.FirstOrDefault(x => !x.transform.parent.GetComponent<UISprite>() && x.transform.localPosition == g.transform.localPosition && x.text != "" && g.transform.localPosition != Vector3.zero);
				sb.AppendLine("sprite " + Path(g) + " " + g.GetComponent<UISprite>().spriteName + (on ? " on " + on.text : ""));
			}
			if (g.GetComponent<Renderer>() && cam)
			{
				Vector3 s = cam.WorldToScreenPoint(g.transform.position);
				sb.AppendLine("world  " + Path(g) + " at " + (int)s.x + "," + (int)s.y);
			}
		}
		return sb.ToString();
	}
}
