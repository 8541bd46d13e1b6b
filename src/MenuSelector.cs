/*
 * Horizontal scrolling strip of MenuSelectorItem buttons under ItemsFolder. The Add methods
 * instantiate a prefab per entry, give it the next slot index and keep it in itemsy_selectora.
 * LateUpdate eases the folder toward selector_x_target, turns mouse drags into scrolling with
 * momentum, and turns short taps into selections. What a tap does depends on the item's ButtonMode
 * and is routed to Picker, Inventory, PotterWheel or SaveGame, with prev_selection tracking the
 * highlighted item. Input is read only while activated is set: onWlotEnd and Reactivate turn it
 * on, and onWylot and collection taps turn it off.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class MenuSelector : MonoBehaviour 
{
	public bool PamietajSelekcje;
	public float itemWidth = 0.7f;

	public GameObject ItemsFolder;
	public GameObject ItemPrefab;

	public GameObject ItemPrefabRibbon;
	
	private float panelWidth;
	private float totalItemsWidth;
	private float selector_x;
	/// <summary>
	/// Scroll position the strip eases toward. Drags add to it directly, and OgraniczSlidera pulls
	/// it back inside the bounds.
	/// </summary>
	public float selector_x_target;
	private float orginal_x;
	private float orginal_z;
	private Vector3 selector_position;
	
	/// <summary>
	/// Spawned item objects in slot order. An item's slot x is its selector ID times itemWidth.
	/// </summary>
	public List<GameObject> itemsy_selectora;
	
	private bool grabbed;
	private bool activated;
	private Vector3 grab_point;
	private Vector3 grab_start_point;
	
	private MenuSelectorItem prev_selection;
	/// <summary>
	/// Strip position restored by onWlotStart; it is saved by onWylot and by SelectCollectionItem.
	/// </summary>
	private float selected_memory_pos;
	
	/// <summary>
	/// Textures created from external PNGs for collection items. Unlike the Resources textures, the
	/// selector destroys these in ClearSelector.
	/// </summary>
	private List<Texture2D> textury_do_wywalenia;
	
	/// <summary>
	/// While true, for half a second after onWlotStart, LateUpdate does not ease selector_x, so the
	/// strip stays off to the side.
	/// </summary>
	private bool delay_block = false;
		
		
	/// <summary>
	/// Drag speed in world units per second. It keeps the strip gliding after release and decays in
	/// OgraniczSlidera.
	/// </summary>
	private float velocity;
	
	public Transform LeftBorder;
	public Transform RightBorder;
	
	private float ScreenWidth;
	
	
	/// <summary>
	/// Raised after a shop category tap: the unavailable one for items marked permanent_disabled,
	/// the available one otherwise.
	/// </summary>
	public System.Action onAvailableCategorySelected, onUnavailableCategorySelected;
	
	
	/*
	   Starts the selector and fills it with items
	*/
	private void Awake() 
	{
		selector_position = Vector3.zero;
	}
	void Start() 
	{
		panelWidth = 0.0f;
		
		textury_do_wywalenia = new List<Texture2D>();
		
		itemsy_selectora = new List<GameObject>();
		selector_position = Vector3.zero;
		// The folder's starting x and z are the base to which LateUpdate adds the scroll offset
		// each frame.
		orginal_x = ItemsFolder.transform.localPosition.x;
		orginal_z = ItemsFolder.transform.localPosition.z;
		grabbed = false;
		prev_selection = null;
		activated = false;
					
		selected_memory_pos = 0.0f;
	}

	void LateUpdate() 
	{
		totalItemsWidth = 10;		
		
		if(RightBorder && LeftBorder)
		{
			// Panel width comes from the two border transforms. Without both borders it keeps its
			// previous value, which starts at 0.
			panelWidth = RightBorder.position.x - LeftBorder.position.x;
		}
		
		// Moves 15% of the remaining distance each frame. For example, from 0 toward -3 it goes to
		// -0.45, then to -0.83.
		if(!delay_block)
			selector_x = Mathf.Lerp(selector_x, selector_x_target, 0.15f);
			
		// Shifts the folder left by half the panel minus half an item. With panelWidth 4 and
		// itemWidth 0.7 that is 1.65, so at scroll 0 item slot 0 (local x 0) lands 1.65 left of
		// the folder's original x.
		selector_position.x = orginal_x + selector_x - ((panelWidth/2.0f) - (itemWidth/2.0f));
		selector_position.z = orginal_z;
		ItemsFolder.transform.localPosition = selector_position;
		
		// No activity for selector seted
		if(!activated) return;
		
		// Camera
		Camera cam = GameMenu.instance.GUICamera;
		
		// A press on the selector's own collider starts a grab and records where it began, so the
		// release can tell a tap from a drag.
		if (Input.GetMouseButtonDown (0)) 
		{
	        RaycastHit hit = new RaycastHit();
    	    if (this.collider.Raycast (cam.ScreenPointToRay (Input.mousePosition), out hit, Mathf.Infinity) )
			{
        	    grabbed = true;
				
				grab_point = hit.point;
				grab_start_point = hit.point;
			}
        }
		// On release, a point less than 0.1 world units from the grab start counts as a tap. A
		// second ray, narrowed by the layer mask, then finds the item under the pointer. Each
		// ButtonMode test below is checked independently.
		if (Input.GetMouseButtonUp (0)) 
		{
			grabbed = false;
			RaycastHit hit = new RaycastHit();
			// First hit gameboard to check distance		
		    if (this.collider.Raycast (cam.ScreenPointToRay (Input.mousePosition), out hit, Mathf.Infinity) )
			{
				if(Vector3.Distance(grab_start_point, hit.point) < 0.1f)
				{
			        // Second hit to check selected element...
			        if(Physics.Raycast(cam.ScreenPointToRay (Input.mousePosition), out hit, Mathf.Infinity, 0x0800))
			        {
                        // The hit object is taken to carry a MenuSelectorItem, and its ButtonMode
                        // picks what the tap does.
                        MenuSelectorItem menuItem = (MenuSelectorItem)hit.transform.gameObject.GetComponent(typeof(MenuSelectorItem));
                        
                        // Check if in "select item" mode
                        if(menuItem.ButtonMode == SelectorButtonMode.SelectBrush)
                        {		
        	                // Change old selection
    	                    if(prev_selection)
	                        	prev_selection.Unselect();
                        
	                        // Brush taps reselect even when the same item is tapped again, and
	                        // they pass its material to Picker.
	                        menuItem.Select();
    	                    prev_selection = menuItem;
        	            
                            Picker.instance.onSelectorButton(menuItem.getZnaczek());
                        }
                        
                        // A shop category tap is ignored when that category is already selected.
                        // Otherwise Inventory switches category and one of the two callbacks
                        // fires.
                        if((menuItem.ButtonMode == SelectorButtonMode.SelectShopCategory) && (prev_selection != menuItem))
			    		{
                            if(prev_selection)
                                prev_selection.Unselect();
                                                                    
                            menuItem.Select();
                            prev_selection = menuItem;
                        
			    			Inventory.instance.SelectCategory(menuItem);
			    			
			    			if(menuItem.permanent_disabled)
			    			{
								if(onUnavailableCategorySelected != null)
									onUnavailableCategorySelected();	// to remove all custom items buttons for example.
							}
			    			else
			    			{
								if(onAvailableCategorySelected != null)
									onAvailableCategorySelected();	// remove autocategory or/and enable custom ones
							}
			    		}
                        
                        
                        // Thats here, just for shops sake
                        if((menuItem.ButtonMode == SelectorButtonMode.SelectShopItem) && ( menuItem.getZnaczek().Cena <= SaveGame.getKapucha() ))
                        {   // When clicking on a new item
                            // Change old selection
                            if(prev_selection)
                                prev_selection.Unselect();
                            
                            // Shop items are selectable only when their price is at most the
                            // current coins from SaveGame.getKapucha. The chosen item goes to
                            // Inventory as the item to buy.
                            menuItem.Select();          // Change color
                            prev_selection = menuItem;
                            
                            
    		                Inventory.instance.SetItemToBuy(menuItem);
                        }
                        
                        // A collection tap loads the chosen save into the wheel and records it as
                        // last edited. It also clears activated for one second through Invoke, so
                        // LateUpdate returns before reading input until Reactivate runs.
                        if((menuItem.ButtonMode == SelectorButtonMode.CollectionItem) && (menuItem != getSelection()))
                        {
                            // Change old selection
                            
                            SelectCollectionItem(menuItem);

                            
                            PotterWheel.instance.PodmienDzbanekKolekcja();
    		                SaveGame.instance.SheduleLoadCollectionDzban(menuItem.saveID);
    		                SaveGame.setLastEditedSaveID(menuItem.saveID);
                            
                            activated = false;
                            Invoke("Reactivate", 1.0f);
                        }
                        
                        if((menuItem.ButtonMode == SelectorButtonMode.SelectMaterialCategory))
                        {
                        	// Unused assets are unloaded on every material category tap, even a
                        	// repeated one. Only a new selection stores the category, and the
                        	// Dummy category changes the highlight without refilling.
                        	Resources.UnloadUnusedAssets();
                        	
                        	if((menuItem != getSelection()))
                        	{                        	
	                        	// Change old selection
	                            if(prev_selection)
	                                prev_selection.Unselect();
	                            
	                            
	                            menuItem.Select();          // Change color
	                            prev_selection = menuItem;
	                            
	                            if(menuItem.Category != ShopCategory.Dummy)
	                            {	
	                                SaveGame.SelectedBrushCategory = (int)menuItem.Category;
	                                Inventory.instance.FillWzorkiSelector();	                            	
	                            }
	                        }
                        }
                    }
                }
             }
		}
		
		// Bounds and momentum apply only while the button is up, so a drag can pull the strip past
		// either end until release.
		if(!Input.GetMouseButton(0))
		{
			OgraniczSlidera();
		}
		// Drag the slider
	    RaycastHit hit2 = new RaycastHit();
        // Each frame adds only the x moved since the last frame, because grab_point is moved to
        // the new hit. Velocity is that step over deltaTime; for example, 0.05 in 0.02 s gives 2.5
        // units per second.
        if (Input.GetMouseButton (0) && grabbed && this.collider.Raycast (cam.ScreenPointToRay (Input.mousePosition), out hit2, Mathf.Infinity))
		{
				velocity = (hit2.point.x - grab_point.x) / Time.deltaTime;
				selector_x_target += (hit2.point.x - grab_point.x);
    			grab_point = hit2.point;
			
		}
		
		
	}
	
	void OgraniczSlidera()
	{	
		// With items present, total width is count × itemWidth, for example 10 × 0.7 = 7. With
		// panelWidth 4, a target at or above 0 eases back to 0, and one below 4 − 7 = −3 eases to
		// −3; each moves 10% per call with velocity cleared. Between those bounds, when not
		// grabbed, the target drifts by velocity and velocity keeps 90% per frame. A total no
		// wider than ScreenWidth also eases to 0.
		if(itemsy_selectora.Count > 0)	// No items? no nothing to do
		{
			totalItemsWidth = itemsy_selectora.Count * itemWidth;

			if(totalItemsWidth <= ScreenWidth)
			{
				velocity = 0;
				selector_x_target = Mathf.Lerp( selector_x_target, 0, 0.1f );
			} 
			// Left float
			else
			if(selector_x_target >= 0)
			{
				velocity = 0;
				selector_x_target = Mathf.Lerp( selector_x_target, 0, 0.1f );
			} // Right float
			else if( (selector_x_target + totalItemsWidth) < panelWidth)
			{
				velocity = 0;
				selector_x_target = Mathf.Lerp( selector_x_target,  panelWidth - totalItemsWidth, 0.1f );
			} // Inside the borders - keep the momentum unless grabbed
			else
			{
				if(!grabbed)
				{
					selector_x_target += velocity * Time.deltaTime;
					velocity *= 0.9f;
				}
			}
		}
	}

	/// <summary>
	/// Invoked one second after a collection tap, to accept input again.
	/// </summary>
	void Reactivate()
	{
		activated = true;
	}

	/// <summary>
	/// Renumbers unsold items 0, 1, 2… without snapping, so each item's Update slides it to its new
	/// slot. Items without a MenuSelectorItem are skipped.
	/// </summary>
	public void ReDoIds()
	{
		int itemCount = 0;
		for(int i = 0; i != itemsy_selectora.Count; i++)
		{
			GameObject item = itemsy_selectora[i];
			MenuSelectorItem msi = item.GetComponent<MenuSelectorItem>();
			if(msi && !msi.isSold())
			{
				msi.setSelectorID(itemCount, false);
				itemCount++;
			}
		}
	}
	
	
	/// <summary>
	/// Picker's selection is cleared first. Destroy takes effect at the end of the frame, but the
	/// list is emptied at once; the owned collection textures are destroyed immediately.
	/// </summary>
	public void ClearSelector()
	{
		Picker.instance.onSelectorButton(null);
		
		foreach(GameObject item in itemsy_selectora)
		{
			Destroy(item);
		}
		itemsy_selectora.Clear();
		
		
		for(int i = 0; i != textury_do_wywalenia.Count; i++)
		{
			DestroyImmediate(textury_do_wywalenia[i]);
		}
		textury_do_wywalenia.Clear();
		
		Picker.instance.ClearMemory();
	}
	
	/// <summary>
	/// setSelector must come before setSelectorID, because placing the item at once reads the
	/// selector's itemWidth. The icon is loaded from Resources under _brushes by the material's
	/// IkonaSklepowaName and is not added to the owned textures.
	/// </summary>
	public void AddSelectorItem(Materialy item)
	{
		GameObject selector_item = (GameObject)Instantiate(ItemPrefab);
		selector_item.transform.parent = ItemsFolder.transform;
		selector_item.transform.localPosition = new Vector3(0, 0, 0);
		MenuSelectorItem msi = (MenuSelectorItem)selector_item.GetComponent(typeof(MenuSelectorItem));
		msi.setMaterial(item);
		msi.setSelector(this);
		msi.setSelectorID(itemsy_selectora.Count, true);
		itemsy_selectora.Add(selector_item);
		
		Texture2D stex = (Texture2D)Resources.Load("_brushes/" + item.IkonaSklepowaName);
		selector_item.renderer.material.SetTexture("_MainTex", stex);
		
	}
	
	/// <summary>
	/// Same as AddSelectorItem, plus the price label and the disabled flag. The item dims itself in
	/// Update when it is disabled or unaffordable.
	/// </summary>
	public void AddShopSelectorItem(Materialy item, bool permanent_disabled)
	{
		GameObject selector_item = (GameObject)Instantiate(ItemPrefab);
		selector_item.transform.parent = ItemsFolder.transform;
		selector_item.transform.localPosition = new Vector3(0, 0, 0);
		MenuSelectorItem msi = (MenuSelectorItem)selector_item.GetComponent(typeof(MenuSelectorItem));
		msi.setMaterial(item);
		msi.setCena(item.Cena);
		msi.setSelector(this);
		msi.setSelectorID(itemsy_selectora.Count, true);
		msi.permanent_disabled = permanent_disabled;
		Texture2D stex = (Texture2D)Resources.Load("_brushes/" + item.IkonaSklepowaName);
		selector_item.renderer.material.SetTexture("_MainTex", stex);
		
		
		itemsy_selectora.Add(selector_item);
		
	}
	
	/// <summary>
	/// The name is a text ID translated by TextManager. The category matching
	/// SaveGame.SelectedBrushCategory becomes the selection, so the saved category is highlighted
	/// as the list is built.
	/// </summary>
	public void AddSelectorCategory(ShopCategory category, string name)
	{
		GameObject selector_item = (GameObject)Instantiate(ItemPrefab);
		selector_item.transform.parent = ItemsFolder.transform;
		selector_item.transform.localPosition = new Vector3(0, 0, 0);
		MenuSelectorItem msi = (MenuSelectorItem)selector_item.GetComponent(typeof(MenuSelectorItem));
		
		msi.Category = category;
		
		name = TextManager.GetStringByID(name);
		
		TextSettings podpis_settings = (TextSettings)msi.Podpis.GetComponent(typeof(TextSettings));
		podpis_settings.UpdateLanguage();		
		msi.setName(name);
		msi.setSelector(this);
		msi.setSelectorID(itemsy_selectora.Count, true);
		
		if(((int)msi.Category) == SaveGame.SelectedBrushCategory)
		{
			prev_selection = msi;
			msi.Select();
		}
		else
		{
			msi.Unselect();
		}
		
		itemsy_selectora.Add(selector_item);
	}
	
	/// <summary>
	/// inactive picks the ribbon prefab and also sets permanent_disabled, which makes a tap on the
	/// item raise onUnavailableCategorySelected.
	/// </summary>
	public void AddShopSelectorCategory(Texture2D tekstura, ShopCategory category, string name, bool inactive = false)
	{
		GameObject selector_item;
		
		if(inactive)
		{
			selector_item = (GameObject)Instantiate(ItemPrefabRibbon);
		}
		else
		{
			selector_item = (GameObject)Instantiate(ItemPrefab);
		}
		
		selector_item.transform.parent = ItemsFolder.transform;
		selector_item.transform.localPosition = new Vector3(0, 0, 0);
		MenuSelectorItem msi = (MenuSelectorItem)selector_item.GetComponent(typeof(MenuSelectorItem));
		
		msi.Category = category;
		
		name = TextManager.GetStringByID(name);
		TextSettings podpis_settings = (TextSettings)msi.Podpis.GetComponent(typeof(TextSettings));
		podpis_settings.UpdateLanguage();		
		msi.setName(name);
		msi.setSelector(this);
		msi.setSelectorID(itemsy_selectora.Count, true);
		msi.permanent_disabled = inactive;
		
		selector_item.renderer.material.SetTexture("_MainTex", tekstura);
		itemsy_selectora.Add(selector_item);
	}
	
	/// <summary>
	/// The thumbnail is loaded from the external PNG named Dzban plus the save id. It is kept in
	/// textury_do_wywalenia so that ClearSelector destroys it.
	/// </summary>
	public void AddCollectionItem(int id)
	{
		GameObject selector_item = (GameObject)Instantiate(ItemPrefab);
		selector_item.transform.parent = ItemsFolder.transform;
		selector_item.transform.localPosition = new Vector3(0, 0, 0);
		MenuSelectorItem msi = (MenuSelectorItem)selector_item.GetComponent(typeof(MenuSelectorItem));
		msi.saveID = id;
		msi.setSelector(this);
		msi.setSelectorID(itemsy_selectora.Count, true);
		msi.ButtonMode = SelectorButtonMode.CollectionItem;

		
		itemsy_selectora.Add(selector_item);
		
		Texture2D stex = SaveGame.GetExternalPNG("Dzban" + id.ToString() );
		selector_item.renderer.material.SetTexture("_MainTex", stex);
		
		textury_do_wywalenia.Add(stex);
	}
	
	/// <summary>
	/// Selects the first item whose saveID matches id. If none matches, the first item in the list
	/// is selected, and with an empty list nothing happens.
	/// </summary>
	public void manualSelectCollectionItem(int id)
	{
		MenuSelectorItem first_item = null;
		
		for(int i = 0; i != itemsy_selectora.Count; i++)
		{
			GameObject item = itemsy_selectora[i];
			MenuSelectorItem msi = (MenuSelectorItem)item.GetComponent(typeof(MenuSelectorItem));
			
			if(i == 0)
				first_item = msi;
			
			if(msi.saveID == id)
			{	// Scrap and break
				SelectCollectionItem(msi);
				return;
			}
		}
		
		// If item wasn't found (duplicate file or whatever)
		if(first_item != null)
			SelectCollectionItem(first_item);
	}
	
	/// <summary>
	/// Stores minus the item's local x, so the reopened strip scrolls to show the item at the
	/// start. For example, slot 3 with itemWidth 0.7 sits at 2.1, stored as −2.1. The value is read
	/// as is, even if the item is still sliding.
	/// </summary>
	public void SelectCollectionItem(MenuSelectorItem menu_item)
	{
		// Change old selection
		if(prev_selection)
			prev_selection.Unselect();
			
		menu_item.Select();			// Change color
		prev_selection = menu_item;
		
		selected_memory_pos = -menu_item.transform.localPosition.x;
		Inventory.instance.SetCollectionItem(menu_item);
	}

	/// <summary>
	/// Every item whose material id matches is selected, and the last match becomes prev_selection.
	/// The old selection is not unselected here, and every item must have a material set.
	/// </summary>
	public void ManualItemSelect(int material_id)
	{
		for(int i = 0; i != itemsy_selectora.Count; i++)
		{
			GameObject item = itemsy_selectora[i];
			MenuSelectorItem msi = (MenuSelectorItem)item.GetComponent(typeof(MenuSelectorItem));
			if( msi.material.id == material_id)
			{
				msi.Select();
				prev_selection = msi;
			}
		}
	}
	
	/// <summary>
	/// Only the list entry is removed. The object stays and destroys itself once it has shrunk.
	/// </summary>
	public void RemoveMe(MenuSelectorItem item)
	{
		for(int i = 0; i != itemsy_selectora.Count; i++)
		{
			if(item.gameObject == itemsy_selectora[i])
			{
				itemsy_selectora.RemoveAt(i);
				break;
			}
		}
	}
	
	/// <summary>
	/// True when every item is sold, including when the list is empty.
	/// </summary>
	public bool isLastItem()
	{
		bool last_item = true;
		foreach(GameObject item in itemsy_selectora)
		{
			MenuSelectorItem msi = item.GetComponent<MenuSelectorItem>();
			if(!msi.isSold())
				last_item = false;
		}
		return last_item;
	}
	
	public MenuSelectorItem getSelection()
	{
		return prev_selection;
	}
	/// <summary>
	/// Needs a current selection, since it reads prev_selection directly.
	/// </summary>
	public int getSelectionID()
	{
		return prev_selection.saveID;
	}
	


	//local
	void onWylotEnd()
	{
		// Receiving onWylotEnd empties the strip through ClearSelector, so an Add method must
		// refill it before it shows items again.
		ClearSelector();
	}
	
	/// <summary>
	/// Starts the strip 50 units off and freezes easing for 0.5 s; UnlockSlider then lets it glide
	/// to the remembered position. This first placement leaves out the panel-width offset, which
	/// the next LateUpdate adds.
	/// </summary>
	public void onWlotStart()
	{
	selector_x = 50.0f;
		delay_block = true;
		
		selector_x_target = selected_memory_pos;
		selector_position.x = orginal_x + selector_x;
		ItemsFolder.transform.localPosition = selector_position;
		
		Invoke("UnlockSlider", 0.5f);
	
	}
	
	void UnlockSlider()
	{
		delay_block = false;
	
	}
	
	/// <summary>
	/// Input is read again from here on.
	/// </summary>
	public void onWlotEnd()
	{
		activated = true;
	}
	
	//localEnable
	void onWylot()
	{
		// Saves the current scroll so onWlotStart can return to it, then sends the strip toward 15
		// and stops input.
		selected_memory_pos = selector_x;
		selector_x_target = 15;
		activated = false;
	}
}
