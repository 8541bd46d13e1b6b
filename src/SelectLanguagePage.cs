/*
 * Holds Korean button and font prefab references; Start and onWlotStart do nothing.
 */
using UnityEngine;

public class SelectLanguagePage : MonoBehaviour  
{
	public GameObject KoreanButton;
	public GameObject KoreanFontFixPrefab;
	
	void Start() 
	{
		
	}
	void onWlotStart()
	{

	}
}
