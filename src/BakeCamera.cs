/*
 * Renders BakeCam into its target texture on demand through Bake, again whenever the screen width
 * changes, and after the app resumes; getBakedTexture hands out that RenderTexture. instance is
 * set in Awake, so the last copy to wake is the one other code reaches.
 */
using UnityEngine;

public class BakeCamera : MonoBehaviour
{
    public static BakeCamera instance;
	public Camera BakeCam;
	
	public static System.Action onTextureBaked;
    private int screen_width;
	
	void Awake()
	{
        instance = this;
        screen_width = Screen.width;
	}
	
	void  Update ()
	{
	  if (Screen.width != screen_width)
      {
            screen_width = Screen.width;
            ForceRender();
        }
	}

    // hack dla ios 5.x ktore (oftentimes) straca kontekst podczas przechodzenia do appki. Goovna robi
    // texture i lipa.
    public void OnApplicationPause(bool pause)
    {
        // On resume a render is scheduled 0.2 s later through Invoke, which finds ForceRender by
        // name, so renaming that method breaks it. Zeroing screen_width also makes the next Update
        // see a width change and render at once.
        if( !pause )
            Invoke("ForceRender", 0.2f);
        screen_width = 0;
    }

    private void ForceRender()
    {
        BakeCam.Render();
    }
	
	public void Bake()
	{
		BakeCam.Render();
	}
	
	public RenderTexture getBakedTexture()
	{
		return BakeCam.targetTexture;
	}
	
	public void KillMe()
	{
		
		Destroy(gameObject);
	}
}
