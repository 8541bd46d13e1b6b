/*
 * Runs an animated auction for the current pot. EnterAuction resets the UI, and after two seconds
 * RunSell prices the pot with CalcPrice and splits that price into rising bids. Update raises the
 * bid and adds up to three markers; the third marker ends the auction. AuctionFinish1 and
 * AuctionFinish2 then pay the price, delete the pot and animate the cash label toward the new
 * total. CalcPrice also keeps per-shape counters in PlayerPrefs that lower the price of shapes
 * sold before.
 */
using UnityEngine;

public class Sell : MonoBehaviour {
	
	/// <summary>
	/// selling drives the bidding in Update; naliczanie drives the cash counter animation after the
	/// sale.
	/// </summary>
	bool selling = false;
	bool naliczanie = false;
	float sell_time = 0;
	int sell_price_target = 0;
	float sell_price = 0;
	public TextMesh labelText;
	public GameObject BackButton;
	public GameObject SoldText;
	public ParticleEmitter SoldFX1;
	public ParticleEmitter SoldFX2;
	public GameObject[] Przebitki;
	int przebitki_znaczki_no = 0;
	int przebitki_no = 0;
	int przebitki_krok = 0;
	int przebitki_cena = 0;
	float przebitka_time = 0;
	
	public TextMesh AktualnaKasa;
	
	/// <summary>
	/// Cash shown on AktualnaKasa during the count-up, and the total it started from.
	/// </summary>
	float naliczanie_kapucha;
	float naliczanie_kapucha_zero;
	
	
	
	
	float przebitka_max_time = 0;
	
	float bkg_volume = 0;
	float bkg_volume_target = 0;
	
	void Start () {
		selling = false;
		naliczanie = false;
	}
	
	
	
	int przebitki_znaczki_max = 0;
	
	void Update () {
		if (selling) {
			// Background volume eases 5% per frame toward a target that drops with each raise.
			bkg_volume = Mathf.Lerp (bkg_volume, bkg_volume_target, 0.05f);
			ThemeControl.instance.SetBackgroundVolume (bkg_volume);
			
			// The label eases 20% per frame toward the current bid and is rounded up for display.
			sell_price = Mathf.Lerp (sell_price, przebitki_cena, 0.2f);
			labelText.text = Mathf.CeilToInt(sell_price).ToString();
			
			// Shows the first przebitki_znaczki_no of the three markers. Przebitki needs at least
			// three entries.
			for (int i = 0; i != 3; i++) {
				if (i < przebitki_znaczki_no)
					Przebitki[i].SetActiveRecursively(true);
				else
					Przebitki[i].SetActiveRecursively(false);
			}
			sell_time+=Time.deltaTime;
			// Each tick waits a random interval; after the first raise that interval falls between
			// 1 and przebitka_max_time.
			if (sell_time>przebitka_time) {
				sell_time = 0;
				przebitka_time=Random.Range (1, przebitka_max_time);
				// Markers only grow while they are below the per-raise maximum (1 or 2). So the
				// third marker, which ends the auction, can only come once the bid has reached
				// sell_price_target.
				if (przebitki_znaczki_no != przebitki_znaczki_max || przebitki_cena >=sell_price_target) {
					przebitki_znaczki_no ++;
					// Each new marker sounds louder: 0.4, 0.6, then 0.8.
					audio.volume = 0.2f * (przebitki_znaczki_no+1);
					audio.Play();
					if (przebitki_znaczki_no == 3) {
						selling = false;
						for (int i = 0; i != 3; i++) {
							Przebitki[i].SetActiveRecursively(true);
						}
						AuctionFinish1();
					}
				}
				else {
					// A raise clears the markers and adds one step, jittered by up to a quarter
					// step, then clamps the bid between 5 and the target.
					przebitki_znaczki_no =0;
					przebitki_cena += przebitki_krok + Random.Range(-przebitki_krok/4, przebitki_krok/4);
					przebitki_cena = Mathf.Clamp (przebitki_cena,5,sell_price_target);
					przebitka_max_time += Random.Range(0.1f,0.5f);
					przebitka_max_time = Mathf.Clamp (przebitka_max_time,1.0f,2.0f);
					bkg_volume_target -= 0.04f;
					if (bkg_volume_target < 0.5f)
						bkg_volume_target = 0.5f;
					// Past half the target, raises may need two markers instead of one.
					// Random.Range with int arguments returns 1 or 2.
					if (przebitki_cena > sell_price_target / 2)
						przebitki_znaczki_max = Random.Range(1,3);
					// Skips the cash count-up for this frame.
					return;
				}
			}
		}
		if (naliczanie) {
			// Eases the shown cash 10% per frame from the pre-sale total toward that total plus
			// the price.
			naliczanie_kapucha = Mathf.Lerp (naliczanie_kapucha,naliczanie_kapucha_zero+sell_price_target,0.1f);
			AktualnaKasa.text = Mathf.CeilToInt ( naliczanie_kapucha).ToString();
		}
	}
	
