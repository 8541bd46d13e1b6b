/*
 * Sets the renderer's material to IconOFF when SaveGame.SoundONOFF is 0 and to IconON otherwise.
 * This runs at Start and on every onSoundONOFF event while the object is enabled.
 */
using UnityEngine;

public class SoundButtonIcon : MonoBehaviour 
{
	public Material IconON;
	public Material IconOFF;
	
	// Use this for initialization
	void Start () 
	{
		onSoundONOFF();
	}
	
	void OnEnable()
	{
		SaveGame.onSoundONOFF += onSoundONOFF;
	}
	
	void OnDisable()
	{
		SaveGame.onSoundONOFF -= onSoundONOFF;
	}
	
	void onSoundONOFF()
	{
		if (SaveGame.SoundONOFF == 0)
		{
			this.renderer.material = IconOFF;
		}
		else
		{
			this.renderer.material = IconON;
		}
	}
	
	
	
}
