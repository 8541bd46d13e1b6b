/*
 * Keeps this object at its starting offset from Root, moved right along x by StrechX, and
 * recomputes that shift from the screen width every frame.
 */
using UnityEngine;

public class AutoResolutionGUI : MonoBehaviour
{
	public Transform Root;
	
	public float StrechX= 1.0f;
	public float StrechY= 1.0f;
	
	private Vector3 orginal_position;
	private Vector3 orginal_scale;
	
	// Use this for initialization
	void Awake ()
	{
		orginal_position= transform.position;
		orginal_scale= transform.localScale;
		
		if (Screen.width==320)
			StrechX= .9f;
		
		UpdatePos();
	}
	
	// Update is called once per frame
	void Update ()
	{
		UpdatePos();
	}
	
	void UpdatePos()
	{
		
		// The Awake value of StrechX, 0.9 on a 320-wide screen, is used only for the first
		// placement. After that StrechX is width/1024, e.g. 320/1024=0.3125, and any movement of
		// Root carries this object with it.
		Vector3 t= orginal_position- Root.position;
		t.x+= StrechX;
		transform.position= t + Root.position;
		
		
		StrechX= (float)Screen.width / 1024;
	}
}
