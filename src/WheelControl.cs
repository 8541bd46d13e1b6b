/*
 * Turns horizontal drags across the nearest raycast hit on layer 12 into Wheel.Mnoznik, which
 * otherwise stays 1 each frame. Drag pixels collect in dx_target, dx follows it by 80% per frame
 * while dx_target decays by 80%, and releasing the button or disabling resets all of it.
 */
using UnityEngine;

public class WheelControl:MonoBehaviour
{
	public PotterWheel Wheel;
	
	void Start()
	{
		
		
	}
	float dx_target=0;
	float dx=0;
	float prev_x=0;
	void OnDisable()
	{
		dx=0;
		dx_target=0;
		Wheel.Mnoznik=1;
	}
	
	void Update()
	{
		Wheel.Mnoznik=1;
		if(Input.GetMouseButton(0))
		{
			if(OrderPreview.instance.isGrabbed())
			{
			}
			else
			{
				RaycastHit[] hits=Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition),float.PositiveInfinity,4096|8192);
				if(hits.Length>0)
				{
					RaycastHit r;
					r=new RaycastHit();
					float min_distance=float.PositiveInfinity;
					
					for(int i=0;i!=hits.Length;i++)
					{
						if(hits[i].distance<min_distance)
						{
							min_distance=hits[i].distance;
							r=hits[i];
						}
					}				
					if(r.transform.gameObject.layer==12)
					{
		         		// Uses dx from the previous frame's smoothing: a 20-pixel drag gives
		         		// dx_target 20, then dx 16 after the lerps, so the next frame sets Mnoznik
		         		// to -16*0.75=-12.
		         		Wheel.Mnoznik=-dx*0.5f*1.5f;
						
						// A prev_x of exactly 0 means no earlier sample, so the first hit of a
						// drag only records a position.
						if(prev_x>0||prev_x<0)
						dx_target+=Camera.main.WorldToScreenPoint(r.point).x-prev_x;	
						
						prev_x=Camera.main.WorldToScreenPoint(r.point).x;
					}
				}
			}
		}
		if(Input.GetMouseButtonUp(0))
		{
			prev_x=0;	
			dx=0;
			dx_target=0;
		}
		
		dx=Mathf.Lerp(dx,dx_target,0.8f);
		dx_target=Mathf.Lerp(dx_target,0,0.8f);
	}
}
