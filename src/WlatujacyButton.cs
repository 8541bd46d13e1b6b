/*
 * Animates a button that slides out sideways and fades, toggled by taps on its colliders. A touch
 * counts only if it begins and ends on the same collider, whose index picks the action; index 2
 * also forwards ButtonId to GameMenu, and a Burn button starts fire when the touch begins.
 * Toggling fires the static onToggle so other instances slide back in while this one flips, and
 * ignore_toggle keeps the sender from reacting to its own event. Tutorial flashing and the order
 * preview follow the new state.
 */
using UnityEngine;
using System;

public class WlatujacyButton : MonoBehaviour {
	
	private Camera GUICamera;
	private Vector3 orginal_pos;
	
	public float DlugoscWylotu;
	
	public GameObject[] colliders;
	/// <summary>
	/// Index into colliders of the collider hit when the touch began, or -1.
	/// </summary>
	private int buttonClicked = -1;
	
	public Buttons ButtonId;
	
	public Burn burnControll;
	
	public GameObject text;
	
	public bool OrderSend;
	
	private FastGUITextureC fg;
	
	/// <summary>
	/// Static, so one ToggleHide call reaches onToggleFunc on every subscribed instance.
	/// </summary>
	public static Action onToggle;
	private bool ignore_toggle;
	
	void RefreshAspectRatio()
	{
		orginal_pos = transform.localPosition;
	}
	
	void Awake()
	{
		fg = (FastGUITextureC) gameObject.GetComponent(typeof(FastGUITextureC));
	}
	
	void Start () {
		GUICamera = GameMenu.instance.GUICamera;
		resetSliderPos();
		activated = false;
		// Subscribed in Start and removed in OnDestroy.
		onToggle += onToggleFunc;
	}
	
	void OnDestroy()
	{
		onToggle -= onToggleFunc;
	}
	
	public void resetSliderPos()
	{
		transform.localPosition = orginal_pos;
		slide_x = 0.0f;
		slide_target = 0.0f;
		if (text)
		{
			text.renderer.enabled = true;
		}
	}
	
	private float slide_x;
	private float slide_target;
	private bool activated;
	void Update () {
		
		// Offscreen buttons skip both animation and touch handling.
		if (!renderer.isVisible)
		{
			return;
		}
		
		// slide_x moves 10% of the way toward slide_target each visible frame.
		slide_x = Mathf.Lerp(slide_x,slide_target,0.1f);
		
		if (Mathf.Abs(slide_x-slide_target) > 0.01f)
		{
			Vector3 tmp = Vector3.zero;
			// x is -slide_x*DlugoscWylotu from zero, with y and z at zero; the colour value runs
			// from 1.0 when in to 0.4 when fully out.
			tmp.x-=slide_x*DlugoscWylotu;
			transform.localPosition = tmp;
			fg.UpdateColors(Mathf.Lerp(0.4f,1.0f,1.0f-slide_x));
		}
				
		for (int j = 0; j != Input3.touches.Count; j++)
		{
			if (Input3.touches[j].phase == TouchPhase.Began)
			{
				buttonClicked = getClickedButton(j);
				
				if (buttonClicked == 2 && burnControll != null && ButtonId == Buttons.Burn)
				{
					Sounds.instance.FireingStart.Play();
					burnControll.StartFire(Input.mousePosition);
				}
				
			}
			if ((Input3.touches[j].phase == TouchPhase.Ended) || (Input3.touches[j].phase == TouchPhase.Canceled)){
				if (buttonClicked != -1)
				{
					int nowyClicked = getClickedButton(j);
					// A release on a different collider, or on none, leaves buttonClicked set.
					if (nowyClicked == buttonClicked)
					{
						switch(buttonClicked)
						{
							case(0):
								ToggleHide();
								break;//strona
							case(1):
								ToggleHide();
								break;//tlo
							case(2):
								ToggleHide();
								GameMenu.instance.HandleButton(ButtonId);
								break;//ciastko
						}
						if (buttonClicked == 2 && burnControll != null)
						{
							if (ButtonId == Buttons.Burn || ButtonId == Buttons.Ready)
							{
								burnControll.NormalFX.SetActiveRecursively(false);
							}
						}
						buttonClicked = -1;
					}
				}
			}
		}
		
	}
	
	int getClickedButton(int j)
	{
		for (int i = 0; i < colliders.Length; i++)
		{
			RaycastHit hitInfo = new RaycastHit();
			// Colliders are tested in array order, so the lowest index wins when several are hit.
			if( colliders[i].collider.Raycast(GUICamera.ScreenPointToRay(Input3.touches[j].position), out hitInfo, 100.0f) ) return i;
		}
		return -1;
	}
	
	void onToggleFunc()
	{
		if (ignore_toggle)
		{
			return;
		}
		
		if (slide_target > 0)
		{
			SuperTutorial.instance.ToggleFlashing(false);
		}else{
			SuperTutorial.instance.ToggleFlashing(true);
		}
		
		// Only a button more than half out is sent back; slide_target is already 0 when the
		// OrderSend check runs, so that branch calls MoveToSaved.
		if (slide_target > 0.5f)
		{
			slide_target = 0;
			if (text)
			{
				text.renderer.enabled = !text.renderer.enabled;
			}
			if (OrderSend)
			{
				if (slide_target < 0.5f)
				{
					if (OrderPreview.instance)
						OrderPreview.instance.MoveToSaved();
				}else{
					if (OrderPreview.instance)
						OrderPreview.instance.MoveToCenter();
				}
			}
		}
					
	}
	
	void ToggleHide()
	{
		ignore_toggle = true;
		if (onToggle != null)
		{
			onToggle();
		}
		// Flips between 0 and 1.
		slide_target = 1.0f-slide_target;
		if (text)
		{
			text.renderer.enabled = !text.renderer.enabled;
		}
		if (slide_target > 0)
		{
			SuperTutorial.instance.ToggleFlashing(false);
		}else{
			SuperTutorial.instance.ToggleFlashing(true);
		}
		if (OrderSend)
		{
			if (slide_target < 0.5f)
			{
				if (OrderPreview.instance)
					OrderPreview.instance.MoveToSaved();
			}else{
				if (OrderPreview.instance)
					OrderPreview.instance.MoveToCenter();
			}
		}
		ignore_toggle = false;
	}
	void ToggleHideNow()
	{
		// Sets the button fully in without animating.
		slide_x = slide_target = 0;
	}
	
}
