/*
 * Sizes the orthographic GUICamera from screen orientation and diagonal in inches, then has every
 * IconGlue below this object, inactive ones included, realign to that camera. Setting UpdateMe
 * true first runs ManualInit on each IconGlue; after that Update repositions every frame, in the
 * editor too, until the flag is cleared.
 */
using UnityEngine;

[ExecuteInEditMode]
public class IconGlueMaster:MonoBehaviour
{
	public Camera GUICamera;
	bool _UpdateMe=false;
	int updated_width=0;
	int updated_height=0;
	public float LandscapeSize=3.17f;
	public float PortraitSize=3.17f;
	
	public bool UpdateMe
	{
		get
		{
			return _UpdateMe;
		}
		set
		{
			_UpdateMe=value;
			if(value)		
				ManualInit();
		}
	}
	
	void Awake ()
	{
		_UpdateMe=false;
	}
	
	void Update ()
	{
		if(!_UpdateMe)
			return;
		UpdatePositions();
		
	}

	
	public void UpdatePositions()
	{
		
		// Pixel diagonal over DPI gives inches; the Max with 5 keeps a DPI of 0, such as a missing
		// ScreenDPI preference in the editor, from dividing by zero.
		float diag=Mathf.Sqrt(Mathf.Pow(Screen.width,2)+Mathf.Pow(Screen.height,2))/Mathf.Max(5.0f,Screen.dpi);

		if(Application.isEditor)
		{
			diag=Mathf.Sqrt(Mathf.Pow(Screen.width,2)+Mathf.Pow(Screen.height,2))/Mathf.Max(5.0f,PlayerPrefs.GetInt("ScreenDPI",0));
		}
	
		// Example: portrait 1080x1920 at 400 DPI is about 5.51 inches, InverseLerp gives 0.17, so
		// orto_add is about 0.66 and the size becomes 3.17-0.66, about 2.51.
		float orto_add=Mathf.Lerp(0.0f,0.8f,1.0f-Mathf.InverseLerp(5.0f,8.0f,diag));
		
		if(Screen.width>Screen.height) //Bez uzaku w landscape
			orto_add=0.0f;	
		
		if(_UpdateMe)
		{
			if(Screen.width>Screen.height)
			{
				GUICamera.orthographicSize=LandscapeSize-orto_add;
			}
			   
			else
			{
				GUICamera.orthographicSize=PortraitSize-orto_add;
			}
			
			IconGlue[] ig=gameObject.GetComponentsInChildren<IconGlue>(true);
			for(int i=0,j=ig.Length;i!=j;i++)
			{
				ig[i].UpdateLepy(GUICamera);	
			}
			updated_width=Screen.width;
			updated_height=Screen.height;
		} 
		
	}
		
	void OnDrawGizmos()
	{
		if(GUICamera==null)
			Gizmos.color=Color.red;
		else
			Gizmos.color=Color.white;
		Gizmos.DrawWireCube(transform.position,new Vector3(10,10,0.1f));
	}
	
	void ManualInit()
	{
		IconGlue[] ig=gameObject.GetComponentsInChildren<IconGlue>(true);
		for(int i=0,j=ig.Length;i!=j;i++)
		{
			ig[i].ManualInit();
		}
	}
}
