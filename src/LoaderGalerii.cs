/*
 * Rebuilds a saved pot for display from an XML DzbanekSave string kept in PlayerPrefs. Start reads
 * the string and Load parses it, then applies it piece by piece: the ornament mesh and its seam,
 * the control point heights and scales, the clay textures, a 32-band colour texture and up to 32
 * pattern stripes. SetZnaczek stores the chosen item and its texture in fields that
 * PasteTexturePasek then reads, so it has to run before each paste. About 0.2 s after Load,
 * OnLoaded initialises the skinned mesh, bakes it and enables the frozen mesh.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class LoaderGalerii : MonoBehaviour
{
	private void Awake()
	{
		this.frames_to_freeze = 1;
	}

	private void Start()
	{
		// Load parses this.data, so the saved string has to be read before Load is called.
		this.data = PlayerPrefs.GetString("Gallery Dzban");
		this.Load();
	}

	private void Update()
	{
		if (this.first_frame)
		{
			this.first_frame = false;
		}
	}

	private void OnLoaded()
	{
		SkinnedMesh.instance.Init();
		BakeCamera.instance.Bake();
		this.Freezed.enabled = true;
	}

	public void Load()
	{
		// The colour texture is whitened first, so any band that is not overwritten below, or all
		// of them when the save is null, stays white.
		this.FillTexture(this.TeksturaKolorow, Color.white);
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(DzbanekSave));
		using (StringReader stringReader = new StringReader(this.data))
		{
			this.save = (DzbanekSave)xmlSerializer.Deserialize(stringReader);
		}
		if (this.save != null)
		{
			this.height_control = this.save.height;
			SaveGame.setLastEditedSaveID(this.save.save_id);
			Materialy ornament = Inventory.instance.getInventoryItemByID(this.save.ornament_id);
			if (ornament != null)
			{
				// The seam indices go to SkinnedMesh now, before OnLoaded calls its Init.
				Materialy_Ornament ornament_mesh = (Materialy_Ornament)ornament.gameObject.GetComponent(typeof(Materialy_Ornament));
				this.MeshFilterDzbanka.sharedMesh = ornament_mesh.Mesh;
				SkinnedMesh.instance.Szew = ornament_mesh.GetSzew();
			}
			// Needs at least two control points. Point 1 is set to 0.9 × height, and every later
			// point sits one step (point 1 − point 0) above the one before. For example, with
			// point 0 at y 0 and height 2, points 1, 2 and 3 land at y 1.8, 3.6 and 5.4, if x and
			// z match.
			Vector3 localPosition = this.PunktyKontrolne[1].localPosition;
			localPosition.y = this.height_control * 0.9f;
			this.PunktyKontrolne[1].localPosition = localPosition;
			Vector3 step = this.PunktyKontrolne[1].localPosition - this.PunktyKontrolne[0].localPosition;
			for (int i = 2; i != this.PunktyKontrolne.Length; i++)
			{
				this.PunktyKontrolne[i].localPosition = this.PunktyKontrolne[i - 1].localPosition + step;
			}
			// The clay texture scale uses 1/height, so a saved height of 0 gives an infinite scale.
			float height = this.height_control;
			// An unknown clay id falls back to the inventory's default clay.
			Materialy glina = Inventory.instance.getInventoryItemByID(this.save.glinka_id);
			if (glina == null)
			{
				glina = Inventory.instance.DefaultGlina;
			}
			if (glina != null)
			{
				// bump_id is clamped into each texture array on its own, so an id that is too
				// large picks the last entry. For example, id 5 with three names gives index 2.
				int index = Mathf.Clamp(this.save.bump_id, 0, glina.TeksturaBurnedName.Length - 1);
				this.GlinaMaterial.SetTexture("_MainTex", (Texture2D)Resources.Load("_brushes/" + glina.TeksturaBurnedName[index]));
				this.GlinaMaterial.SetTextureScale("_MainTex", new Vector2(1f, -(1f / height)));
				index = Mathf.Clamp(this.save.bump_id, 0, glina.TeksturaBump.Length - 1);
				this.MeshZFreezowany.renderer.material.SetTexture("_BumpMap", (Texture2D)Resources.Load("_brushes/" + glina.TeksturaBump[index]));
				this.MeshZFreezowany.renderer.material.SetTextureScale("_MainTex", new Vector2(1f, height));
				// With scale h and offset 1 − h, the mesh's 0..1 v range samples the top part of
				// the texture. For h = 0.8 that is 0.2..1.0.
				this.MeshZFreezowany.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 1f - height));
				this.MeshZFreezowany.renderer.material.SetColor("_SpecColor", glina.Specular);
				this.MeshZFreezowany.renderer.material.SetFloat("_Shininess", glina.Shines);
			}
			this.MeshZFreezowany.material.SetTexture("_MainTex", BakeCamera.instance.getBakedTexture());
			for (int k = 0; k != this.PunktyKontrolne.Length; k++)
			{
				// Skale needs at least as many entries as there are control points.
				this.PunktyKontrolne[k].localScale = this.save.Skale[k];
			}
			// Each of the 32 saved colours fills an 8 × 2 block at columns 0–7 and rows 2j and 2j
			// + 1. Colour 3, for example, covers rows 6 and 7. The texture must be at least 8 ×
			// 64.
			for (int j = 0; j != 32; j++)
			{
				this.TeksturaKolorow.SetPixel(0, j * 2, this.save.save_farby[j]);
				this.TeksturaKolorow.SetPixel(1, j * 2, this.save.save_farby[j]);
				this.TeksturaKolorow.SetPixel(2, j * 2, this.save.save_farby[j]);
				this.TeksturaKolorow.SetPixel(3, j * 2, this.save.save_farby[j]);
				this.TeksturaKolorow.SetPixel(4, j * 2, this.save.save_farby[j]);
				this.TeksturaKolorow.SetPixel(5, j * 2, this.save.save_farby[j]);
				this.TeksturaKolorow.SetPixel(6, j * 2, this.save.save_farby[j]);
				this.TeksturaKolorow.SetPixel(7, j * 2, this.save.save_farby[j]);
				this.TeksturaKolorow.SetPixel(0, j * 2 + 1, this.save.save_farby[j]);
				this.TeksturaKolorow.SetPixel(1, j * 2 + 1, this.save.save_farby[j]);
				this.TeksturaKolorow.SetPixel(2, j * 2 + 1, this.save.save_farby[j]);
				this.TeksturaKolorow.SetPixel(3, j * 2 + 1, this.save.save_farby[j]);
				this.TeksturaKolorow.SetPixel(4, j * 2 + 1, this.save.save_farby[j]);
				this.TeksturaKolorow.SetPixel(5, j * 2 + 1, this.save.save_farby[j]);
				this.TeksturaKolorow.SetPixel(6, j * 2 + 1, this.save.save_farby[j]);
				this.TeksturaKolorow.SetPixel(7, j * 2 + 1, this.save.save_farby[j]);
			}
			this.TeksturaKolorow.Apply();
			for (int l = 0; l != 32; l++)
			{
				// A material_id of −1 marks an empty stripe slot.
				if (this.save.save_wzorkow[l].material_id != -1)
				{
					this.MakeSaveWzorek(l, this.save.save_wzorkow[l].material_id, this.save.save_wzorkow[l].pasek_y);
				}
			}
		}
		// This is invoked by method name and runs even when the save was null.
		base.Invoke("OnLoaded", 0.2f);
		// The shadow follows the base point's x scale, which was restored from Skale[0].
		this.shadow.SetScale(this.PunktyKontrolne[0].localScale.x);
	}

	/// <summary>
	/// Pastes one saved pattern stripe. Returns early while Znaczek is null, as it is for an id
	/// missing from the inventory.
	/// </summary>
	public void MakeSaveWzorek(int pozycja_y, int material_id, int pasek_y)
	{
		if (material_id == -1)
		{
			material_id = 200;
		}
		Materialy znaczek = Inventory.instance.getInventoryItemByID(material_id);
		this.SetZnaczek(znaczek, false);
		if (this.Znaczek == null)
		{
			return;
		}
		int pos_y = pozycja_y;
		// Version 0 saves store the row one higher and count the band from the other end. Row 10
		// with band 1 of a 4-band item becomes row 9, band 2. Row 0 becomes −1, which
		// PasteTexturePasek skips.
		if (this.save.version == 0)
		{
			pos_y--;
			this.PasteTexturePasek(pos_y, znaczek.Height - pasek_y - 1);
		}
		else
		{
			this.PasteTexturePasek(pos_y, pasek_y);
		}
	}

	/// <summary>
	/// Shows band pasek_y of the current Znaczek on stripe pos_y. Each band is 1/Height of the
	/// texture. For Height 4 and band 1: offset 0.75 and scale −0.25, so v runs from 0.75 down to
	/// 0.5, flipped. Rows outside 0..31 are ignored, and Stripes needs 32 entries.
	/// </summary>
	private void PasteTexturePasek(int pos_y, int pasek_y)
	{
		float rozmiar = 1f / this.wybrany_material.Height;
		float rozstaw = rozmiar * pasek_y;
		if (pos_y >= 0 && pos_y <= 31)
		{
			this.Stripes[pos_y].material.SetTexture("_MainTex", this.Znaczek);
			this.Stripes[pos_y].material.SetTextureOffset("_MainTex", new Vector2(0f, 1f - rozstaw));
			this.Stripes[pos_y].material.SetTextureScale("_MainTex", new Vector2(this.wybrany_material.TilingX, -rozmiar));
		}
	}

	/// <summary>
	/// Loads the item's brush texture and makes the item current. Paint items also cache their
	/// pixels in znaczek_data. Ornament items only record their id in save, which must be non-null
	/// then. Null clears both the item and the texture.
	/// </summary>
	public void SetZnaczek(Materialy nowy_znaczek, bool clear_memory)
	{
		if (nowy_znaczek != null)
		{
			if (nowy_znaczek.Kategoria != ShopCategory.Ornaments)
			{
				this.wybrany_material = nowy_znaczek;
				this.Znaczek = (Texture2D)Resources.Load("_brushes/" + nowy_znaczek.TeksturaName);
				if (nowy_znaczek.Farba)
				{
					this.znaczek_data = this.Znaczek.GetPixels();
				}
			}
			else
			{
				this.save.ornament_id = nowy_znaczek.id;
			}
		}
		else
		{
			this.wybrany_material = null;
			this.Znaczek = null;
		}
	}

	private void OnApplicationQuit()
	{
		// Puts the shared colour texture back to plain white when the application quits.
		this.FillTexture(this.TeksturaKolorow, Color.white);
	}

	/// <summary>
	/// Builds one row of col and writes it to every row, then uploads the result without
	/// recomputing mipmaps.
	/// </summary>
	private void FillTexture(Texture2D tex, Color col)
	{
		Color[] row = new Color[tex.width];
		for (int i = 0; i != tex.width; i++)
		{
			row[i] = col;
		}
		for (int j = 0; j != tex.height; j++)
		{
			tex.SetPixels(0, j, tex.width, 1, row);
		}
		tex.Apply(false);
	}

	public ShadowControl shadow;

	public string data;

	public MeshRenderer MeshZFreezowany;

	public SkinnedMeshRenderer MeshFilterDzbanka;

	public SkinnedMesh Freezed;

	public Transform Shadow;

	public Transform[] PunktyKontrolne;

	public Texture2D TeksturaKolorow;

	public Material GlinaMaterial;

	public Materialy wybrany_material;

	public Materialy wybrana_glina;

	public Renderer[] Stripes;

	private Color[] znaczek_data;

	private Texture2D Znaczek;

	private bool znaczek_loop;

	private DzbanekSave save;

	private float height_control;

	private int frames_to_freeze;

	private bool first_frame = true;
}
