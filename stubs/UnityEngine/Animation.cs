// Stand-in for the Unity engine: legacy animation clips with a length, events sent like SendMessage and
// float curves bound to a field. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Advance moves each playing clip on by a time step: it fires the clip's events, samples its
	/// curves onto fields, and stops or wraps it at its end.
	/// </summary>
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1) { return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1)); }

		// Straight lines between the keys, held flat outside them.
		public float Evaluate(float t)
		{
			// Keys are joined by straight lines and their tangents are ignored, unlike Unity,
			// which draws a Hermite curve through the tangents. Keys made with Keyframe(time,
			// value) ease flat at each key in Unity but give a straight line here.
			if (keys == null || keys.Length == 0) return 0f;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time)
				{
					float span = keys[i].time - keys[i - 1].time;
					float f = span > 0f ? (t - keys[i - 1].time) / span : 1f;
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * f;
				}
			return keys[keys.Length - 1].value;
		}
	}

	public class AnimationEvent
	{
		public string functionName;
		public float time;
		public AnimationEvent(string functionName, float time) { this.functionName = functionName; this.time = time; }
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		internal readonly List<(string path, Type type, string property, AnimationCurve curve)> curves = new List<(string, Type, string, AnimationCurve)>();

		/// <summary>
		/// Unity's AnimationClip has no such constructor and works out its read-only length from
		/// its curves; here the length is whatever number is given.
		/// </summary>
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }

		public void AddEvent(AnimationEvent e) { events.Add(e); events.Sort((a, b) => a.time.CompareTo(b.time)); }
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves.Add((relativePath, type, propertyName, curve));
		}
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time;
		public float speed = 1f;
		public WrapMode wrapMode;
		public bool enabled;
		internal int generation;
		internal bool fresh;
		public float normalizedTime
		{
			get { return clip.length > 0f ? time / clip.length : 0f; }
			set { time = value * clip.length; }
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public void AddClip(AnimationClip c, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { clip = c, name = newName, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode });
			if (clip == null) clip = c;
		}

		public bool Play() { return clip != null && Play(this[clip.name] != null ? clip.name : states[0].name); }

		// Other clips stop; a clip already playing is not rewound.
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) { Debug.Log("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in states) if (o != s && o.enabled) Rewind(o);
			if (!s.enabled) { s.enabled = true; s.fresh = true; s.generation++; }
			return true;
		}

		public void Stop() { foreach (AnimationState s in states) Rewind(s); }
		static void Rewind(AnimationState s) { s.enabled = false; s.time = 0f; s.generation++; }

		internal void CopyClips(Animation source)
		{
			states.Clear();
			foreach (AnimationState s in source.states) states.Add(new AnimationState { clip = s.clip, name = s.name, wrapMode = s.wrapMode, speed = s.speed });
		}

		// Moves the playing clips on by dt: their curves, their events, their end.
		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				int gen = s.generation;
				float from = s.time, to = s.time + dt * s.speed, len = s.clip.length;
				bool once = s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default;
				bool loop = s.wrapMode == WrapMode.Loop && len > 0f;
				float end = loop || s.wrapMode == WrapMode.ClampForever ? to : Math.Min(to, len);
				foreach (AnimationEvent e in s.clip.events.ToArray())
				{
					float et = e.time;
					bool hit = (s.fresh ? et >= from : et > from) && et <= end;
					if (loop && !hit && to >= len) hit = (et + len > from) && (et + len <= to);
					if (!hit) continue;
					// An event that no component handles is dropped silently and gets no
					// parameter, unlike Unity, which logs an error for an event with no receiver.
					Messages.Send(gameObject, e.functionName, null, false, SendMessageOptions.DontRequireReceiver);
					if (s.generation != gen || !s.enabled || destroyed) break;
				}
				if (s.generation != gen || !s.enabled) continue;
				s.fresh = false;
				s.time = loop ? to % len : to;
				Sample(s, loop ? s.time : Math.Min(s.time, len));
				if (once && to >= len) { s.enabled = false; s.time = 0f; s.generation++; }
			}
		}

		void Sample(AnimationState s, float t)
		{
			foreach (var c in s.clip.curves)
			{
				Transform target = c.path.Length == 0 ? transform : transform.Find(c.path);
				if (target == null) continue;
				object comp = c.type == typeof(GameObject) ? (object)target.gameObject : target.GetComponent(c.type);
				if (comp == null) continue;
				SetValue(comp, c.property, c.curve.Evaluate(t));
			}
		}

		// Sets a float field or property, or one axis of a Vector3 one ("localPosition.x").
		static void SetValue(object target, string property, float v)
		{
			const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			string[] parts = property.Split('.');
			Type t = target.GetType();
			FieldInfo f = t.GetField(parts[0], F);
			PropertyInfo p = f == null ? t.GetProperty(parts[0], F) : null;
			if (parts.Length == 1)
			{
				if (f != null) f.SetValue(target, v); else p?.SetValue(target, v);
				return;
			}
			Vector3 vec = (Vector3)(f != null ? f.GetValue(target) : p.GetValue(target));
			if (parts[1] == "x") vec.x = v; else if (parts[1] == "y") vec.y = v; else vec.z = v;
			if (f != null) f.SetValue(target, vec); else p.SetValue(target, vec);
		}
	}
}
