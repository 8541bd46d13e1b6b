using System;
using UnityEngine;

public class OrientationStuff:MonoBehaviour 
{
	bool allowLandscape=false;
	
	void Start()
	{
	    setOrientation();
	}
	
	/// <summary>
	/// While paused, all autorotation is turned off; it is restored on resume.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
	    // Set orientation strategies for the different platforms      
	    if (!pause)
	    {
	        setOrientation();           
	    }
	    else
	    {
	        Screen.autorotateToPortrait = false;
	        Screen.autorotateToPortraitUpsideDown = false;
	        Screen.autorotateToLandscapeRight   = false;
	        Screen.autorotateToLandscapeLeft    = false;
	    }
	}
	
	void Update()
	{
	} 
	
	/// <summary>
	/// iPads may turn to any orientation; other devices stay in portrait or upside-down portrait.
	/// </summary>
	void setOrientation()
	{
	    // we only set a start orientation, a user may then further turn the device around
	    if (SystemInfo.deviceModel.Contains("iPad"))
	    {
	        // iPads
	        Screen.autorotateToPortrait = true;
	        Screen.autorotateToPortraitUpsideDown = true;
	        Screen.autorotateToLandscapeRight   = true;
	        Screen.autorotateToLandscapeLeft    = true;
	    }
	    else
	    {
	        // iPods, iPhones
	        Screen.autorotateToPortrait = true;
	        Screen.autorotateToPortraitUpsideDown = true;
	        Screen.autorotateToLandscapeRight   = false;
	        Screen.autorotateToLandscapeLeft    = false;
	    }
	}
}
