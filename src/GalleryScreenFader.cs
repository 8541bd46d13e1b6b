/*
 * Draws a full-screen colour overlay that fades between two colours after an optional delay in
 * seconds, advancing a fixed step each frame. FadeOut goes from black to clear and then hides the
 * renderer, FadeIn stays on black, and Flash goes from white to black and then leaves for the
 * collection through GalleryMenu.
 */
using UnityEngine;

public class GalleryScreenFader : MonoBehaviour {

    public enum eFadeState { none, FadeIn, FadeOut, Flash };
    
    eFadeState state;
    float fade;
    float fade_dir;
    Color c_start, c_end;
	float delay;

	// Use this for initialization
	void Start () {
        state = eFadeState.none;
        renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// A delay holds the fade; Flash clears any delay left from before.
		if(delay>0)
		{
			delay -= Time.deltaTime;
			return;
		}
		if(state!=eFadeState.none)
		{
        Color c = Color.Lerp(c_start, c_end, fade);
        renderer.material.SetColor("_Color", c);

        // Steps are per frame, not per second: FadeOut's 0.03 finishes after 34 frames, FadeIn's
        // 0.2 after about 6.
        fade += fade_dir;

        if (fade > 1)
        {
            if (state == eFadeState.FadeOut)
            {
                renderer.enabled = false;
            }

            // A finished Flash calls GalleryMenu.GotoCollection, which loads the Pottery scene
            // about 0.5 s later.
            if (state == eFadeState.Flash)
                DelayedGotoCollection();

            state = eFadeState.none;
        }
        }
	}

    void DelayedGotoCollection()
    {
        GalleryMenu.instance.GotoCollection();
    }

    public void FadeOut(float _delay)
    {
        c_start = Color.black;
        c_start.a = 1;
        c_end = Color.black;
        c_end.a = 0;

        fade = 0;
        fade_dir = 0.03f;

        state = eFadeState.FadeOut;

        renderer.material.SetColor("_Color", c_start);
        renderer.enabled = true;
		delay=_delay;
    }

    public void FadeIn(float _delay)
    {
        c_start = Color.black;
        c_start.a = 0;
        c_end = Color.black;
        c_end.a = 1;

        fade = 0;
        fade_dir = 0.2f;

        state = eFadeState.FadeIn;

        renderer.material.SetColor("_Color", c_start);
        renderer.enabled = true;
		delay=_delay;
    }

    public void Flash()
    {
        c_start = Color.white;
        c_start.a = 1;
        c_end = Color.black;
        c_end.a = 1;

        fade = 0;
        fade_dir = (0.05f);

        state = eFadeState.Flash;

        renderer.material.SetColor("_Color", c_start);
        renderer.enabled = true;
		delay=0;
    }


}
