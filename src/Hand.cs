/*
 * Plays a one-time tutorial in which an animated hand fakes a finger drag that moves the gallery
 * camera. Animation events chain clips 0 to 3. The ends of clips 0 and 1 press, the end of clip 2
 * releases, and the end of clip 3 hides the hand.
 */
using UnityEngine;

public class Hand : MonoBehaviour {

    public static Hand instance;

    public GameObject touchPoint;

	public Texture2D finger1;
	public Texture2D finger2;
	
	public bool touched = false;
	
	private Vector3 pressPoint;
	
	public GalleryCameraControl camCotrl;
	
	public float speed = 10.0f;
	
	void Awake()
	{
		instance = this;
	}
	// Use this for initialization
	void Start () {
		
		// Runs only when both the tutorial state is earlier and the PlayerPrefs flag is unset,
		// then marks both so a later Start takes the hide branch.
		if(SaveGame.TutorialState<Tutooring.showFingerMoveInGallery 
			&& PlayerPrefs.GetInt("GalleryTutorial" , 0)==0)
		{
			
			release();
			
			SaveGame.TutorialState = Tutooring.showFingerMoveInGallery;
			
			PlayerPrefs.SetInt("GalleryTutorial" , 1);
			
			animation.Play("HandMotion0");
		}else
		{
			gameObject.SetActiveRecursively(false);
		}
	}
	
	void HandMotion0End()
	{
		
		press();
		animation.Play("HandMotion1");
	}
	void HandMotion1End()
	{
		
		press();
		
		animation.Play("HandMotion2");
	}
	void HandMotion2End()
	{
		
		release();
		
		animation.Play("HandMotion3");
		
	}
	void HandMotion3End()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(touched)
		{
			
			// The delta is per frame: with pressPoint (1,0,0), position (2,0,0) and speed 10,
			// mouse_delta becomes (10,0,0), and pressPoint then moves to (2,0,0).
			Vector3 delta = transform.localPosition- pressPoint;
			
			camCotrl.mouse_delta = delta * speed;
			
			pressPoint = transform.localPosition;			
		}else
			camCotrl.mouse_delta = Vector3.zero;
	}
	
	void press()
	{
		
		touched = true;
		
		pressPoint = transform.localPosition;
		
		touchPoint.SetActiveRecursively(true);
		
		renderer.material.SetTexture("_MainTex", finger2);
	}
	void release()
	{
		
		touched = false;
		
		touchPoint.SetActiveRecursively(false);
		
		renderer.material.SetTexture("_MainTex", finger1);
	}
	
}
