/*
 * Shrinks a button while the mouse holds it and restores it on release, using a 0 to 1 timer that
 * drives the scale. A press counts only if it began over ButtonCollider as seen from the GUI
 * camera. Push runs once per press, after the button has been held long enough and has fully
 * sprung back.
 */
using UnityEngine;

public class PushButton : MonoBehaviour {

	public Collider ButtonCollider;
	Vector3 org_scale;
	float timer = 0.0f;
	bool pushed = false;
	/// <summary>
	/// Frame countdown: 6 while held, then it drops by one each frame after release, so the shrink
	/// lasts a few frames beyond the release.
	/// </summary>
	int is_pushed = 0;
	bool in_focus = false;
	RaycastHit hit = new RaycastHit();

	// Use this for initialization
	void Awake () {
		org_scale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		Camera gui = null;
		if (Commons.instance)
			gui = Commons.instance.GUICamera;
		
        if(Input.GetMouseButtonDown(0))
        {
			// The hit test runs only on the frame the button goes down, up to 100 units along the
			// GUI camera ray. Dragging onto the button later does not focus it.
			if(ButtonCollider.Raycast(gui.ScreenPointToRay(Input.mousePosition), out hit, 100)) {
				in_focus = true;
			}
		}
		
		if (Input.GetMouseButtonUp(0)) {
			in_focus = false;	
		}
		
		// in_focus is cleared on mouse-up, so holding elsewhere after a release cannot keep the
		// button pushed.
		if (Input.GetMouseButton(0) && in_focus) {
			is_pushed = 6;
		} else if (is_pushed > 0) {
			is_pushed--;	
		}
		
		// The timer rises 10 per second and is clamped to 1. Passing 0.8 (about 0.08 s of holding)
		// arms pushed.
		if (is_pushed > 0) {
			timer += Time.deltaTime*10;
			timer = Mathf.Clamp01 (timer);
			if (timer > 0.8f)
				pushed = true;
			// SmoothStep(0.985, 1, 1 - timer) gives full scale at timer 0 and 98.5% at timer 1.
			transform.localScale = org_scale*Mathf.SmoothStep(0.985f,1,1-timer);
		} else if (timer > 0.0f) {
			timer -= Time.deltaTime*10;
			timer = Mathf.Clamp01 (timer);
			// Push fires only when an armed press has eased fully back to timer 0. A tap released
			// before 0.8 never fires.
			if (timer <= 0.0f && pushed)
			{
				pushed = false;
				Push ();
			}
			transform.localScale = org_scale*Mathf.SmoothStep(0.985f,1,1-timer);
			
		}
	}
	
	void Push() {
		
	}
}
