// Stand-in for the Unity engine: the player loop that the start drives (scene loads, script calls,
// Invoke, coroutines, animations, destroys). Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// Builders of the scenes, by name; the start fills this table.
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static string LoadedScene { get; private set; }
		public static bool Quitted { get; private set; }
		public static int Exceptions { get; private set; }
		public const float FrameTime = 1f / 30f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour who, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<(Object what, float at)> to_destroy = new List<(Object, float)>();
		static bool loading;
		static string pending_level;

		// Forgets every object and all engine state; PlayerPrefs are read again from the data folder.
		public static void Reset(string dataPath)
		{
			objects.Clear(); scripts.Clear(); coroutines.Clear(); invokes.Clear(); to_destroy.Clear();
			pending_level = null; loading = false; Quitted = false; LoadedScene = null; Exceptions = 0;
			Application.persistentDataPath = dataPath;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			RenderTexture.active = null;
			PlayerPrefs.Load();
		}

		public static IEnumerable<GameObject> SceneObjects() { return objects.ToArray(); }

		internal static void Register(GameObject go) { objects.Add(go); }

		// Makes a hierarchy an asset that is not in the scene, as a prefab is.
		public static void MakePrefab(GameObject go)
		{
			foreach (GameObject g in go.Subtree())
			{
				g.is_asset = true;
				objects.Remove(g);
				foreach (Component c in g.components) if (c is MonoBehaviour mb) scripts.Remove(mb);
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			if (c.gameObject.is_asset) return;
			scripts.Add(mb);
			if (!loading && c.gameObject.activeInHierarchy) Wake(mb);
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.isActiveAndEnabled && !mb.enabled_called)
			{
				mb.enabled_called = true;
				Call(mb, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (!mb.enabled_called) return;
			mb.enabled_called = false;
			Call(mb, "OnDisable");
		}

		internal static void ActivityChanged(List<GameObject> tree, List<bool> was)
		{
			if (loading) return;
			for (int i = 0; i != tree.Count; i++)
			{
				bool now = tree[i].activeInHierarchy;
				if (now == was[i] || tree[i].is_asset) continue;
				foreach (Component c in tree[i].components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					if (now) Wake(mb);
					else { Sleep(mb); StopCoroutines(mb, null); }
				}
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb, bool was)
		{
			if (loading || mb.gameObject.is_asset || !mb.gameObject.activeInHierarchy) return;
			if (mb.isActiveAndEnabled) Wake(mb); else Sleep(mb);
		}

		// Builds a scene by name: its objects get their fields first and Awake once all are built.
		public static bool LoadScene(string name)
		{
			if (!Scenes.TryGetValue(name, out Action build))
			{
				System.Console.WriteLine("Scene '" + name + "' holds no code of this project and can't be loaded here.");
				return false;
			}
			LoadedScene = name;
			int first = objects.Count;
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb && !mb.destroyed) Wake(mb);
			return true;
		}

		internal static void LoadLevel(string name)
		{
			if (!Scenes.ContainsKey(name))
			{
				System.Console.WriteLine("Scene '" + name + "' holds no code of this project and can't be loaded here.");
				return;
			}
			pending_level = name;
		}

		// One frame of the player: Start, Update, Invoke, coroutines, animations, LateUpdate, OnGUI, end of frame.
		public static void Frame()
		{
			// Each frame moves the clock by the fixed FrameTime of 1/30 s, whatever
			// Application.targetFrameRate holds; in Unity the step is the measured length of the
			// frame.
			Time.Advance(FrameTime);
			foreach (MonoBehaviour mb in scripts.ToArray())
				if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
				{
					mb.started = true;
					object r = Call(mb, "Start");
					if (r is IEnumerator e) StartCoroutine(mb, e, null);
				}
			CallAll("Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (Animation a in Object.FindObjectsOfType(typeof(Animation)))
				if (a.enabled) Guard(a, () => a.Advance(Time.deltaTime));
			CallAll("LateUpdate");
			GUI.BeginFrame();
			// OnGUI runs once per frame here; Unity calls it several times a frame, once for each
			// GUI event such as layout, repaint and input.
			CallAll("OnGUI");
			GUI.EndFrame();
			RunCoroutines(true);
			EndOfFrame();
			Input.NextFrame();
		}

		static void CallAll(string method)
		{
			foreach (MonoBehaviour mb in scripts.ToArray())
				if (mb.started && mb.isActiveAndEnabled) Call(mb, method);
		}

		static object Call(MonoBehaviour mb, string method, object arg = null, bool has_arg = false)
		{
			MethodInfo m = Messages.Find(mb.GetType(), method);
			if (m == null) return null;
			object r = null;
			Guard(mb, () => r = Messages.Call(mb, m, arg, has_arg));
			return r;
		}

		// A script's exception is printed and the frame goes on, as in the engine.
		internal static void Guard(Object who, Action a)
		{
			try { a(); }
			catch (Exception e)
			{
				Exceptions++;
				System.Console.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + who + ")\n" + e.StackTrace);
			}
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in scripts.ToArray())
				if (mb.isActiveAndEnabled) Call(mb, "OnApplicationPause", paused, true);
			// A device writes the preferences when the app goes to the background.
			if (paused) PlayerPrefs.Save();
		}

		// A device sends the app to the background before it closes it.
		public static void Quit()
		{
			Pause(true);
			foreach (MonoBehaviour mb in scripts.ToArray())
				if (mb.isActiveAndEnabled) Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
			Quitted = true;
		}

		internal static void RequestQuit() { Quitted = true; }

		// Runs a [ContextMenu] item of a component, as the editor does.
		public static bool RunContextMenu(GameObject go, string item)
		{
			foreach (Component c in go.components)
				for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						foreach (ContextMenu cm in m.GetCustomAttributes(typeof(ContextMenu), false))
							if (cm.menuItem == item)
							{
								Guard(c, () => Messages.Call(c, m, null, false));
								return true;
							}
			return false;
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
		{
			invokes.Add((mb, method, Time.time + delay));
		}
		internal static void CancelInvokes(MonoBehaviour mb)
		{
			invokes.RemoveAll(i => i.who == mb);
		}
		static void RunInvokes()
		{
			foreach (var inv in invokes.ToArray())
			{
				if (inv.at > Time.time + 0.0001f || !invokes.Contains(inv)) continue;
				invokes.Remove(inv);
				if (!inv.who) continue;
				if (inv.who.gameObject.activeInHierarchy) Call(inv.who, inv.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e, string method)
		{
			Coroutine co = new Coroutine { owner = mb, method = method };
			if (e == null) { co.done = true; return co; }
			co.stack.Push(e);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, string method)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)mb && (method == null || co.method == method))
				{
					co.done = true;
					coroutines.Remove(co);
				}
		}

		static bool Ready(Coroutine co, bool end_of_frame)
		{
			object w = co.waiting;
			if (w is WaitForEndOfFrame) return end_of_frame;
			if (end_of_frame) return false;
			if (w == null) return true;
			if (w is WWW www) return www.isDone;
			if (w is Coroutine inner) return inner.done;
			return true;
		}

		static void RunCoroutines(bool end_of_frame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				if (Ready(co, end_of_frame)) Step(co);
			}
		}

		static void Step(Coroutine co)
		{
			Guard(co.owner, () =>
			{
				while (co.stack.Count > 0)
				{
					IEnumerator e = co.stack.Peek();
					if (!e.MoveNext()) { co.stack.Pop(); continue; }
					object y = e.Current;
					if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
					co.waiting = y;
					return;
				}
				co.done = true;
				coroutines.Remove(co);
			});
			if (!co.done && co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
		}

		internal static void ScheduleDestroy(Object o, float delay)
		{
			to_destroy.Add((o, Time.time + delay));
		}

		static void EndOfFrame()
		{
			foreach (var d in to_destroy.ToArray())
				if (d.at <= Time.time + 0.0001f)
				{
					to_destroy.Remove(d);
					if (d.what) DestroyNow(d.what);
				}
			if (pending_level != null)
			{
				string level = pending_level;
				pending_level = null;
				foreach (GameObject go in objects.ToArray())
					if (go && go.transform.parent == null && !go.keep_on_load) DestroyNow(go);
				to_destroy.Clear();
				LoadScene(level);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o is GameObject go)
			{
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				List<GameObject> tree = go.Subtree();
				foreach (GameObject g in tree)
					foreach (Component c in g.components)
						if (c is MonoBehaviour mb && mb.awoken)
						{
							Sleep(mb);
							Call(mb, "OnDestroy");
						}
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components) Forget(c);
					g.destroyed = true;
					objects.Remove(g);
				}
			}
			else if (o is Component c)
			{
				// Destroying a Transform is ignored silently here; Unity refuses it with an error
				// telling to destroy the GameObject instead.
				if (c is Transform) return;
				if (c is MonoBehaviour mb && mb.awoken)
				{
					Sleep(mb);
					Call(mb, "OnDestroy");
				}
				Forget(c);
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				scripts.Remove(mb);
				StopCoroutines(mb, null);
				CancelInvokes(mb);
			}
		}
	}
}
