/*
 * At Start, shifts the renderer material's render queue by PrzesuniecieKolejki, so a positive
 * value makes it draw later.
 */
using UnityEngine;

public class CustomRenderQueue : MonoBehaviour 
{
    int orginal_queue = 0;
	public int PrzesuniecieKolejki = 0 ;

	// Use this for initialization
	void Start () 
	{
		orginal_queue = renderer.material.renderQueue;
		renderer.material.renderQueue = orginal_queue + PrzesuniecieKolejki;
	}
}
