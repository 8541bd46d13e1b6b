/*
 * Exposes four audio sources through a static instance, set by whichever component runs Awake
 * last.
 */
using UnityEngine;

public class Sounds : MonoBehaviour 
{
	public static Sounds instance;
	public AudioSource FireingStart;
	public AudioSource PhotoShot;
	public AudioSource Sell;
	public AudioSource Sold;
	
	// Use this for initialization
	void Awake () 
	{
		instance = this;
	}
}
