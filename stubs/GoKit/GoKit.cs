// Stand-in for the GoKit tween library: only what the game calls. Not GoKit's code.
// A tween moves a Transform's localScale to a given value over a number of seconds; a chain
// plays its tweens one after the other. A hidden runner object advances them every frame.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>How a tween's progress (0..1 of its time) maps to progress along its path.</summary>
public enum GoEaseType
{
	Linear,
	CubicIn,
	CubicOut,
}

/// <summary>What a tween changes: here only the target Transform's localScale.</summary>
public class GoTweenConfig
{
	internal bool hasScale;
	internal Vector3 scaleTo;
	internal GoEaseType easeType = GoEaseType.Linear;

	/// <summary>Moves the target's localScale to endValue.</summary>
	public GoTweenConfig scale(Vector3 endValue)
	{
		hasScale = true;
		scaleTo = endValue;
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}
}

/// <summary>Something that plays over frames: a single tween or a chain of them.</summary>
public abstract class AbstractGoTween
{
	private Action<AbstractGoTween> onComplete;
	internal bool isPlaying;

	/// <summary>Called once each time this tween (or chain) reaches its end.</summary>
	public void setOnCompleteHandler(Action<AbstractGoTween> onComplete)
	{
		this.onComplete = onComplete;
	}

	/// <summary>Starts playing from the beginning; does nothing while already playing.</summary>
	public void play()
	{
		if (isPlaying)
		{
			return;
		}
		rewind();
		isPlaying = true;
		GoKitRunner.Add(this);
	}

	/// <summary>Goes back to the beginning, before anything was read from the target.</summary>
	internal abstract void rewind();

	/// <summary>
	/// Advances by deltaTime seconds. Returns true once finished, with deltaTime set to the time
	/// left over after the end; returns false (deltaTime used up) while still running.
	/// </summary>
	internal abstract bool advance(ref float deltaTime);

	protected void fireComplete()
	{
		Action<AbstractGoTween> handler = onComplete;
		if (handler != null)
		{
			handler(this);
		}
	}
}

/// <summary>One tween of a Transform's localScale.</summary>
public class GoTween : AbstractGoTween
{
	private readonly object target;
	private readonly float duration;
	private readonly GoTweenConfig config;

	private bool started;
	private bool finished;
	private float elapsed;
	private Vector3 startScale;

	public GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config ?? new GoTweenConfig();
	}

	internal override void rewind()
	{
		started = false;
		finished = false;
		elapsed = 0f;
	}

	internal override bool advance(ref float deltaTime)
	{
		if (finished)
		{
			return true;
		}
		// A target that is missing, not a Transform, or destroyed (Unity's == null) ends the tween
		// where it is: nothing more is changed and the complete handler is not called.
		Transform transform = target as Transform;
		if (transform == null)
		{
			finished = true;
			return true;
		}
		if (!started)
		{
			started = true;
			elapsed = 0f;
			startScale = transform.localScale;
		}
		elapsed += deltaTime;
		if (duration <= 0f || elapsed >= duration)
		{
			deltaTime = duration > 0f ? elapsed - duration : deltaTime;
			finished = true;
			if (config.hasScale)
			{
				transform.localScale = config.scaleTo;
			}
			fireComplete();
			return true;
		}
		deltaTime = 0f;
		if (config.hasScale)
		{
			float k = Ease(config.easeType, elapsed / duration);
			Vector3 a = startScale;
			Vector3 b = config.scaleTo;
			transform.localScale = new Vector3(
				a.x + (b.x - a.x) * k,
				a.y + (b.y - a.y) * k,
				a.z + (b.z - a.z) * k);
		}
		return false;
	}

	private static float Ease(GoEaseType easeType, float t)
	{
		switch (easeType)
		{
			case GoEaseType.CubicIn:
				return t * t * t;
			case GoEaseType.CubicOut:
				float u = 1f - t;
				return 1f - u * u * u;
			default:
				return t;
		}
	}
}

/// <summary>Plays the appended tweens one after the other.</summary>
public class GoTweenChain : AbstractGoTween
{
	private readonly List<AbstractGoTween> items = new List<AbstractGoTween>();
	private int current;

	public GoTweenChain append(AbstractGoTween tween)
	{
		if (tween != null)
		{
			items.Add(tween);
		}
		return this;
	}

	internal override void rewind()
	{
		current = 0;
		foreach (AbstractGoTween item in items)
		{
			item.rewind();
		}
	}

	internal override bool advance(ref float deltaTime)
	{
		// Time left over when one tween ends goes on to the next in the same frame, so the next
		// tween reads the start value the previous one left behind.
		while (current < items.Count)
		{
			if (!items[current].advance(ref deltaTime))
			{
				return false;
			}
			current++;
		}
		if (current == items.Count)
		{
			current++;
			fireComplete();
		}
		return true;
	}
}

/// <summary>The hidden object that advances every playing tween and chain each frame.</summary>
public class GoKitRunner : MonoBehaviour
{
	private static GoKitRunner instance;
	private static readonly List<AbstractGoTween> playing = new List<AbstractGoTween>();

	internal static void Add(AbstractGoTween tween)
	{
		// A destroyed runner compares equal to null: make a new one.
		if (instance == null)
		{
			GameObject go = new GameObject("GoKit");
			instance = go.AddComponent<GoKitRunner>();
			UnityEngine.Object.DontDestroyOnLoad(go);
		}
		if (!playing.Contains(tween))
		{
			playing.Add(tween);
		}
	}

	private void Update()
	{
		if (this != instance)
		{
			return;
		}
		float deltaTime = Time.deltaTime;
		// A snapshot, since complete handlers may start new tweens.
		AbstractGoTween[] now = playing.ToArray();
		ExceptionDispatchInfo failure = null;
		foreach (AbstractGoTween tween in now)
		{
			float dt = deltaTime;
			bool done;
			try
			{
				done = tween.advance(ref dt);
			}
			catch (Exception e)
			{
				// A throwing complete handler does not stop the other tweens this frame; the
				// thrower has already moved past its end and goes on next frame.
				if (failure == null)
				{
					failure = ExceptionDispatchInfo.Capture(e);
				}
				continue;
			}
			if (done)
			{
				tween.isPlaying = false;
				playing.Remove(tween);
			}
		}
		if (failure != null)
		{
			failure.Throw();
		}
	}
}
