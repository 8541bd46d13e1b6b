/*
 * A component whose Start, Update and OnDrawGizmos are all empty, so it adds no behaviour.
 */
using UnityEngine;

public class LepioneGUIItem:MonoBehaviour 
{		
	void Start ()
	{
		
	}

	void Update ()
	{
		
	}
		
	void OnDrawGizmos()
	{
	}
}
