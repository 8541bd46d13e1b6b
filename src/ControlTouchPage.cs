/*
 * Every second frame, after a first wait of five, shows the buy button only when the item
 * Inventory offers costs no more than the saved money, and eases the money label toward that
 * amount. OpenShop gives Inventory this page's selectors before it fills the categories.
 */
using UnityEngine;

public class ControlTouchPage : MonoBehaviour
{
	public MenuSelector SelektorKategori;
	public MenuSelector SelektorItemsow;
	public GameObject BuyButton;
	public TextMesh Money;

	string orginal_money_text;

	int updater;
	float kapucha;

	void Awake()
	{
		orginal_money_text=Money.text;
		updater=5;
	}

	void Start()
	{
		kapucha=SaveGame.getKapucha();
	}

	void Update()
	{
		updater--;
		if(updater<=0)
		{
			updater=2;
			MenuSelectorItem item_to_buy=Inventory.instance.getItemToBuy();
			if(item_to_buy==null)
				BuyButton.SetActiveRecursively(false);
			else
				if(item_to_buy.getZnaczek().Cena<=SaveGame.getKapucha())
				BuyButton.SetActiveRecursively(true);
			else
				BuyButton.SetActiveRecursively(false);

			// Closes 20% of the gap per refresh: shown 100 heading for 200 gives 120, then 136,
			// and snaps once within 1.
			kapucha=Mathf.Lerp(kapucha,SaveGame.getKapucha(),0.2f);
			if(Mathf.Abs(kapucha-SaveGame.getKapucha())<1f)
				kapucha=SaveGame.getKapucha();
			Money.text=string.Format(orginal_money_text,(int)kapucha);
		}
	}

	void OpenShop()
	{
		Inventory.instance.SetSelectors(SelektorKategori,SelektorItemsow);
		Inventory.instance.ShopFillCategorySelector();
	}
}
