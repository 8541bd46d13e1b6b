/*
 * Plain data for one pot, shaped for XmlSerializer. Its public fields are written out, and the
 * fields marked XmlIgnore (the two list fields and the flag) are left out of the stored XML.
 */
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;

public class DzbanekSave
{
	[XmlIgnore]
	public List<Color[]> historia_farby = new List<Color[]>();
	/// <summary>
	/// Indexed by slot 0 to 31; a material_id of -1 marks an empty slot. SaveGame.loadHistory and
	/// Sell.CalcPrice skip those slots.
	/// </summary>
	public PasekWzorkow[] save_wzorkow;
	public Vector3[] Skale;
	
	[XmlIgnore]
	public List<PasekWzorkow[]> historia_wzorkow = new List<PasekWzorkow[]>();
	
	public Color[] save_farby;
	public int save_id;
	public int bump_id;
	public int version;
	public float height;
	public string guid_name;
	[XmlIgnore]
	public bool history_updated = false;
	
	public int glinka_id;
	public int ornament_id;
	
	public DzbanekSave()
	{
       	// All 32 slots start empty (-1), so a fresh save has no patterns and reading any slot
       	// never meets null.
       	save_wzorkow = new PasekWzorkow[32];
        for (int j = 0; j != 32; j++)
        {
            save_wzorkow[j] = new PasekWzorkow();
            save_wzorkow[j].material_id = -1;
        }
        
        // Seven zero vectors. Sell.CalcPrice reads the x and z of each one.
        Skale = new Vector3[7];
		
		glinka_id = 11;
		// Sell.CalcPrice adds its ornament bonus only when ornament_id differs from 1000, so a new
		// save gets none.
		ornament_id = 1000;
	}
}

public class PasekWzorkow
{
    public int material_id;
    public int pasek_y;
	
	public PasekWzorkow()
	{}
}
