using UnityEngine;

public class CameraPivotMove : MonoBehaviour {
	public float Bezwladnosc=0.2f;
	Vector3 accel_lerp;

	float ClampX=0.95f, ClampY=0.4f;
	float MultX=13, MultY=20;

	Vector3 tilt;
	Vector3 roll_inp=Vector3.zero;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		float ClampLow=-ClampX, ClampHigh=0;
		Vector3 accel_new=Vector3.zero;

		// Device z is about -1 when lying flat, so 1+z starts near zero and grows as the top edge
		// tilts up.
		accel_new.x=-(1+Input.acceleration.z);
		accel_new.y=-Input.acceleration.x;
		accel_new.z=Input.acceleration.z;

		// Smoothing factor per frame: 0.2 moves a fifth of the remaining gap, so larger values
		// respond faster.
		accel_lerp=Vector3.Lerp(accel_lerp,accel_new,Bezwladnosc);

		// calculate new tilt
		Vector3 new_tilt=new Vector3(Mathf.Clamp(accel_lerp.x,ClampLow,ClampHigh)*MultX,Mathf.Clamp(accel_lerp.y,-ClampY,ClampY)*MultY,0);

		// check if tilt changed, and if done - update
		if((new_tilt-tilt).magnitude>0.02f)
		{
			tilt=new_tilt;
			// The rotation is reset before Rotate because Rotate adds to the current rotation.
			transform.rotation = Quaternion.identity;
			transform.Rotate(tilt.x,tilt.y,tilt.z);
		}
	}
}