	void AuctionFinish1() {
		SoldFX1.Emit(); 
		Invoke ("AuctionFinish2",1);
	}
	
	/// <summary>
	/// Reads the counter before SellDzbanek adds the price, so the label climbs from the old total
	/// to the new one.
	/// </summary>
	void AuctionFinish2() {
		naliczanie = true;
		naliczanie_kapucha_zero = SaveGame.getKapucha();
		naliczanie_kapucha = naliczanie_kapucha_zero;
		SoldText.SetActiveRecursively(true);
		
		SoldText.audio.Play();
		
		BackButton.SetActiveRecursively (true);
		SellDzbanek ();
		SoldFX2.Emit();
	}
	
	void SellDzbanek() {
		SaveGame.changeKapucha(sell_price_target); 
		// Deletes the sold pot's key, PNG and list entry through the inventory's current
		// collection item.
		SaveGame.instance.DeleteDzbanek( Inventory.instance.getCollectionItem().saveID );
		SaveGame.SoldDzbaneksNo++;
	}
	
	/// <summary>
	/// Resets the effects, labels and markers, then schedules RunSell two seconds later.
	/// </summary>
	void EnterAuction() {
		naliczanie = false;
		SoldFX1.emit = false;
		SoldFX2.emit = false;
		
		BackButton.SetActiveRecursively (false);
		SoldText.SetActiveRecursively(false);
		bkg_volume = 1.0f;
		bkg_volume_target = 1.0f;
		AktualnaKasa.text = SaveGame.getKapucha().ToString();
		for (int i = 0; i != 3; i++) {
			Przebitki[i].SetActiveRecursively(false);
		}
		StartSelling ();
		// Set after StartSelling, but RunSell runs two seconds later, so this is in place before
		// the first tick.
		przebitki_znaczki_max = 1;
		labelText.text = "0";
	}
	
	void StartSelling() {
		BackButton.SetActiveRecursively(false);
		Invoke ("RunSell",2);
	}
	
	
	void RunSell() {
		sell_time = 0;
		selling = true;
		sell_price = 0;
		
		CalcPrice ();
		// Integer Random.Range excludes its maximum. Below 30 there are 2 raises, below 200 there
		// are 4 or 5, and otherwise 7 to 11.
		if (sell_price_target < 30) {
			przebitki_no = Random.Range (2, 3);
		} else if (sell_price_target < 200) {
			przebitki_no = Random.Range (4,6);
		} else {
			przebitki_no = Random.Range (7,12);
		}
		// For example, a target of 100 with 4 raises gives a step of 25, and the first bid is 25
		// plus -6 to 5.
		przebitki_krok = sell_price_target / przebitki_no;
		
		przebitki_cena = przebitki_krok+Random.Range(-przebitki_krok/4,przebitki_krok/4);
		
		// Random.Range(0.1, 0.1) yields 0.1, so the first tick comes almost at once.
		przebitka_max_time = 0.1f;
		przebitka_time = Random.Range (0.1f,przebitka_max_time);
		przebitki_znaczki_no = 0;
		labelText.text = "0";
	}
	
