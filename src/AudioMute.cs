/*
 * Mutes this object's AudioSource whenever SaveGame.SoundONOFF is 0, applying the setting at Start
 * and again each time SaveGame.onSoundONOFF fires while the component is enabled.
 */
using UnityEngine;

public class AudioMute : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		onSoundONOFF();
	}
	
	void OnEnable()
	{
		SaveGame.onSoundONOFF+= onSoundONOFF;
	}
	
	void OnDisable()
	{
		SaveGame.onSoundONOFF-= onSoundONOFF;
	}
	
	void onSoundONOFF()
	{
		if (SaveGame.SoundONOFF==0)
			audio.mute= true;
		else
			audio.mute= false;
	}
}
