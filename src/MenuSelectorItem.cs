/*
 * One button in a MenuSelector strip, standing for a material, a category or a saved collection
 * piece. Its Update fades the button to 0.2 alpha when the material costs more than the cached
 * coin count and is not bought, or when the button is permanently disabled. Update also blends the
 * selection highlight in or out after Select or Unselect, and slides the button toward slot x,
 * which is the selector ID × the selector's itemWidth. Sold and DeleteItem take the button out of
 * the selector's list and renumber the rest, after which it shrinks, fades and destroys itself.
 * setSelector must be called before Update first runs, since the slide reads the selector.
 */
using UnityEngine;

public class MenuSelectorItem : MonoBehaviour 
{
	public Materialy material;
	
	public SelectorButtonMode ButtonMode;
	
	// Button category index (must be ShopCategory)
	private ShopCategory category;
	public ShopCategory Category
	{
		get { return category; }
		set { category = value; }
	}
	
	private int save_id;
	public int saveID
	{
		get { return save_id; }
		set { save_id = value; }
	}
	
	// Is sold? then hide
	private bool sold;
	
	// Podpis
	public TextMesh Podpis;
	/// <summary>
	/// Label text captured in Awake. setCena uses it as the format pattern for the price.
	/// </summary>
	private string orginal_podpis;
	
	
	/// <summary>
	/// Each flag drives the _Blend fade in Update and clears itself when the blend reaches its end
	/// value.
	/// </summary>
	private bool selected;			// Is selected, for scale ofc
	private bool unselected;
	
	private float focus_value_target;
	private float focus_value;
	
	public Color SelectColor;
	public Color FocusColor;
	public Color DeselectColor;
	
	private Vector3 orginal_scale;
	/// <summary>
	/// selection_blend is the _Blend alpha shared by select and unselect; disabled_blend is the dim
	/// alpha that eases to 0.2.
	/// </summary>
	private float selection_blend;
	private float disabled_blend;
	

	[HideInInspector]
	public bool permanent_disabled;
	
	private int selector_id;
	private MenuSelector my_selector;
	
	/// <summary>
	/// Cached coin count, read again on enable and kept up to date through
	/// SaveGame.onKapuchaChanged while the item is enabled.
	/// </summary>
	private int	local_kapucha = 0;
	
	/*
		Stores "settings" for this object, loads what ever we need to get it work right
	*/
	private Color org_podpis_color;
	private void Awake() 
	{
		if(Podpis)
			orginal_podpis = Podpis.text;
		
		sold = false;
		orginal_scale = transform.localScale;
		
		if(Podpis!=null)
			org_podpis_color = Podpis.renderer.material.color;
		
		// material is reset to null here. Awake runs during Instantiate for an active prefab, so a
		// material set right after instantiation is kept.
		material = null;
		
		selection_blend = 0f;
		disabled_blend = 1f;
	}

	private void Start()
	{
		local_kapucha = SaveGame.getKapucha();
	}
	
	private void OnEnable()
	{
		local_kapucha = SaveGame.getKapucha();
		// The handler is added on each enable and removed on each disable, so a disabled or
		// destroyed item is not left subscribed to the event.
		SaveGame.onKapuchaChanged += onKapuchaChanged;
	}
	
	private void OnDisable()
	{
		SaveGame.onKapuchaChanged -= onKapuchaChanged;
	}
	
	private void Update() 
	{
		if((material != null) && (!sold))
		{
			// For example, a price of 50 with 30 coins and no purchase fades toward alpha 0.2 by
			// 20% per frame. An item that is bought but unaffordable meets neither test and keeps
			// its alpha.
			if(((material.Cena > local_kapucha) && !material.Kupiony) || (permanent_disabled))
			{
				Color col = Color.white;
				col.a = disabled_blend;
				disabled_blend = Mathf.Lerp(disabled_blend, 0.2f, 0.2f );
				
				renderer.material.SetColor("_Color", col);
			}	
			
			if((material.Cena <= local_kapucha) && !permanent_disabled)
			{	
				Color col = Color.white;
				col.a = renderer.material.GetColor("_Color").a;
				col.a = Mathf.Lerp(col.a, 1.0f, 0.2f);
				
				renderer.material.SetColor("_Color", col);
			}
		}
		
		// A sold item shrinks and fades 10% per frame and its label 30%, and it is destroyed once
		// scale x falls to 0.01.
		if(sold)
		{
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, 0.1f);
			Color col = Color.white;
			col.a = renderer.material.GetColor("_Color").a;
			col.a = Mathf.Lerp(col.a, 0.0f, 0.1f);
			renderer.material.SetColor("_Color", col);
			renderer.material.SetColor("_Blend", col);
			
			if( Podpis!=null )
			{
				col = Podpis.renderer.material.color;
				col.a = Mathf.Lerp(col.a, 0.0f, 0.3f);
				
				Podpis.renderer.material.SetColor("_Color", col);
			}
			
			if(transform.localScale.x <= 0.01f)
				Destroy(gameObject);
		}
		
