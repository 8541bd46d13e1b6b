using UnityEngine;

public class PhotoShootFrame : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    void RunPhotoShoot()
    {
    }

    /// <summary>
    /// The message from the finished page switch arrives here and has no effect.
    /// </summary>
    void onWlotEnd()
    {
    }

}
