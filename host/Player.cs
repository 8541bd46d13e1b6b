// The start's part of the engine's player: it sets up the device, builds the scenes, runs the frame loop
// and turns typed commands into the touches, keys and clicks the game reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Player
{
	Vector2? held;
	public bool Finished { get; private set; }

	// A new start: the game's static state as in a new process, the data folder's PlayerPrefs, the
	// device settings, then the scene "Pottery".
	public Player(string dataPath, bool online = false, SystemLanguage language = SystemLanguage.English, int seed = 1, string root = ".")
	{
		FreshStatics(typeof(GameMenu).Assembly, typeof(Engine).Assembly);
		Directory.CreateDirectory(dataPath);
		Engine.Reset(Path.GetFullPath(dataPath));
		// The root is the working folder, as the project's folder is the editor's: editor tools write under Assets/.
		root = Path.GetFullPath(root);
		Directory.SetCurrentDirectory(root);
		Resources.Root = Path.Combine(root, "Assets", "Resources");
		Pottery.Root = root;
		Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		Application.systemLanguage = language;
		UnityEngine.Random.seed = seed;
		Engine.Scenes["Pottery"] = Pottery.BuildScene;
		Engine.Scenes["Galeria"] = Galeria.BuildScene;
		Engine.LoadScene("Pottery");
	}

	static Dictionary<FieldInfo, object> pristine;

	// Static fields start over as in a new process: back to the values they had before the first
	// start of this process, and static collections emptied (arrays, being fixed tables, are kept).
	static void FreshStatics(params Assembly[] assemblies)
	{
		bool first = pristine == null;
		if (first) pristine = new Dictionary<FieldInfo, object>();
		foreach (Assembly a in assemblies)
			foreach (Type t in a.GetTypes())
			{
				if (t.IsGenericTypeDefinition) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral) continue;
					if (f.IsInitOnly) { object v = f.GetValue(null); (v as System.Collections.IDictionary)?.Clear(); if (!(v is Array)) (v as System.Collections.IList)?.Clear(); }
					else if (first) pristine[f] = f.GetValue(null);
					else f.SetValue(null, pristine[f]);
				}
			}
	}

	void Step(params Touch[] touches)
	{
		Input.SetTouches(touches);
		Engine.Frame();
		if (Engine.Quitted && !Finished)
		{
			Engine.Quit();
			Finished = true;
		}
	}

	static Touch T(Vector2 p, TouchPhase phase, Vector2 delta = default(Vector2))
	{
		return new Touch { fingerId = 0, position = p, phase = phase, deltaPosition = delta, tapCount = 1, deltaTime = Engine.FrameTime };
	}

	public void Wait(float seconds)
	{
		int n = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
		for (int i = 0; i != n && !Finished; i++)
		{
			if (held.HasValue) Step(T(held.Value, TouchPhase.Stationary));
			else Step();
		}
	}

	// Runs one typed command; returns false when it is not known.
	public bool Do(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		string rest = line.Trim().Substring(w[0].Length).Trim();
		switch (w[0])
		{
			case "tap":
				Vector2 p = Target(rest);
				Step(T(p, TouchPhase.Began));
				Step(T(p, TouchPhase.Ended));
				return true;
			case "drag":
				{
					int k = w.Length - 3;
					Vector2 from = Target(string.Join(" ", w, 1, k - 1));
					Vector2 d = new Vector2(F(w[k]), F(w[k + 1]));
					int n = Math.Max(1, (int)Math.Round(F(w[k + 2]) / Engine.FrameTime));
					Step(T(from, TouchPhase.Began));
					for (int i = 1; i <= n; i++) Step(T(from + d * ((float)i / n), TouchPhase.Moved, d / n));
					Step(T(from + d, TouchPhase.Ended));
					return true;
				}
			case "pinch":
				{
					// Two fingers on either side of the object, moving apart by SPREAD pixels (together when negative,
					// stopping 2 pixels apart: they never cross).
					int k = w.Length - 2;
					Vector2 c = Target(string.Join(" ", w, 1, k - 1));
					float spread = F(w[k]);
					int n = Math.Max(1, (int)Math.Round(F(w[k + 1]) / Engine.FrameTime));
					for (int i = 0; i <= n + 1; i++)
					{
						float half = Math.Max(1f, 30f + spread * 0.5f * Math.Min(i, n) / n);
						TouchPhase phase = i == 0 ? TouchPhase.Began : i > n ? TouchPhase.Ended : TouchPhase.Moved;
						Touch a = T(c - new Vector2(half, 0), phase), b = T(c + new Vector2(half, 0), phase);
						b.fingerId = 1;
						Step(a, b);
					}
					return true;
				}
			case "touch":
				held = new Vector2(F(w[1]), F(w[2]));
				Step(T(held.Value, TouchPhase.Began));
				return true;
			case "release":
				if (held.HasValue) Step(T(held.Value, TouchPhase.Ended));
				held = null;
				return true;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				Wait(0);
				return true;
			case "tilt":
				Input.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3]));
				return true;
			case "wait":
				Wait(F(w[1]));
				return true;
			case "type":
				UnityEngine.GUI.Type(int.Parse(w[1]), string.Join(" ", w, 2, w.Length - 2));
				Wait(0);
				return true;
			case "gui":
				UnityEngine.GUI.Click(rest);
				Wait(0);
				return true;
			case "menu":
				return Menu(w[1], string.Join(" ", w, 2, w.Length - 2));
			case "pause":
				Engine.Pause(true);
				return true;
			case "resume":
				Engine.Pause(false);
				return true;
			case "show":
				System.Console.Write(Show());
				return true;
			case "quit":
				Engine.Quit();
				Finished = true;
				return true;
		}
		return false;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	bool Menu(string objectName, string item)
	{
		foreach (GameObject go in Engine.SceneObjects())
			if (go.name == objectName && Engine.RunContextMenu(go, item))
			{
				System.Console.WriteLine("[editor] " + objectName + ": " + item);
				return true;
			}
		System.Console.WriteLine("[editor] no menu item '" + item + "' on " + objectName);
		return true;
	}

	// The screen point of the active object with that name, Buttons id or item name, in the camera
	// that shows it; it must be on the screen. "X Y" is that screen point.
	public static Vector2 Target(string name)
	{
		string[] xy = name.Split(' ');
		if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)) return new Vector2(x, F(xy[1]));
		foreach (GameObject go in Engine.SceneObjects())
		{
			// The catalogue's Materialy objects carry the item names but are never on the screen.
			if (!go.activeInHierarchy || go.GetComponent<Materialy>() != null || !Names(go).Contains(name)) continue;
			Vector3 p = ScreenPoint(go);
			if (p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height) return p;
		}
		throw new InvalidOperationException("nothing named '" + name + "' is on the screen");
	}

	static List<string> Names(GameObject go)
	{
		List<string> names = new List<string> { go.name };
		Button b = go.GetComponent<Button>();
		if (b != null) names.Add(b.ButtonID.ToString());
		WlatujacyButton wb = go.GetComponent<WlatujacyButton>();
		if (wb != null) names.Add(wb.ButtonId.ToString());
		MenuSelectorItem item = go.GetComponent<MenuSelectorItem>();
		if (item != null)
		{
			if (item.ButtonMode == SelectorButtonMode.CollectionItem) names.Add("Dzban" + item.saveID);
			else if (item.material != null) names.Add(item.material.name);
			else names.Add(item.Category.ToString());
		}
		return names;
	}

	static Vector3 ScreenPoint(GameObject go)
	{
		WlatujacyButton wb = go.GetComponent<WlatujacyButton>();
		Collider c = wb != null ? wb.colliders[2].collider : go.collider;
		Vector3 center = c != null ? c.bounds.center : go.renderer != null ? go.renderer.bounds.center : go.transform.position;
		bool gui = go.layer == Build.GuiLayer || go.layer == 11;
		Camera cam = gui ? Commons.instance.GUICamera : Camera.main;
		return cam.WorldToScreenPoint(center);
	}

	// The active page and the text of each active label on it.
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		MenuPage page = GameMenu.instance ? GameMenu.instance.AktywneMenu : GalleryMenu.instance ? GalleryMenu.instance.AktywneMenu : null;
		sb.Append("scene: ").Append(Engine.LoadedScene).Append("; page: ").Append(page != null ? page.name : "-").Append('\n');
		if (page != null)
		{
			foreach (TextMesh t in page.GetComponentsInChildren<TextMesh>())
				if (t.text.Length > 0) sb.Append("  ").Append(t.name).Append(": ").Append(t.text.Replace("\n", "\\n")).Append('\n');
			foreach (TextJustify t in page.GetComponentsInChildren<TextJustify>())
				if (!string.IsNullOrEmpty(t.text)) sb.Append("  ").Append(t.name).Append(": ").Append(t.text.Trim().Replace("\n", "\\n")).Append('\n');
		}
		return sb.ToString();
	}
}
