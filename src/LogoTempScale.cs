using UnityEngine;

public class LogoTempScale : MonoBehaviour {
	private Vector3 org_scale;
	// Use this for initialization
	void Awake () {
		// Every device whose name lacks "iPad" gets 90% of its authored scale, applied once in
		// Awake.
		if(SystemInfo.deviceName.Contains("iPad")){
		}else{
			transform.localScale *= 0.9f;
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
