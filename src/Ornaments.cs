/*
 * Component with an empty Start; it has no fields or behavior.
 */
using UnityEngine;

public class Ornaments : MonoBehaviour 
{
	void Start() 
	{

	}
}
