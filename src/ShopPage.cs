/*
 * Drives the shop screen. Every second frame it enables the buy button when the item from
 * Inventory is affordable and not permanently disabled, and eases the displayed money toward the
 * saved amount. Category selector events switch between the money frame with order preview and a
 * full-purchase banner with a random picture. OpenShop fills the selectors, then reveals money,
 * exit button and order after delays, the money and order only if an available category is still
 * selected.
 */
using UnityEngine;

public class ShopPage : MonoBehaviour {
	
	public MenuSelector SelektorKategori;
	public MenuSelector SelektorItemsow;
	
	public GameObject BuyButton;
	public TextMesh Money;
	public GameObject BuyFullBanner;
	
	public Renderer DzbanekPicture;
	
	public Texture2D[] pictures;
	
	public GameObject MoneyFrame;
	
	/// <summary>
	/// Money's initial text is kept and used as the format string for the amount.
	/// </summary>
	private string orginal_money_text;
	private int updater;
	private float kapucha;
	
	public GameObject ExitButton;
	
	private int dzbanek_picture_los;
	
	private bool available_selected;
	
	void Awake(){
		orginal_money_text = Money.text;
		// The first refresh waits five frames; later ones come every two.
		updater = 5;
		// Random.Range with ints excludes the upper bound, so any entry of pictures can be picked.
		dzbanek_picture_los = Random.Range(0,pictures.Length);
	}
	void Start () {
		kapucha = SaveGame.getKapucha();
	}
	void OnEnable ()
	{
		// Subscribed in OnEnable and removed in OnDisable, so the handlers run only while the page
		// is enabled.
		SelektorKategori.onAvailableCategorySelected += onAvailableCategorySelected;
		SelektorKategori.onUnavailableCategorySelected += onUnavailableCategorySelected;
	}
	void OnDisable()
	{
		SelektorKategori.onAvailableCategorySelected -= onAvailableCategorySelected;
		SelektorKategori.onUnavailableCategorySelected -= onUnavailableCategorySelected;
	}
	
	void Update () {
		
		updater--;
		if (updater <= 0)
		{
			updater = 2;
			int k = SaveGame.getKapucha();
			MenuSelectorItem item_to_buy = Inventory.instance.getItemToBuy();
			if (item_to_buy == null)
			{
				BuyButton.BroadcastMessage("TurnOff",SendMessageOptions.DontRequireReceiver);
			}else{
				if (item_to_buy.getZnaczek().Cena <= k && item_to_buy.permanent_disabled == false)
				{
					BuyButton.SetActiveRecursively(true);
				}else{
					BuyButton.BroadcastMessage("TurnOff",SendMessageOptions.DontRequireReceiver);
				}
			}
			
			// Moves a fifth of the gap per refresh: from 0 toward 100 it shows 20, 36, then 48,
			// and snaps to 100 once within 1.
			kapucha = Mathf.Lerp(kapucha,k,0.2f);
			
			if (Mathf.Abs(kapucha-k) < 1)
			{
				kapucha = k;
			}
			
			Money.text = string.Format(orginal_money_text,(int)kapucha);
		}
		
	}
	
	void onAvailableCategorySelected()
	{
		BuyFullBanner.SetActive(false);
		MoneyFrame.SetActive(true);
		OrderPreview.instance.ActivateOrder();
		available_selected = true;
	}
	void onUnavailableCategorySelected()
	{
		BuyFullBanner.SetActive(true);
		MoneyFrame.SetActive(false);
		DzbanekPicture.sharedMaterial.SetTexture("_MainTex",pictures[dzbanek_picture_los]);
		OrderPreview.instance.DeactivateOrder();
		available_selected = false;
	}
	
	void OpenShop()
	{
		Inventory.instance.SetSelectors(SelektorKategori,SelektorItemsow);
		Inventory.instance.ShopFillCategorySelector();
		
		onAvailableCategorySelected();
		
		// Overrides what onAvailableCategorySelected just showed, hiding money and order until the
		// delayed calls below.
		OrderPreview.instance.DeactivateOrder();
		MoneyFrame.SetActive(false);
		
		ExitButton.SetActive(false);
		Invoke("ShowMoney",1.8f);
		Invoke("ShowOrder",2.2f);
		
	}
	
	void ShowMoney()
	{
		if (available_selected)
		{
			MoneyFrame.SetActive(true);
		}
		ExitButton.SetActive(true);
	}
	
	void ShowOrder()
	{
		if (available_selected)
		{
			OrderPreview.instance.ActivateOrder();
		}
	}
	
}
