/*
 * Each frame, moves Napis left by 1.1 times Procent's half-width, taken at Start. Procent is
 * placed to its right by Napis's current half-width plus that same offset.
 */
using UnityEngine;

public class SuperVietekProcentText : MonoBehaviour 
{
	public GameObject Napis;
	public GameObject Procent;
	
	private float procent_szerokosc;
	
	// Use this for initialization
	void Start () 
	{
		procent_szerokosc = Procent.renderer.bounds.extents.x*1.1f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		float napis_szerokosc = Napis.renderer.bounds.extents.x;

		Napis.transform.localPosition = new Vector3(-procent_szerokosc,0,0);
		Procent.transform.localPosition = new Vector3(napis_szerokosc+procent_szerokosc,0,0);
	}
}
