/*
 * Describes one shop item: its brush, burned and bump textures, price, id, category and stripe
 * tiling. The UpdateSize context-menu commands derive TilingX and Height from the brush texture,
 * with a base tiling of 512 / width and a band count of floor(height / 16). isUnlocked and reset
 * keep a snapshot of the first Unlocked value seen, so reset can restore it after a PlayerPrefs
 * flag has unlocked the item.
 */
using UnityEngine;

public class Materialy : MonoBehaviour
{
	/// <summary>
	/// Keeps Height and scales the tiling by bands / Height. For a 256 × 64 texture with Height 2:
	/// base tiling 2, 4 bands, repeats 2, so TilingX becomes 4.
	/// </summary>
	public void UpdateSize()
	{
		Texture2D texture = (Texture2D)Resources.Load("_brushes/" + this.TeksturaName);
		if (texture)
		{
			this.TilingX = 512f / texture.width;
			int rows = Mathf.FloorToInt(texture.height / 16f);
			float repeats = (float)rows / this.Height;
			this.TilingX = Mathf.RoundToInt(this.TilingX * repeats);
		}
	}

	[ContextMenu("Update Size 1")]
	public void UpdateSize1()
	{
		Texture2D texture = (Texture2D)Resources.Load("_brushes/" + this.TeksturaName);
		if (texture)
		{
			this.TilingX = 512f / texture.width;
			this.Height = Mathf.FloorToInt(texture.height / 16f);
			int repeats = this.Height / 1;
			this.TilingX = Mathf.RoundToInt(this.TilingX * repeats);
			this.Height = 1;
		}
	}

	[ContextMenu("Update Size 2")]
	public void UpdateSize2()
	{
		Texture2D texture = (Texture2D)Resources.Load("_brushes/" + this.TeksturaName);
		if (texture)
		{
			this.TilingX = 512f / texture.width;
			this.Height = Mathf.FloorToInt(texture.height / 16f);
			float repeats = this.Height / 2f;
			this.TilingX = Mathf.RoundToInt(this.TilingX * repeats);
			this.Height = 2;
		}
	}

	[ContextMenu("Update Size 3")]
	public void UpdateSize3()
	{
		Texture2D texture = (Texture2D)Resources.Load("_brushes/" + this.TeksturaName);
		if (texture)
		{
			this.TilingX = 512f / texture.width;
			this.Height = Mathf.FloorToInt(texture.height / 16f);
			float repeats = this.Height / 3f;
			this.TilingX = Mathf.RoundToInt(this.TilingX * repeats);
			this.Height = 3;
		}
	}

	[ContextMenu("Update Size 4")]
	public void UpdateSize4()
	{
		Texture2D texture = (Texture2D)Resources.Load("_brushes/" + this.TeksturaName);
		if (texture)
		{
			this.TilingX = 512f / texture.width;
			this.Height = Mathf.FloorToInt(texture.height / 16f);
			float repeats = this.Height / 4f;
			this.TilingX = Mathf.RoundToInt(this.TilingX * repeats);
			this.Height = 4;
		}
	}

	[ContextMenu("Update Size 5")]
	public void UpdateSize5()
	{
		Texture2D texture = (Texture2D)Resources.Load("_brushes/" + this.TeksturaName);
		if (texture)
		{
			this.TilingX = 512f / texture.width;
			this.Height = Mathf.FloorToInt(texture.height / 16f);
			float repeats = this.Height / 5f;
			this.TilingX = Mathf.RoundToInt(this.TilingX * repeats);
			this.Height = 5;
		}
	}

	[ContextMenu("Update Size 6")]
	public void UpdateSize6()
	{
		Texture2D texture = (Texture2D)Resources.Load("_brushes/" + this.TeksturaName);
		if (texture)
		{
			this.TilingX = 512f / texture.width;
			this.Height = Mathf.FloorToInt(texture.height / 16f);
			float repeats = this.Height / 6f;
			this.TilingX = Mathf.RoundToInt(this.TilingX * repeats);
			this.Height = 6;
		}
	}

	[ContextMenu("Update Size 7")]
	public void UpdateSize7()
	{
		Texture2D texture = (Texture2D)Resources.Load("_brushes/" + this.TeksturaName);
		if (texture)
		{
			this.TilingX = 512f / texture.width;
			this.Height = Mathf.FloorToInt(texture.height / 16f);
			float repeats = this.Height / 7f;
			this.TilingX = Mathf.RoundToInt(this.TilingX * repeats);
			this.Height = 7;
		}
	}

	[ContextMenu("Update Size 8")]
	public void UpdateSize8()
	{
		Texture2D texture = (Texture2D)Resources.Load("_brushes/" + this.TeksturaName);
		if (texture)
		{
			this.TilingX = 512f / texture.width;
			this.Height = Mathf.FloorToInt(texture.height / 16f);
			float repeats = this.Height / 8f;
			this.TilingX = Mathf.RoundToInt(this.TilingX * repeats);
			this.Height = 8;
		}
	}

	/// <summary>
	/// Restores the snapshot (1 means unlocked), then sets it back to 2 so the next isUnlocked
	/// takes a fresh snapshot.
	/// </summary>
	public void reset()
	{
		if (this.unlockedCopy == 1)
		{
			this.Unlocked = true;
		}
		else
		{
			this.Unlocked = false;
		}
		this.unlockedCopy = 2;
	}

	/// <summary>
	/// The first call after a reset records Unlocked (1 or 0). A locked item is unlocked if
	/// PlayerPrefs holds 1 under its transform's name.
	/// </summary>
	public bool isUnlocked()
	{
		if (this.unlockedCopy == 2)
		{
			if (this.Unlocked)
			{
				this.unlockedCopy = 1;
			}
			else
			{
				this.unlockedCopy = 0;
			}
		}
		if (!this.Unlocked)
		{
			if (PlayerPrefs.GetInt(base.transform.name, 0) == 1)
			{
				this.Unlocked = true;
			}
			else
			{
				this.Unlocked = false;
			}
		}
		return this.Unlocked;
	}

	public string IkonaSklepowaName;

	public string TeksturaName;

	public string[] TeksturaBurnedName;

	public string[] TeksturaBump;

	public Color Specular;

	public float Shines;

	public bool LoopX;

	public int Cena;

	public int id;

	public bool Kupiony;

	public bool Unlocked = true;

	/// <summary>
	/// 2 means no snapshot yet, 1 means unlocked and 0 means locked.
	/// </summary>
	private int unlockedCopy = 2;

	public bool Farba;

	[HideInInspector]
	public ShopCategory Kategoria;

	public float TilingX = 1f;

	public int Height = 1;
}
