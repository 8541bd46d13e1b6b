/*
 * Holds one texture: load fetches it from Resources by name, clear drops it and get returns it.
 */
using UnityEngine;

public class DelayedTexture2D : MonoBehaviour
{
	string name;
	Texture2D texture;
	
	void load()
	{
			texture = (Texture2D) Resources.Load(name);
	}

	void clear()
	{
		texture = null;
	}

	Texture2D get()
	{		
			return texture;
	}
}
