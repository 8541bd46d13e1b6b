// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour, coroutines and messages. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject go;
		internal virtual void Attach(GameObject owner) { go = owner; }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		internal override string NameOf() { return go != null ? go.name : base.NameOf(); }
		internal override void SetName(string n) { if (go != null) go.name = n; else base.SetName(n); }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			foreach (GameObject g in go.Subtree())
				if (includeInactive || g.activeInHierarchy)
					foreach (Component c in g.components)
						if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
			return list.ToArray();
		}

		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { go.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				bool was = isActiveAndEnabled;
				m_Enabled = value;
				if (this is MonoBehaviour mb) Engine.EnabledChanged(mb, was);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy && !destroyed; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabled_called;

		public static void print(object message) { Debug.Log(message); }

		/// <summary>
		/// Asking for a method the script lacks is dropped silently here when its time comes, while
		/// Unity logs an error that the Invoke couldn't be called.
		/// </summary>
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator e = (IEnumerator)Messages.Call(this, m, value, value != null);
			return Engine.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waiting;
		internal bool done;
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// Calls a script method by name, private ones included, as Unity's messages do.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static MethodInfo Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
			MethodInfo m = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(Flags))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethod) { m = mi; break; }
			cache[(type, name)] = m;
			return m;
		}

		// An argument is passed when the method takes one and dropped when it takes none.
		internal static object Call(object target, MethodInfo m, object value, bool has_value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (has_value && value != null && !pt.IsInstanceOfType(value) && value is IConvertible && typeof(IConvertible).IsAssignableFrom(pt))
					value = Convert.ChangeType(value, pt);
				args[0] = has_value && (value == null || pt.IsInstanceOfType(value)) ? value : (pt.IsValueType ? Activator.CreateInstance(pt) : null);
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		internal static bool Send(GameObject go, string method, object value, bool has_value, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.destroyed) continue;
					MethodInfo m = Find(c.GetType(), method);
					if (m == null) continue;
					received = true;
					Engine.Guard(c, () => Call(c, m, value, has_value));
				}
			if (!received && options == SendMessageOptions.RequireReceiver && go.activeInHierarchy)
				Debug.LogError("SendMessage " + method + " has no receiver!");
			return received;
		}

		internal static void Broadcast(GameObject go, string method, object value, bool has_value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in go.Subtree())
				if (g.activeInHierarchy)
					received |= Send(g, method, value, has_value, SendMessageOptions.DontRequireReceiver);
			if (!received && options == SendMessageOptions.RequireReceiver && go.activeInHierarchy)
				Debug.LogError("BroadcastMessage " + method + " has no receiver!");
		}
	}
}
