using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Catalogue of clays, colours, pattern families and ornaments. Fills the item strips for the shop
/// and the brush pages, and keeps the item to buy and the chosen collection piece.
/// </summary>
public class Inventory : MonoBehaviour 
{
	public static Inventory instance;
	
	public MailBox mailbox;
	public Email current_mail;
	
	public Materialy DefaultGlina;
	
	public WzorekCategory[] Kategorie;
	
	// Strips filled by the next Fill/Select call
	private MenuSelector selektor_kategori;
	private MenuSelector selektor_itemsow;
	
	private MenuSelectorItem item_to_buy;
	private MenuSelectorItem collection_item;
	
	void Awake() 
	{
		instance = this;
		
		for(int i = 0; i != Kategorie.Length; i++)
		{
			WzorekCategory kategoria = Kategorie[i];
			for(int j = 0; j != kategoria.Lista.Length; j++)
			{
				Materialy item = kategoria.Lista[j];
				item.Kategoria = kategoria.Kategoria;
				
				// Bought in an earlier run (see MenuSelectorItem.Sold)
				if(PlayerPrefs.GetInt("ItemKupiony" + item.id.ToString(), 0) == 1)
					item.Kupiony = true;
			}
		}
		
		PoliczKupione();
	}
	
	void Start() 
	{
		// MailBox has filled its list in its own Start by now.
		UpdateCurrentMail();
		
		// Lite version: only the demo slots of the collection. Like MailBox, skip it without SaveGame.
		if(SaveGame.instance != null && SaveGame.IsAllItems() != 1)
		{
			if(SaveGame.instance.DemoIleSlotowKolekcji > 0)
				SaveGame.instance.MaxDzbaneksNo = SaveGame.instance.DemoIleSlotowKolekcji;
		}
	}
	
	/// <summary>
	/// Pattern families are all categories but clays, colours, ornaments and the special ones.
	/// </summary>
	bool isWzorekFamily(ShopCategory category)
	{
		return category != ShopCategory.None
			&& category != ShopCategory.Glinki
			&& category != ShopCategory.Farby
			&& category != ShopCategory.Ornaments
			&& category != ShopCategory.All
			&& category != ShopCategory.Dummy;
	}
	
	bool hasBoughtItems(WzorekCategory kategoria)
	{
		for(int j = 0; j != kategoria.Lista.Length; j++)
		{
			if(kategoria.Lista[j].Kupiony)
				return true;
		}
		return false;
	}
	
	// Counts the owned colours, patterns and ornaments into SaveGame
	void PoliczKupione()
	{
		int farby = 0;
		int wzorki = 0;
		int ornamenty = 0;
		
		for(int i = 0; i != Kategorie.Length; i++)
		{
			WzorekCategory kategoria = Kategorie[i];
			for(int j = 0; j != kategoria.Lista.Length; j++)
			{
				if(!kategoria.Lista[j].Kupiony)
					continue;
				
				if(kategoria.Kategoria == ShopCategory.Farby)
					farby++;
				else if(kategoria.Kategoria == ShopCategory.Ornaments)
					ornamenty++;
				else if(isWzorekFamily(kategoria.Kategoria))
					wzorki++;
			}
		}
		
		SaveGame.FarbyNo = farby;
		SaveGame.WzorkiNo = wzorki;
		SaveGame.OrnamentsNo = ornamenty;
	}
	
	/// <summary>
	/// Item with this id from any category, or null. Ornament id 1000 (no ornament) finds nothing.
	/// </summary>
	public Materialy getInventoryItemByID(int id)
	{
		for(int i = 0; i != Kategorie.Length; i++)
		{
			WzorekCategory kategoria = Kategorie[i];
			for(int j = 0; j != kategoria.Lista.Length; j++)
			{
				if(kategoria.Lista[j].id == id)
					return kategoria.Lista[j];
			}
		}
		return null;
	}
	
	public ShopCategory getWzorekFamilyByID(int id)
	{
		for(int i = 0; i != Kategorie.Length; i++)
		{
			WzorekCategory kategoria = Kategorie[i];
			for(int j = 0; j != kategoria.Lista.Length; j++)
			{
				if(kategoria.Lista[j].id == id)
					return kategoria.Kategoria;
			}
		}
		return ShopCategory.None;
	}
	
	public void SetSelectors(MenuSelector categories, MenuSelector items)
	{
		selektor_kategori = categories;
		selektor_itemsow = items;
	}
	
	/// <summary>
	/// One tile per shop category. The lite version shows only the demo categories, the inactive
	/// ones with a ribbon and nothing to buy.
	/// </summary>
	public void ShopFillCategorySelector()
	{
		selektor_kategori.ClearSelector();
		selektor_itemsow.ClearSelector();
		item_to_buy = null;
		
		for(int i = 0; i != Kategorie.Length; i++)
		{
			WzorekCategory kategoria = Kategorie[i];
			ShopCategory cat = kategoria.Kategoria;
			
			if(cat == ShopCategory.None || cat == ShopCategory.All || cat == ShopCategory.Dummy)
				continue;
			
			// The full version shows all; the lite one its demo categories, and the inactive ones behind the ribbon.
			bool aktywna = SaveGame.IsAllItems() == 1 || System.Array.IndexOf(SaveGame.instance.DemoKategorie, (int)cat) != -1;
			bool nieaktywna = !aktywna && System.Array.IndexOf(SaveGame.instance.DemoKategorieInactive, (int)cat) != -1;
			if(aktywna || nieaktywna)
				selektor_kategori.AddShopSelectorCategory(kategoria.IkonaSklepowa, cat, kategoria.NazwaID, nieaktywna);
		}
	}
	
