using UnityEngine;

/// <summary>
/// One group of the inventory: clays, colours, ornaments or a pattern family, with its shop tile.
/// </summary>
[System.Serializable]
public class WzorekCategory
{
	public ShopCategory Kategoria;
	
	// Text id of the name, translated by TextManager when the tile is made
	public string NazwaID;
	
	// Shop tile picture
	public Texture2D IkonaSklepowa;
	
	public Materialy[] Lista;
}
