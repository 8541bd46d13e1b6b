/*
 * Lets the user drag an object vertically, starting on this object's collider, between minY and
 * maxY plus a granica overshoot. After release the object keeps moving with decaying velocity and
 * is eased back inside minY to maxY. SetMaxLen sets the range and resets the position.
 */
using UnityEngine;

public class UniversalSlider : MonoBehaviour {
	
	private Vector3 oPosition;
	private Vector3 touchPoint;
	
	private float maxY;
	private float minY;
	
	private bool grabed;
	
	public float speedFactor = 1.0f;
	public float granica = 1.0f;
	
	public GameObject[] ObjectsToSlide;
	/// <summary>
	/// Slides the first object unless it is inactive and a second one exists.
	/// </summary>
	private GameObject ObjectToSlide{
		get {
			GameObject tmp = ObjectsToSlide[0];
			if (tmp.activeSelf == false && ObjectsToSlide.Length > 1)
			{
				tmp = ObjectsToSlide[1];
			}
			return tmp;
		}
	}
	
	public Camera camera;
	
	private float velocity;
	
	// Use this for initialization
	void Awake () {
		minY = transform.localPosition.y;
	}
	
	// Update is called once per frame
	void Update () {
		if( Input.GetMouseButtonDown(0) ) 
		{
			RaycastHit hit = new RaycastHit();
			if( collider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 100.0f) )
			{
				touchPoint = camera.ScreenToWorldPoint(Input.mousePosition);
				grabed = true;
			}
		}
		
		if( Input.GetMouseButton(0) && grabed ) 
		{
			Vector3 wPoint = camera.ScreenToWorldPoint(Input.mousePosition);
			float velocityY = (wPoint.y - touchPoint.y) * speedFactor;
			touchPoint = wPoint;
			Vector3 nPos = ObjectToSlide.transform.localPosition;
			nPos.y += velocityY * speedFactor;
			// While dragging, the object may go up to granica past either bound.
			nPos.y = Mathf.Clamp(nPos.y,minY-granica,maxY+granica);
			velocity = velocityY;
			ObjectToSlide.transform.localPosition = nPos;
		}
		
		if( Input.GetMouseButtonUp(0) && grabed ) 
		{
			grabed = false;
		}
		
		if (!grabed)
		{
			float velocityY = velocity;
			
			Vector3 nPos = ObjectToSlide.transform.localPosition;
			
			// Each released frame pulls the object 20% of the way back toward the bound it passed,
			// so the overshoot shrinks smoothly.
			if (nPos.y > maxY || nPos.y < minY)
			{
				if (nPos.y > maxY)
				{
					nPos.y = Mathf.Lerp(nPos.y,maxY,0.2f);
				}
				if (nPos.y < minY)
				{
					nPos.y = Mathf.Lerp(nPos.y,minY,0.2f);
				}
			}
			// Velocity falls to 92% each frame; the value added below is the one read before this
			// decay.
			velocity*= 0.92f;
			nPos.y += velocityY * speedFactor;
			
			ObjectToSlide.transform.localPosition = nPos;
		}
		
	}
	
	public void Rewind()
	{
		Vector3 nPos = ObjectToSlide.transform.localPosition;
		nPos.y = minY;
		ObjectToSlide.transform.localPosition = nPos;
	}
	
	public void SetMaxLen(float aLength)
	{
		// A negative length is treated as zero, and minY is read from this object's own position.
		aLength = Mathf.Max(aLength,0);
		minY = transform.localPosition.y;
		maxY = aLength;
		Vector3 nPos = ObjectToSlide.transform.localPosition;
		nPos.y = minY;
		ObjectToSlide.transform.localPosition = nPos;
	}
	
}
