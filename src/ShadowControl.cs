/*
 * Keeps a shadow texture centred while its tiling follows a scale, so the shadow shrinks as the
 * scale grows.
 */
using UnityEngine;

public class ShadowControl : MonoBehaviour {

	public float ShadowOffset;
	public float ShadowNachylenie = 1.0f;
	
	public void SetScale(float scale) {
		// For example, scale 1, ShadowNachylenie 1 and ShadowOffset 0 give a tiling of 4 and an
		// offset of -1.5, which keeps the texture centred.
		float to_x = 1.0f/(scale*ShadowNachylenie+ShadowOffset)*4.0f;
		renderer.material.SetTextureScale("_MainTex",new Vector2(to_x,to_x));
		renderer.material.SetTextureOffset("_MainTex",new Vector2(-(to_x-1)/2,-(to_x-1)/2));
	}
}
