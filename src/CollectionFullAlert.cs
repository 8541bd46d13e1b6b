using UnityEngine;

public class CollectionFullAlert : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The alert removes itself one second after it appears.
		Destroy(gameObject,1.0f);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
