using UnityEngine;

/// <summary>
/// Things shared by both scenes; for now the camera of the GUI buttons.
/// </summary>
public class Commons : MonoBehaviour 
{
	public static Commons instance;
	
	public Camera GUICamera;
	
	void Awake() 
	{
		instance = this;
	}
}
