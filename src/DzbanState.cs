using UnityEngine;

/// <summary>
/// Modes for Picker.LoadWebDznan; the value becomes the create state after loading.
/// </summary>
public class DzbanState
{
	public const int DoMalowania = 2;	// load for painting
}