	// Shop category tapped: list what is still for sale in it (neither owned nor free)
	public void SelectCategory(MenuSelectorItem category_item)
	{
		selektor_itemsow.ClearSelector();
		item_to_buy = null;
		
		for(int i = 0; i != Kategorie.Length; i++)
		{
			WzorekCategory kategoria = Kategorie[i];
			if(kategoria.Kategoria != category_item.Category)
				continue;
			
			for(int j = 0; j != kategoria.Lista.Length; j++)
			{
				Materialy item = kategoria.Lista[j];
				if(!item.Kupiony && item.Cena != 0)
					selektor_itemsow.AddShopSelectorItem(item, category_item.permanent_disabled);
			}
		}
	}
	
	public void SetItemToBuy(MenuSelectorItem item)
	{
		item_to_buy = item;
	}
	
	public MenuSelectorItem getItemToBuy()
	{
		return item_to_buy;
	}
	
	/// <summary>
	/// Buys the chosen item if it can be bought and paid for. The tile stores it, takes the money
	/// and goes away.
	/// </summary>
	public void BuySelectedItem()
	{
		if(item_to_buy == null || item_to_buy.permanent_disabled)
			return;
		
		Materialy item = item_to_buy.getZnaczek();
		if(item.Cena > SaveGame.getKapucha())
			return;
		
		item.Kupiony = true;
		item_to_buy.Sold();
		PoliczKupione();
		
		item_to_buy = null;
	}
	
	public void SetCollectionItem(MenuSelectorItem item)
	{
		collection_item = item;
	}
	
	public MenuSelectorItem getCollectionItem()
	{
		return collection_item;
	}
	
	/// <summary>
	/// One tile per pattern family the player owns something from. Keeps the selected family
	/// valid, as AddSelectorCategory highlights it.
	/// </summary>
	public void PaintingFillCategorySelector()
	{
		selektor_kategori.ClearSelector();
		
		List<WzorekCategory> rodziny = new List<WzorekCategory>();
		bool selected_found = false;
		for(int i = 0; i != Kategorie.Length; i++)
		{
			WzorekCategory kategoria = Kategorie[i];
			if(isWzorekFamily(kategoria.Kategoria) && hasBoughtItems(kategoria))
			{
				rodziny.Add(kategoria);
				if((int)kategoria.Kategoria == SaveGame.SelectedBrushCategory)
					selected_found = true;
			}
		}
		
		if(!selected_found && rodziny.Count > 0)
			SaveGame.SelectedBrushCategory = (int)rodziny[0].Kategoria;
		
		for(int i = 0; i != rodziny.Count; i++)
		{
			selektor_kategori.AddSelectorCategory(rodziny[i].Kategoria, rodziny[i].NazwaID);
		}
	}
	
	// Owned patterns of the selected family
	public void FillWzorkiSelector()
	{
		selektor_itemsow.ClearSelector();
		if(isWzorekFamily((ShopCategory)SaveGame.SelectedBrushCategory))
			DodajPosiadane((ShopCategory)SaveGame.SelectedBrushCategory, false);
	}
	
	public void FillColorsSelector()
	{
		selektor_kategori.ClearSelector();
		selektor_itemsow.ClearSelector();
		DodajPosiadane(ShopCategory.Farby, false);
	}
	
	public void FillOrnamentsSelector()
	{
		selektor_kategori.ClearSelector();
		selektor_itemsow.ClearSelector();
		DodajPosiadane(ShopCategory.Ornaments, false);
	}
	
	// Free clays are always there, the others once bought
	public void FillGlinkiSelector()
	{
		selektor_kategori.ClearSelector();
		selektor_itemsow.ClearSelector();
		DodajPosiadane(ShopCategory.Glinki, true);
	}
	
	// Puts the bought items of a category (and the free ones, when asked) on the item strip
	void DodajPosiadane(ShopCategory szukana, bool darmowe)
	{
		for(int i = 0; i != Kategorie.Length; i++)
		{
			WzorekCategory kategoria = Kategorie[i];
			if(kategoria.Kategoria != szukana)
				continue;
			
			for(int j = 0; j != kategoria.Lista.Length; j++)
			{
				Materialy item = kategoria.Lista[j];
				if(item.Kupiony || (darmowe && item.Cena == 0))
					selektor_itemsow.AddSelectorItem(item);
			}
		}
	}
	
	public void UpdateCurrentMail()
	{
		current_mail = mailbox.getCurrentMail();
	}
}
