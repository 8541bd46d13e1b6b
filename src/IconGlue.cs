/*
 * Lays an object out inside a parent rectangle. UpdateLepy first lays out the Parent chain, then
 * takes the parent's bounds, or the camera's screen area when there is no Parent. It optionally
 * rescales the object to a fraction of that area and positions it by ParentDelta and LocalDelta.
 * ManualInit, run in Awake, records the starting scale and bounds that the scaling relies on.
 */
using UnityEngine;

public class IconGlue : MonoBehaviour 
{
	public 	IconGlue Parent;
	public 	Vector2 ParentDelta;
	public 	Vector2 LocalDelta;
	public Bounds VirtualBounds;
	public Renderer RemoteRenderer;
	public	bool UseCascade;
	public	float SizeX = 0.5f;
	public	float SizeY = 0.5f;
	public bool ScaleX;
	public bool ScaleY;
	Bounds OrginalBounds;
	Vector3 org_scale = Vector3.one;
	
	void Awake()
	{
		ManualInit();
	}
	
	// Use this for initialization
	void Start () 
	{
			
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnEnable()
	{
		
	}
		
	
	[ContextMenu("ManualInit")]
	public void ManualInit()
	{
		org_scale = transform.localScale;
		if (renderer != null)
		{
			OrginalBounds = renderer.bounds;
		}
		else if (RemoteRenderer != null)
		{
			OrginalBounds = RemoteRenderer.bounds;
		}
		else
		{
			OrginalBounds = VirtualBounds;
		}
	}
	
	public void UpdateLepy(Camera GUICamera )
	{
		Bounds parent_bounds = new Bounds(Vector3.zero,Vector3.zero);
		
		if (Parent == null)
		{	
			// Without a Parent, the area spans from the screen's lower-left corner to its width
			// and its height times AdsMaster.screenScale, in world units.
			parent_bounds.SetMinMax(GUICamera.ScreenToWorldPoint(new Vector3(0,0,0)),
				GUICamera.ScreenToWorldPoint(new Vector3(Screen.width ,Screen.height*AdsMaster.screenScale,0)));
		}
		else
		{
			Parent.UpdateLepy(GUICamera);
			parent_bounds = Parent.getBounds();
		}
		
		Vector3 translate = transform.position;
		Vector3 parent_min = parent_bounds.min;	
		float scale_x = OrginalBounds.size.x/parent_bounds.size.x;
		float scale_y = OrginalBounds.size.y/parent_bounds.size.y;
		
		if (ScaleX || ScaleY)
		{
			// When only one axis is enabled, the other factor stays 100000, so Mathf.Min picks the
			// enabled one. When both are enabled, the smaller factor wins.
			float x = 100000, y = 100000; 
			if (ScaleX)
			{
				x = SizeX/scale_x;
			}
			if (ScaleY)
			{
				y = SizeY/scale_y;
			}
			transform.localScale = org_scale*Mathf.Min(x, y);
		}
		
		if (renderer != null)
		{
			VirtualBounds = renderer.bounds;
		}
		else if (RemoteRenderer != null)
		{
			VirtualBounds = RemoteRenderer.bounds;
		}
		
		parent_min.z = translate.z;
		// ParentDelta 0 puts the object's left edge on the parent's left edge, and 1 puts its
		// right edge on the parent's right edge. For y it uses 1 - ParentDelta.y, so 0 means the
		// top.
		parent_min.x += VirtualBounds.extents.x + (parent_bounds.max.x-VirtualBounds.extents.x  - (parent_bounds.min.x+VirtualBounds.extents.x)) * ParentDelta.x; 
		parent_min.y += VirtualBounds.extents.y + (parent_bounds.max.y- VirtualBounds.extents.y - (parent_bounds.min.y+VirtualBounds.extents.y)) * (1- ParentDelta.y);

		// LocalDelta adds an offset in whole object sizes; for example, -0.5 moves the object half
		// its width left.
		parent_min.x += VirtualBounds.size.x*LocalDelta.x;
		parent_min.y += VirtualBounds.size.y*(LocalDelta.y);
		
		transform.position = parent_min;
	}
	
	void OnDrawGizmos()
	{
		if (renderer == null)
		{
			Gizmos.color = Color.white;
			Gizmos.DrawWireCube(transform.position+VirtualBounds.center,VirtualBounds.size);
		}
		else
		{
			Gizmos.color = Color.blue;
			Bounds bounds = getBounds();
			Gizmos.DrawWireCube(bounds.center,bounds.size);
			
		}
	}
	
	public Bounds getBounds()
	{
		// With UseCascade on, an inactive object reports its parent's bounds instead of its own.
		bool use_parent = false;
		if (UseCascade)
		{
			if(!gameObject.activeSelf)
			{
				use_parent = true;
			}
		}
		
		if (!use_parent)
		{
			if (renderer == null)
			{
				Bounds bounds = VirtualBounds;
				bounds.center = transform.position;
				return bounds;
			}
			else
			{
				return renderer.bounds;
			}
		}
		else
		{
			if (Parent != null)
			{
				return Parent.getBounds();
			}
			else
			{
				return VirtualBounds;
			}
		}
	}
	
	[ContextMenu("asdasd")]
	void Echo()
	{
		print(renderer.bounds.center);
		print(renderer.bounds.extents);
	}
}
