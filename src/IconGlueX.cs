/*
 * Moves this object once, in Awake, so that chosen edges of IconRenderer's bounds sit on the
 * screen edges as seen through GUICamera, then adds Offset. Each side projects a bounds corner to
 * the screen, projects a screen-edge point back to the world at the same depth, and shifts the
 * position by the world difference.
 */
using UnityEngine;

public class IconGlueX:MonoBehaviour 
{
	public Camera GUICamera;
	public eLepyVertical Vertical;
	public eLepyHorizontal Horizontal;
	public Renderer IconRenderer;
	public bool OutsideGlue=false;

	public Vector3 Offset=Vector3.zero;
	
	void Awake ()
	{
		// Falls back to this object's own renderer; GUICamera has no fallback and must be assigned
		// before Awake.
		if(!IconRenderer)
		{
			IconRenderer=renderer;
		}
		UpdateLepy();
	}

	void Update ()
	{
	
	
	}
	
	void UpdateLepy()
	{
		float zero_x=0.0f;
		float zero_y=0.0f;
		float max_x=Screen.width;
		float max_y=Screen.height;
		Vector3 n=transform.position;
		
		// Vertical and Horizontal are checked independently, so one vertical and one horizontal
		// edge can both apply; a value matching none of these branches leaves that axis unchanged.
		if(Vertical==eLepyVertical.Gora)
		{
			Vector3 p=GUICamera.WorldToScreenPoint(IconRenderer.bounds.max);
			Vector3 target=GUICamera.ScreenToWorldPoint(new Vector3(p.y,max_y,p.z));
			n.y+=target.y-IconRenderer.bounds.max.y;
		}
		if(Vertical==eLepyVertical.Dol)
		{
			Vector3 p=GUICamera.WorldToScreenPoint(IconRenderer.bounds.min);
			Vector3 target=GUICamera.ScreenToWorldPoint(new Vector3(p.y,zero_y,p.z));
			n.y+=target.y-IconRenderer.bounds.min.y;
		}
		if(Horizontal==eLepyHorizontal.Prawo)
		{
			Vector3 p=GUICamera.WorldToScreenPoint(IconRenderer.bounds.max);
			Vector3 target=GUICamera.ScreenToWorldPoint(new Vector3(max_x,p.y,p.z));
			n.x+=target.x-IconRenderer.bounds.max.x;
		}
		if(Horizontal==eLepyHorizontal.Lewo)
		{
			Vector3 p=GUICamera.WorldToScreenPoint(IconRenderer.bounds.min);
			Vector3 target=GUICamera.ScreenToWorldPoint(new Vector3(zero_x,p.y,p.z));
			n.x+=target.x-IconRenderer.bounds.min.x;
		}
		
		n+=Offset;
		
		transform.position =n;
	}
	
}
