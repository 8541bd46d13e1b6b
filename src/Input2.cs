using UnityEngine;

/// <summary>
/// Pointer used for shaping. On a phone the first touch drives the mouse, so this is Unity's Input.
/// </summary>
public static class Input2
{
	public static Vector3 mousePosition
	{
		get { return Input.mousePosition; }
	}
	
	public static bool GetMouseButton(int button)
	{
		return Input.GetMouseButton(button);
	}
	
	public static bool GetMouseButtonUp(int button)
	{
		return Input.GetMouseButtonUp(button);
	}
}