		if(selected)
		{	
			Color newColor = Color.white;
			newColor.a = selection_blend;
			selection_blend = Mathf.Lerp(selection_blend, 1f, 0.1f);
			renderer.material.SetColor("_Blend", newColor);
			
			if(selection_blend >= 1.0f)
				selected = false;
		}
		
		if(unselected)
		{	
			Color newColor = Color.white;
			newColor.a = selection_blend;
			selection_blend = Mathf.Lerp(selection_blend, 0f, 0.1f);
			renderer.material.SetColor("_Blend", newColor);
			
			if(selection_blend <= 0.0f)
				unselected = false;
		}
		
		// For example, ID 2 × 0.7 = 1.4. The item moves 5% of the gap per frame until it is within
		// 0.01.
		float slot_x = (selector_id * my_selector.itemWidth);
		
		
		if(Mathf.Abs(transform.localPosition.x - slot_x) > 0.01f)
		{
			Vector3 positions = transform.localPosition;
			positions.x = slot_x;
			transform.localPosition = Vector3.Lerp(transform.localPosition, positions, 0.05f);
		}
	}

	void onKapuchaChanged(int new_kapucha)
	{
		local_kapucha = new_kapucha;
	}
	
	public void Sold()
	{	
		// Marks the material as bought in PlayerPrefs under ItemKupiony plus its id, and subtracts
		// its price from the coins.
		PlayerPrefs.SetInt("ItemKupiony" + material.id.ToString(), 1);
		SaveGame.changeKapucha(-material.Cena);
		
		sold = true;
		selected = false;
		unselected = false;
		
		// Leaves the selector's list and renumbers the rest, so the remaining items slide into the
		// gap.
		if(my_selector)
		{
			my_selector.RemoveMe(this);
			my_selector.ReDoIds();
		}
	}
	
	/// <summary>
	/// Same removal as Sold, without the purchase record or the price change.
	/// </summary>
	public void DeleteItem()
	{
		sold = true;
		selected = false;
		unselected = false;
		
		if(my_selector)
		{
			my_selector.RemoveMe(this);
			my_selector.ReDoIds();
		}
	}
	

	
	public void setName(string name)
	{
		Podpis.text = name;
	}
	public void setCena(int cena)
	{
		// A {0} in the original label is replaced by the price. Each call formats from the stored
		// pattern, not from the current text.
		Podpis.text = string.Format(orginal_podpis, cena );
	}
	//Change
	public void setMaterial(Materialy new_material)
	{
		// An unaffordable, unbought material starts at the dimmed alpha right away instead of
		// fading down from full in Update.
		material = new_material;
		
		//see Update()
		
		if((material.Cena > local_kapucha) && !material.Kupiony)
		{
			Color col = Color.white;
			disabled_blend = 0.2f;
			col.a = disabled_blend;
			
			renderer.material.SetColor("_Color", col);
			
		}
	}
	
	public void setSelector(MenuSelector selector)
	{
		my_selector = selector;
	}
	/// <summary>
	/// With update_position the item jumps to its slot; without it, Update slides it there. In the
	/// jump case my_selector must already be set.
	/// </summary>
	public void setSelectorID(int id, bool update_position)
	{
		selector_id = id;
		
		if(update_position)
		{
			float slot_x = (selector_id * my_selector.itemWidth);

			Vector3 positions = transform.localPosition;
			positions.x = slot_x;
			transform.localPosition = positions;
		}
	}
	
	public Materialy getZnaczek()
	{
		return material;
	}
	

	/// <summary>
	/// Has no effect while the select blend is running.
	/// </summary>
	public void FocusText(bool mode)
	{		
		TextSettings ts = (TextSettings)gameObject.GetComponent(typeof(TextSettings));

		if(!selected && ts)
		{
			if(mode )
				ts.mColor = FocusColor;
			else
				ts.mColor = DeselectColor;
		}

	}
	
	public bool isSold()
	{
		return sold;
	}
	

	/// <summary>
	/// Select and Unselect set the label color through TextSettings when it is present, and start
	/// the opposite blends in Update.
	/// </summary>
	public void Select()
	{
		TextSettings ts = (TextSettings)gameObject.GetComponent(typeof(TextSettings));
		if(ts)
			ts.mColor = SelectColor;
		selected = true;
		unselected = false;
	}
	public void Unselect()
	{
		TextSettings ts = (TextSettings)gameObject.GetComponent(typeof(TextSettings));
		if(ts)
			ts.mColor = DeselectColor;
		selected = false;
		unselected = true;
	}
}