	void CalcPrice() {
		// Runs once per PlayerPrefs store. It zeroes the height tiers up to the current one and
		// the scale tier keys for the current pot's scales.
		if (PlayerPrefs.GetInt ("RESET_CALCPRICE",0) == 0) {
			PlayerPrefs.SetInt ("RESET_CALCPRICE",1);
			int height = (int) ( Picker.instance.height_control*5.0f);
			for (int i = 0; i <= height; i++) {
				PlayerPrefs.SetInt ("Sell_HeightTier_"+i.ToString(),0);
			}
			
			for (int i = 0; i != Picker.instance.getSave().Skale.Length; i++) {
				int dist_to_center =(int) (Picker.instance.getSave().Skale[i].x/3.0f*5.0f);
				PlayerPrefs.SetInt ("Sell_ScaleTier_"+i.ToString()+"_"+dist_to_center.ToString(),0);
			}
		}
		// Base price of 6 to 9.
		sell_price_target =5+Random.Range(1,5);
		DzbanekSave save = Picker.instance.getSave();
		
		// A pot with an ornament gets 20 to 49 more.
		if (save.ornament_id != 1000)
			sell_price_target += Random.Range(20,50);
		
		// Height tier is height_control × 5, truncated. Each sale adds one to that tier's count,
		// capped at 10.
		int height_tier = (int) ( Picker.instance.height_control*5.0f);
		int already = PlayerPrefs.GetInt ("Sell_HeightTier_"+height_tier.ToString());
		already = Mathf.Clamp (already+1,0,10);
		PlayerPrefs.SetInt ("Sell_HeightTier_"+height_tier.ToString(),already);
		
		
		
		float d = 0;
		
		// d sums the x-to-z difference of every scale; a small d means x and z match on each
		// scale.
		for (int i = 0; i != save.Skale.Length; i++) {
			d +=Mathf.Abs(save.Skale[i].x-save.Skale[i].z);
		}
		
		int d_count = 0;
		
		for (int i = 0; i != save.Skale.Length; i++) {
			
			// Each scale's x is bucketed the same way (x / 3 × 5, truncated). Its capped count is
			// added to already, so with seven scales already can reach 10 + 70 = 80.
			d_count = (int) (save.Skale[i].x/3.0f*5.0f);
			int already_s = PlayerPrefs.GetInt ("Sell_ScaleTier_"+i.ToString()+"_"+d_count.ToString());
			already_s = Mathf.Clamp (already_s+1,0,10);
			already += already_s;
			PlayerPrefs.SetInt ("Sell_ScaleTier_"+i.ToString()+"_"+d_count.ToString(),already_s);
		}
		
		// The price is scaled by 1 - already/160. For example, already 16 gives ×0.9, and the 80
		// maximum halves the price.
		sell_price_target = (int) (sell_price_target*(1.0f-(already / (16.0f*10.0f))));
		
		int ornamenty = 0;
		
		ShopCategory last = ShopCategory.Glinki;
		bool lookup = true;
		
		for (int i = 0; i != 32; i++) {
			int material_id = save.save_wzorkow[i].material_id;
					
			// Slots that are empty (-1) or use material 200 add no pattern price.
			if (material_id != -1 && material_id != 200) {
				Materialy mat = Inventory.instance.getInventoryItemByID(material_id);
				
				if (mat != null) {
					ShopCategory fam = Inventory.instance.getWzorekFamilyByID(material_id);
		
					// Glinki stands in for "no family yet". Once a family is set, any later
					// different family turns the bonus off.
					if (last != ShopCategory.Glinki && last != fam)
						lookup = false;
						
					last = fam;
					
					
					
					// Price per pattern is min(Cena, 1000) × 0.07 to 0.12 ÷ Height, rounded up.
					// For example, Cena 200, Height 2 and a factor of 0.1 give 10.
					int price = Mathf.CeilToInt ( Mathf.Min(mat.Cena,1000)*(Random.Range (0.07f, 0.12f))*(1.0f/mat.Height));
					
					ornamenty += price;
				
					
				}
			
			}
			
			// Every colour slot with grayscale below 0.95 adds 1, whether or not it holds a
			// pattern.
			if (save.save_farby[i].grayscale < 0.95f)
				ornamenty ++;
		}
		// Patterns all from one family, or none at all, earn ×1.5 on the pattern sum.
		if (lookup)
			ornamenty = (int) (ornamenty*1.5f);
		
		sell_price_target += ornamenty;
		
		// A rarely sold shape (already under 10) whose scales have x close to z overall (d under
		// 0.3) gets ×1.5 on the whole price.
		if (already < 10 && d < 0.3f)
			sell_price_target = (int) (sell_price_target * 1.5f);
	}
}
