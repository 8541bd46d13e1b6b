/*
 * Plays the camera's wlot and wylot clips and sets the main camera's field of view from the
 * screen's height-to-width ratio. state records the last clip chosen, so repeated calls to Wylot
 * or Wlot do not restart it.
 */
using UnityEngine;

public class CameraMoveControl : MonoBehaviour
{
	enum CameraState{None=0, 	Side=1,	Center=2};
	
	public AnimationClip AnimacjaWlotu;
	public AnimationClip AnimacjaWylotu;
	
	CameraState state;
	
	void Awake()
	{
		animation.AddClip(AnimacjaWlotu, "wlot");
		animation.AddClip(AnimacjaWylotu, "wylot");
		
		// Both clips clamp on their last frame. Starting wylot at 0.99 puts the camera at its end
		// pose, while state None lets the first Wylot or Wlot call still play.
		animation["wlot"].wrapMode= WrapMode.ClampForever;
		animation["wylot"].wrapMode= WrapMode.ClampForever;
		state= CameraState.None;
		animation.Play("wylot");
		animation["wylot"].normalizedTime= 0.99f;
	}
	
	int width= 0;
	int height= 0;
	void Update()
	{
		if (width != Screen.width || height != Screen.height)
		{
			width = Screen.width;
			height= Screen.height;
			// Runs only when the screen size changes. The ratio is rounded to two decimals:
			// 768×1024 gives 1.33 and fov 23, 640×960 gives 1.5 and 23.5, and 640×1136 gives 1.78
			// and 24. Every ratio above 1.51 ends at 24.
			float aspect= (float)System.Math.Round((float)height/width,2);
			
			if (aspect <= 1.34f)
			{
				Camera.main.fov= 23;
			}
			else if (aspect <= 1.51f)
			{
				Camera.main.fov= 23.5f;
			}
			else if (aspect <= 1.61f)
			{
				Camera.main.fov= 24;
			}
			else if (aspect <= 1.68f)
			{
				Camera.main.fov= 24;
			}
			else if (aspect <= 1.72f)
			{
				Camera.main.fov= 24;
			}
			else if (aspect <= 1.79f)
			{
				Camera.main.fov= 24;
			}
			else
			{
				Camera.main.fov= 24;
			}
		}
	}
	
	public void Wylot()
	{
		if (state != CameraState.Side)
		{
			animation.Play("wylot");
			state= CameraState.Side;
		}
	}
	
	public void Wlot()
	{
		if (state != CameraState.Center)
		{
			animation.Play("wlot");
			state= CameraState.Center;
		}
	}
	
	public void WylotInstant()
	{
		if (state != CameraState.Side)
		{
			// Setting normalizedTime just short of the end jumps straight to the clip's final
			// pose.
			animation["wylot"].normalizedTime= 1-.01f;
			animation.Play("wylot");
			state= CameraState.Side;
		}
	}
	
	public void WlotInstant()
	{
		if (state != CameraState.Center)
		{
			animation["wlot"].normalizedTime= 1-.01f;
			animation.Play("wlot");
			state= CameraState.Center;
		}
	}
	
	public void WylotEnd()
	{
		
	}
	
	public void WlotEnd()
	{
		
	}
}
