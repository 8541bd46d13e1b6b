/*
 * Runs a vertical drag-to-select list. While activated, a drag that starts on this object's
 * collider moves a target for SliderParent, and release snaps that target to the nearest item.
 * Each frame the parent and its items ease toward their targets. Items become children of
 * SliderParent at i*Delta, and the selected one is pushed sideways; selected_item_id is the state
 * shared by the getters and removal methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewSlider : MonoBehaviour {
	
	public float Delta;
	public Transform SliderParent;
	
	/// <summary>
	/// Captured in Start so Clean can return the parent to where it began.
	/// </summary>
	private Vector3 slider_parent_org_position;
	
	private List<Transform> slider_items = new List<Transform>();
	
	private bool grabbed;
	
	private Vector3 slider_target;
	
	private RaycastHit hit = new RaycastHit();
	private Vector3 grab_point;
	private float slider_velocity;
	
	/// <summary>
	/// Set to -1 while dragging so no item is highlighted, and to an index again on release.
	/// </summary>
	private int selected_item_id;
	private bool activated;
	
	private void Start () {
		slider_parent_org_position = SliderParent.localPosition;
	}

	private void Update () {
		if (activated)
		{
			if( Input.GetMouseButtonDown(0) && collider.Raycast(Commons.instance.GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100.0f) )
			{
				grabbed = true;
				// d is passed as the z depth for ScreenToWorldPoint, which needs a distance from
				// the camera to map the mouse to a world point.
				float d = Mathf.Abs(Commons.instance.GUICamera.transform.position.z - SliderParent.position.y);
				Vector3 pmp = Input.mousePosition;
				pmp.z = d;
				grab_point = Commons.instance.GUICamera.ScreenToWorldPoint(pmp);
			}
		
			if( Input.GetMouseButton(0) && grabbed ) 
			{
				selected_item_id = -1;
				float d = Mathf.Abs(Commons.instance.GUICamera.transform.position.z - SliderParent.position.y);
				Vector3 pmp = Input.mousePosition;
				pmp.z = d;
				Vector3 wPoint = Commons.instance.GUICamera.ScreenToWorldPoint(pmp);
				// Only vertical movement since the previous frame is added; grab_point then moves
				// so the next frame adds just the new change.
				slider_velocity = wPoint.y - grab_point.y;
				slider_target += Vector3.up * (slider_velocity);
				grab_point = wPoint;
			}
		
			if( Input.GetMouseButtonUp(0) ) 
			{
				grabbed = false;
				// Snaps to the nearest item: with Delta 2 and target y -3.4, pct is -1.7, rounding
				// 1.7 gives item 2, and the target becomes -4.
				float pct = slider_target.y / Delta;
				selected_item_id = Mathf.Clamp(Mathf.RoundToInt(-pct),0,slider_items.Count-1);
				slider_target.y = -selected_item_id * Delta;
			}
		
			if (Vector3.Distance(slider_target,SliderParent.localPosition) > 0.001f)
			{
				// Closes part of the remaining gap each frame, scaled by frame time; the 0.001
				// threshold stops updates once it has arrived.
				SliderParent.localPosition = Vector3.Lerp(SliderParent.localPosition,slider_target,10.0f*Time.deltaTime);
			}
		
			if (slider_items.Count > 0)
			{
				for (int i = 0; i != slider_items.Count; i++)
				{
					Vector3 t = slider_items[i].localPosition;
					t.y = i*Delta;
					// The parent's target of -selected*Delta cancels this i*Delta, bringing the
					// selected item to y 0 in the parent's parent space, where it is also shifted
					// 0.2 in x.
					if (i == selected_item_id)
					{
						t.x = 0.2f;
					}else{
						t.x = 0;
					}
					slider_items[i].localPosition = Vector3.Lerp(slider_items[i].localPosition,t,11.0f*Time.deltaTime);
				}
			}
		}
		
	}
	
	public void AppendItem(Transform new_item)
	{
		slider_items.Add(new_item);
		new_item.parent = SliderParent;
		new_item.localPosition = new Vector3(0,Delta*slider_items.Count-1,0);
		new_item.localScale = Vector3.one;
	}
	public void RemoveSelectedItem()
	{
		// Unlike RemoveAt, this leaves selected_item_id and slider_target as they are.
		GameObject.Destroy (slider_items[selected_item_id].gameObject);
		slider_items.RemoveAt(selected_item_id);
	}
	public void RemoveAt(int i)
	{
		if (i >= 0 && slider_items.Count > i)
		{
			GameObject.Destroy (slider_items[i].gameObject);
			slider_items.RemoveAt(i);
			// Keeps the selection in range after the list shrinks and recentres the target on it.
			selected_item_id = Mathf.Clamp(selected_item_id,0,slider_items.Count-1);
			slider_target.y = -selected_item_id * Delta;
		}
	}
	
	public void Clean()
	{
		for (int sii = 0; sii != slider_items.Count; sii++)
		{
			GameObject.Destroy (slider_items[sii].gameObject);
		}
		slider_items.Clear ();
		
		selected_item_id = 0;
		SliderParent.localPosition = slider_parent_org_position;
		slider_target = Vector3.zero;
	}
	public bool isGrabbed()
	{
		return grabbed;
	}
	
	public void Activate(bool flag)
	{
		activated = flag;
	}
	
	public int GetSelectedItemID()
	{
		return selected_item_id;
	}
}
