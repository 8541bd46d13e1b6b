// Stand-in for the Unity engine: the base object, its attributes and shared enums. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int next_id = 1;
		int instance_id = next_id++;
		string object_name = string.Empty;
		internal bool destroyed;

		public string name { get { return NameOf(); } set { SetName(value); } }
		internal virtual string NameOf() { return object_name; }
		internal virtual void SetName(string n) { object_name = n; }

		// A destroyed object, like a missing one, counts as null and false.
		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && Dead(this)); }
		public override int GetHashCode() { return instance_id; }
		/// <summary>
		/// Gives only the short type name, as in "Cube (GameObject)"; Unity's ToString uses the
		/// full name, as in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// The copy that Instantiate makes of a plain asset; meshes override it to copy their arrays.
		protected internal virtual Object CloneObject()
		{
			Object o = (Object)MemberwiseClone();
			o.instance_id = next_id++;
			return o;
		}

		public static void Destroy(Object o) { Destroy(o, 0f); }
		public static void Destroy(Object o, float t) { if (!Dead(o)) Engine.ScheduleDestroy(o, t); }
		public static void DestroyImmediate(Object o) { if (!Dead(o)) Engine.DestroyNow(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			// The root is marked even when a child is passed; Unity applies DontDestroyOnLoad only
			// to root objects and warns for the others.
			if (go != null) go.transform.root.gameObject.keep_on_load = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original); }

		// Only objects of active GameObjects are found, as in Unity; the array has the asked type.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i != found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class ContextMenu : Attribute
	{
		public readonly string menuItem;
		public ContextMenu(string itemName) { menuItem = itemName; }
	}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// Only the one-type form exists here; Unity's RequireComponent also takes two or three
		/// types, into m_Type1 and m_Type2.
		/// </summary>
		public Type m_Type0;
		public RequireComponent(Type type) { m_Type0 = type; }
	}
	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
}
