/*
 * Orbits the gallery camera. Drags add to a per-frame rotation speed that then decays, pitch is
 * clamped between MinYAngle and MaxYAngle, and a two-finger pinch sets a zoom value from 0 to 1
 * that picks the camera's local z between -DistanceMin and -DistanceMax.
 */
using UnityEngine;

public class GalleryCameraControl : MonoBehaviour {

	float touch_distance;

	bool mouse_pressed;
	Vector3 prev_mouse_point;

	public Vector3 CamRotation;
	[HideInInspector] public Vector3 CamRotationDelta;
	public float MinYAngle = 10;
	public float MaxYAngle = 30;

	float distance;
	float distance_target;
	public float DistanceMin = 5;
	public float DistanceMax = 15;
	public float DistanceChangeSpeed = 3;
	public GameObject TheCamera;

	bool twoTouches = false;
	float zoom = 1;

	public Vector3 mouse_delta;

	// Use this for initialization
	void Start () {
		distance = TheCamera.transform.localPosition.z;
		distance_target = -DistanceMax;

		// Starts at a random pitch in the upper half of the range and a random yaw, spinning 2 to
		// 5 degrees per frame in a random direction.
		CamRotation.x = Random.Range(MaxYAngle/2, MaxYAngle);
		CamRotation.y = Random.Range(0f, 360f);

		CamRotationDelta.x = 1;
		CamRotationDelta.y = Random.Range(2f, 5f)*Mathf.Sign(Random.Range(-1f, 1f));
    }
	
	// Update is called once per frame
	void Update () {
        if(!twoTouches)
        {
		    if (Input.GetMouseButtonDown(0))
		    {
		    	prev_mouse_point = Input.mousePosition;
		    	mouse_pressed = true;
		    }
		
		    if (Input.GetMouseButton(0) && mouse_pressed)
            {
			    mouse_delta = Input.mousePosition - prev_mouse_point;
			    prev_mouse_point = Input.mousePosition;
		    }
		    else if(!Hand.instance.touched)
			    mouse_delta = Vector3.zero;

		    if (Input.GetMouseButtonUp(0))
			    mouse_pressed = false;
        }
        else
            mouse_delta = Vector3.zero;

        // Each dragged pixel adds 0.01 degrees per frame of spin; the lerp below removes 5% of
        // that speed every frame, so a speed of 4 becomes 3.8.
        CamRotationDelta.x += -mouse_delta.y*0.01f;
		CamRotationDelta.y += mouse_delta.x*0.01f;

        CamRotation += CamRotationDelta;
        CamRotation.x = Mathf.Clamp(CamRotation.x, MinYAngle, MaxYAngle);
        CamRotationDelta = Vector3.Lerp(CamRotationDelta, Vector3.zero, 0.05f);

        transform.localRotation = Quaternion.identity;
        transform.Rotate(CamRotation);

		// zoom
		if(twoTouches && Input.touchCount==2)
		{
			float temp_touch=Vector2.Distance(Input.touches[0].position,Input.touches[1].position);
			// Spreading the fingers lowers zoom and brings the camera closer: a spread 10 pixels
			// wider aims 1.2 lower, which moves zoom 0.036 in this frame.
			zoom=Mathf.Lerp(zoom,zoom-(temp_touch-touch_distance)*0.12f,0.03f);
			touch_distance=temp_touch;
		}
		// This runs after the zoom step, so the first two-finger frame only records the baseline
		// distance and changes no zoom.
		if(Input.touchCount==2 && !twoTouches)
		{
			twoTouches=true;
			touch_distance=Vector2.Distance(Input.touches[0].position,Input.touches[1].position);
		}
		if(Input.touchCount!=2 && twoTouches)
			twoTouches=false;
	
		zoom=Mathf.Clamp01(zoom);

		distance=Mathf.Lerp(-DistanceMin,-DistanceMax,zoom);

		Vector3 new_pos=TheCamera.transform.localPosition;
		new_pos.z=distance;
		TheCamera.transform.localPosition=new_pos;
	}
}
