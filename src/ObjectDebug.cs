/*
 * Prints this object's world position to the console every frame.
 */
using UnityEngine;

public class ObjectDebug:MonoBehaviour
{
	void Start()
	{
		
		
	}
	
	void Update()
	{
		print (transform.position);
	}
}
