using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Touch list for the buttons and for painting, one entry per finger.
/// </summary>
public static class Input3
{
	// A fresh copy every call
	public static List<Touch> touches
	{
		get { return new List<Touch>(Input.touches); }
	}
	
	// Touch i is down or moving
	public static bool Button(int i)
	{
		Touch[] t = Input.touches;
		if(i < 0 || i >= t.Length)
			return false;
		return t[i].phase != TouchPhase.Ended && t[i].phase != TouchPhase.Canceled;
	}
	
	// Touch i was lifted this frame
	public static bool ButtonUp(int i)
	{
		Touch[] t = Input.touches;
		if(i < 0 || i >= t.Length)
			return false;
		return t[i].phase == TouchPhase.Ended;
	}
}
