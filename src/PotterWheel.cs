/*
 * Spins ElementObracany every frame at a speed that eases toward the target set by
 * setPredkoscObrotu, scaled by Mnoznik. The two swap methods play this object's animation and
 * record which kind of swap was asked for. PodmianaDzbana then acts on that recorded mode, either
 * loading the scheduled collection pot or changing Picker's mesh.
 */
using UnityEngine;

public class PotterWheel : MonoBehaviour {
	
	/// <summary>
	/// Last instance to wake wins. A second instance only logs an error and then replaces the
	/// first.
	/// </summary>
	public static PotterWheel instance;
	float PredkoscObrotu = 0;
	float PredkoscObrotuTarget = 1f;
	public GameObject ElementObracany;
	
	public float Mnoznik;
	
	private bool ornament_mode;

	// Use this for initialization
	void Awake () {
		if (instance != null) {
			Debug.Log ("Error:  Already an instance of a manager.  Should only be one", this);
		}
		instance = this;
		
	}
	
	// Update is called once per frame
	void Update () {
		// Closes 10% of the gap each frame. For example, from 0 toward a target of 1 with Mnoznik
		// 1, the speed reads 0.1, then 0.19, then 0.271.
		PredkoscObrotu = Mathf.Lerp (PredkoscObrotu, PredkoscObrotuTarget*Mnoznik, 0.1f);
		
		// Degrees per second are the eased speed times 35, so a speed of 1 turns the element 35
		// degrees a second.
		ElementObracany.transform.Rotate (Vector3.up, PredkoscObrotu*35*Time.deltaTime);
	}
	
	public void setPredkoscObrotu(float predkosc) {
		PredkoscObrotuTarget = predkosc;
	}
	
	/// <summary>
	/// Reads this component's own transform, not ElementObracany's.
	/// </summary>
	public float getObrotAngle() {
		return transform.eulerAngles.y;
	}
	
	public void PodmienDzbanekKolekcja() {
		animation.Play ();
		ornament_mode = false;
	}
	
	public void PodmienDzbanekOrnament() {
		animation.Play ();
		ornament_mode = true;
	}
	
	/// <summary>
	/// Depends on which of the two methods above ran last; before either runs, ornament_mode is
	/// false.
	/// </summary>
	public void PodmianaDzbana() {
		if (!ornament_mode)
			SaveGame.instance.LoadCollectionDzban ();
		else
			Picker.instance.ChangeMesh();
	}
}
