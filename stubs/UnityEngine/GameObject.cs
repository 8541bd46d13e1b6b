// Stand-in for the Unity engine: GameObject, with its components, activity and messages. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active_self = true;
		internal bool keep_on_load;
		internal bool is_asset;
		public int layer;
		/// <summary>
		/// Any string is taken as a tag here, unlike Unity, which throws when a tag not defined in
		/// the project is set.
		/// </summary>
		public string tag = "Untagged";
		Transform t;

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			t = new Transform();
			t.Attach(this);
			components.Add(t);
			Engine.Register(this);
			foreach (Type ty in types) AddComponent(ty);
		}

		public Transform transform { get { return t; } }

		public bool activeSelf { get { return active_self; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform p = t; p != null; p = p.parent)
					if (!p.gameObject.active_self) return false;
				return !destroyed;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (active_self == value) return;
			List<GameObject> tree = Subtree();
			List<bool> was = tree.ConvertAll(g => g.activeInHierarchy);
			active_self = value;
			Engine.ActivityChanged(tree, was);
		}

		public void SetActiveRecursively(bool value)
		{
			List<GameObject> tree = Subtree();
			List<bool> was = tree.ConvertAll(g => g.activeInHierarchy);
			foreach (GameObject g in tree) g.active_self = value;
			Engine.ActivityChanged(tree, was);
		}

		internal List<GameObject> Subtree()
		{
			List<GameObject> list = new List<GameObject>();
			Collect(t, list);
			return list;
		}
		static void Collect(Transform tr, List<GameObject> list)
		{
			list.Add(tr.gameObject);
			for (int i = 0; i != tr.childCount; i++) Collect(tr.GetChild(i), list);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			// Only the first type of each RequireComponent is added here; Unity adds every type
			// the attribute names.
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type);
			c.Attach(this);
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return t.GetComponentsInChildren<T>(includeInactive); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Messages.Broadcast(this, methodName, null, false, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Messages.Broadcast(this, methodName, value, true, options); }

		// Finds an active object by name, or by a path of names separated by '/'.
		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.name != path[path.Length - 1] || !go.activeInHierarchy) continue;
				Transform p = go.transform;
				bool ok = true;
				for (int i = path.Length - 2; i >= 0 && ok; i--)
				{
					p = p.parent;
					ok = p != null && p.name == path[i];
				}
				if (ok) return go;
			}
			return null;
		}
	}
}
