/*
 * In Awake, caps the frame rate at 30 on three listed device generations and at 60 on all others.
 */
using UnityEngine;

public class Platform : MonoBehaviour
{
	void Awake()
	{
		if(iPhoneSettings.generation==iPhoneGeneration.iPad1Gen||
			iPhoneSettings.generation==iPhoneGeneration.iPhone3GS||
			iPhoneSettings.generation==iPhoneGeneration.iPodTouch4Gen)
		{
   			Application.targetFrameRate=30;
		}
		else 
		{
  			Application.targetFrameRate=60;
		}
	}
}
