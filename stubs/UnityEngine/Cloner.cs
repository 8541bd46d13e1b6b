// Stand-in for the Unity engine: Instantiate's deep copy of a GameObject tree. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Copies the GameObject tree, then copies component fields with references into the tree
	/// pointed at the copy, then wakes the copied scripts.
	/// </summary>
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original)
		{
			if (original is GameObject go) return CloneTree(go, null);
			if (original is Component c)
			{
				Dictionary<object, object> map = new Dictionary<object, object>();
				CloneTree(c.gameObject, map);
				return (Object)map[c];
			}
			return original.CloneObject();
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			map = map ?? new Dictionary<object, object>();
			List<(Component from, Component to)> made = new List<(Component, Component)>();
			GameObject root = CopyObject(source, null, map, made);
			root.name = source.name + "(Clone)";
			foreach (var pair in made) CopyFields(pair.from, pair.to, map);
			// Scripts of the copy wake once the whole copy exists.
			foreach (var pair in made)
				if (pair.to is MonoBehaviour mb) Engine.ComponentAdded(mb);
			return root;
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> made)
		{
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.active_self = source.active_self;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType());
				nc.Attach(copy);
				copy.components.Add(nc);
				map[c] = nc;
				made.Add((c, nc));
			}
			for (int i = 0; i != source.transform.childCount; i++)
				CopyObject(source.transform.GetChild(i).gameObject, copy.transform, map, made);
			return copy;
		}

		static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engine_type = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsLiteral || f.IsInitOnly && !engine_type) continue;
					if (!engine_type && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
					f.SetValue(copy, CopyValue(f.GetValue(source), map, engine_type));
				}
			}
			if (copy is Animation a) a.CopyClips((Animation)source);
		}

		// References into the copied tree point into the copy; assets stay shared; lists and
		// serializable classes are copied.
		static object CopyValue(object v, Dictionary<object, object> map, bool engine_type)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			// Delegates keep the same reference, unlike Unity, which does not serialize them, so a
			// copy here can keep handlers bound to the original.
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || v is Delegate) return v;
			if (v is Array arr)
			{
				Array na = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i != arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map, engine_type), i);
				return na;
			}
			if (v is IList list && t.IsGenericType)
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in list) nl.Add(CopyValue(e, map, engine_type));
				return nl;
			}
			// A script field of a non-serializable class becomes null, unlike Unity, where it
			// keeps the value the new instance set.
			if (!engine_type && !t.IsSerializable) return null;
			if (engine_type && !t.IsSerializable) return v;
			object copy = Activator.CreateInstance(t);
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(Flags))
					if (!f.IsLiteral && !f.IsInitOnly && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
						f.SetValue(copy, CopyValue(f.GetValue(v), map, engine_type));
			return copy;
		}
	}
}
