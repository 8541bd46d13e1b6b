/*
 * Counts frames each Update. Once more than 0.5 s of real time has passed, it sets fps to the
 * frames divided by the elapsed seconds (30 frames in 0.5 s gives 60) and restarts the count.
 */
using UnityEngine;

[AddComponentMenu("Util/FrameRateManager")]

public class FrameRateManager : MonoBehaviour {
	
	public bool Block = true;
	float lastInterval;
	float frames;
	float fps;
	double updateInterval =0.5;
	double oldTime;
	double deltaTime;
	double curTime;
	TextMesh labelText;
	
	
	void Start()
	{
		deltaTime = 1.0/60.0;		
		labelText = GetComponent(typeof(TextMesh)) as TextMesh;
	}
	
	
	void Update()
	{
		frames++;
		
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval)
		{
			fps = frames / (timeNow - lastInterval);
			frames = 0;
			lastInterval = timeNow;
		}
	}
}
