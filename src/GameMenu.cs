/*
 * Runs the game's menu screens as a state machine. Button presses go to HandleButton, which picks
 * a per-page handler from menu_state. Handlers change pages through SwithTo, which blocks input,
 * starts the "Fade In" animation and tells the current page onWylot; onWylotEnd then plays "Fade
 * Out", moves the GUI camera to the target page and unblocks input; onWlotEnd finally makes the
 * target page active and updates menu_state. SwithTo, onWylotEnd and onWlotEnd must run in that
 * order for each switch. LanguageFlag animates the flag icon shown for the selected language.
 */
using UnityEngine;
using System;

public class GameMenu : MonoBehaviour 
{
	[HideInInspector]
	public eMenuPages selectedPage;

	/// <summary>
	/// Set in Awake; if a second GameMenu wakes, it logs an error and still replaces the first, so
	/// the last one to wake wins.
	/// </summary>
	public static GameMenu instance;
	public Material DynamicFadeMaterial1;
	public Material[] FadeMaterials;
	/// <summary>
	/// Alpha that Update writes into every FadeMaterials entry each frame, so anything that changes
	/// this value changes the on-screen fade.
	/// </summary>
	public float Fade;
	/// <summary>
	/// Page whose handler receives buttons; it changes only in onWlotEnd, so during a transition
	/// input still belongs to the old page.
	/// </summary>
	public MenuState menu_state;

	/// <summary>
	/// Page being switched to; it is set as soon as a switch starts, while menu_state keeps the old
	/// page until onWlotEnd.
	/// </summary>
	public MenuState next_menu_state;
	/// <summary>
	/// True from the start of a switch until onWlotEnd; while it is set, Update ignores Escape.
	/// </summary>
	bool menu_is_being_switched;
	
	public MenuPage MainMenuPage;
	public MenuPage ModelingPage;
	public MenuPage PaintingPage;
	public MenuPage CollectionPage;
	public MenuPage ShopPage;
	public MenuPage ItemsSelector;
	public MenuPage AboutPage;
	public MenuPage BurnPage;
	public MenuPage SellPage;
	public MenuPage EmailBox;
	public MenuPage PhotoPage;
	public MenuPage NewsPage;
	public MenuPage PortalWelcomePage;
	public MenuPage SelectLanguagePage;
	public OrderPreview OrderPrev;

	public MenuPage AktywneMenu;
	public CameraMoveControl CameraControl;
	/// <summary>
	/// Page a switch is heading to; onWylotEnd and onWlotEnd read it to move the camera and to
	/// commit the new active page.
	/// </summary>
	MenuPage TargetMenu;
	public GameObject GUICameraHandler;
	public Camera GUICamera;
	public Camera MainCamera;
	public WheelControl Globus;
	public CollectionPage collection_page;
	public LanguageFlag SelectedLanguageIndicator;

	public float waitTime = 0.3f;
	
	private bool collection_mode;
	/// <summary>
	/// Set by SwithTo when a theme change is requested; onWylotEnd then snaps the camera with
	/// WlotInstant or WylotInstant instead of leaving it to the animated Wlot/Wylot.
	/// </summary>
	private bool instant_camera_move;
	public Burn burnController;
	/// <summary>
	/// Filled once in Awake with every IconGlueMaster in the scene; MoveGUICamera turns off
	/// UpdateMe on all of them and turns it on only for the target page.
	/// </summary>
	private IconGlueMaster[] GlueMasters;

	/// <summary>
	/// Raised by SwithTo and lowered by onWylotEnd; while it is set, HandleButton drops every
	/// button, so a second switch cannot start during the fade-in.
	/// </summary>
	private bool block_input;
	
	private void Awake()
	{
		if(instance != null)
		{
			Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);
		}
		instance = this;
		menu_is_being_switched = false;
		collection_mode = false;
		instant_camera_move = false;

		// This has to run in Awake because Start calls MoveGUICamera, which walks this array.
		GlueMasters = (IconGlueMaster[])GameObject.FindObjectsOfType(typeof(IconGlueMaster));
	}
	// Use this for initialization
	void  Start () 
	{
		MoveGUICamera(MainMenuPage);
		Fade = 0;
		// Chooses the first page 0.02 s after Start; for that long Fade is 0 and no page has been
		// entered.
		Invoke("DelayedStart",0.02f);
	}

	void DelayedStart()
	{
		// The "Start In Collection" flag makes the game open straight into the collection. It is
		// cleared at the end of this method, so it only affects one launch.
		if (PlayerPrefs.GetInt("Start In Collection", 0) == 1)
		{
			// This sets up the switch by hand instead of calling SwithTo. AktywneMenu gets no
			// onWylot, no "Fade In" plays and input is not blocked.
			menu_is_being_switched = true;
			next_menu_state = CollectionPage.IdentyfikatorMenu;
			TargetMenu = CollectionPage;
			TargetMenu.BroadcastMessage("onWlotStart", SendMessageOptions.DontRequireReceiver);
			instant_camera_move = true;
			animation.Play("Fade Out");
			
			MoveGUICamera(TargetMenu);
			// With the flag still 1, SwitchToCollection skips its own SwithTo and only calls
			// onWlotStart on the selector; if nothing is saved, it falls back to SwithTo on the
			// main menu.
			SwitchToCollection();
			CameraControl.WlotInstant();
			
			ThemeControl.instance.PodmienDzbanek();
			ThemeControl.instance.ManualInit(Themes.Kolekcja);
		}
		else
		{
			menu_is_being_switched = true;
			next_menu_state = MainMenuPage.IdentyfikatorMenu;
			TargetMenu = MainMenuPage;
			TargetMenu.BroadcastMessage("onWlotStart", SendMessageOptions.DontRequireReceiver);
			animation.Play("Fade Out");
			MoveGUICamera(TargetMenu);
		}
		PlayerPrefs.SetInt("Start In Collection", 0);
	}
	void OnEnable()
	{
	}
	void OnDisable()
	{
		
	}
	void Update () 
	{
		// Runs every frame, so FadeMaterials always shows the current Fade, whoever set it.
		setFade(Fade);
		if(menu_state == MenuState.Collection)
			CollectionPage.SendMessage("ActiveUpdate", SendMessageOptions.DontRequireReceiver);

		// Escape is sent as the UstawMnie button. Most handlers check Input.GetKeyUp(Escape)
		// themselves in the same frame, so this call only delivers Escape to whichever handler
		// matches menu_state.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if(!menu_is_being_switched)
			{
				HandleButton(Buttons.UstawMnie);
			}
		}
	}
	/// <summary>
	/// The only way into the per-state handlers. It does nothing while a switch is blocking input,
	/// and it reports every button to SuperTutorial when one exists, before the handler runs.
	/// </summary>
	public void HandleButton(Buttons button_id)
	{
		if (block_input)
			return;

		if (SuperTutorial.instance)
			SuperTutorial.instance.ReportButton(button_id);
		
		//////////    STEROWANIE OGÓLNE SCENĄ    ///////////
		switch(menu_state)
		{
			case MenuState.MainMenu:HandleMainMenu(button_id);break;
			case MenuState.Shop:HandleShop(button_id);break;
			case MenuState.Collection:HandleCollection(button_id);break;
			case MenuState.About:HandleAbout(button_id);break;
			case MenuState.Modeling:HandleModeling(button_id);break;
			case MenuState.Painting:HandlePainting(button_id);break;
			case MenuState.ItemsSelector:HandleItemsSelector(button_id);break;
			case MenuState.Burn:HandleBurning(button_id);break;
			case MenuState.Auction:HandleAuction(button_id);break;
			case MenuState.OrderPreview:HandleOrderPreview(button_id);break;
			case MenuState.EmailBox:HandleEmailBox(button_id);break;
			case MenuState.PhotoPage:HandlePhotoPage(button_id);break;
			case MenuState.News:HandleNewsPage(button_id);break;
			case MenuState.PortalWelcome:HandlePortalWelcomePage(button_id);break;
			case MenuState.SelectLanguage:HandleSelectLanguage(button_id);break;
		}
	}
	public void HandleQuestsPage(Buttons button_id)
	{
		// Escape returns to the main menu, the same as the MainMenu button.
		if(button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape)) 
		{
			SwithTo(MainMenuPage,Themes.NIC);
			return;
		}
		if(button_id == Buttons.YourCollection)
		{
			// Clearing the flag makes SwitchToCollection run a normal animated SwithTo instead of
			// the startup path.
			PlayerPrefs.SetInt("Start In Collection", 0); 
			SwitchToCollection();
			return;
		}
	}
	public void HandlePotteryPageSendSuccess(Buttons button_id)
	{
		if(button_id == Buttons.PotteryPageHotPot)
		{
			// Time.time is appended to the query string, so the address is different on every
			// call.
			OpenWebPage("http://www.game-portal.example/gallery/filter/by/date-desc?dummy="+Time.time.ToString());
			SwitchToCollection();
		}
		
		
		if(button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape)) 
		{ 
			SwitchToCollection();
		}
		
	}

	public void HandlePortalWelcomePage(Buttons button_id)
	{
		if(button_id == Buttons.PottryPage)
		{
			// Records the portal visit in PlayerPrefs, opens the page, then goes back to the main
			// menu.
			PottryPageAction();
			SwithTo(MainMenuPage, Themes.NIC);
		}

		if(button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape)) 
		{ 
			SwithTo(MainMenuPage,Themes.NIC);
		}
	}

	public void HandleShareWelcomePage(Buttons button_id)
	{		
		if(button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape)) 
		{ 
			SwitchToCollection();
		}
	}

	public void HandleNewsPage(Buttons button_id)
	{
		if(button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape)) 
		{
			SwithTo(MainMenuPage,Themes.NIC);
			return;
		}
	}

	void HandleMainMenu(Buttons button_id)
	{		
		// Escape on the main menu quits the application.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			Application.Quit();
		}		
		if(button_id == Buttons.Create) 							
		{ 
			// New work starts only while the saved count is below MaxDzbaneksNo; at the limit,
			// Create does nothing.
			if(SaveGame.instance.getSavedDzbaneksNo() < SaveGame.instance.MaxDzbaneksNo)
			{
				OrderPrev.UpdatePhoto();
				OrderPrev.ActivateOrder();

				// A create state of 0 is turned into Create first, so the Create check below then
				// sends a fresh start to ModelingPage; Edit resumes on PaintingPage.
				if(SaveGame.getCreateState() == 0)
				{
					SaveGame.setCreateState(CreateState.Create);
				}
				if(SaveGame.getCreateState() == CreateState.Create)
				{
					SwithTo(ModelingPage,Themes.NIC);
					Picker.instance.ActivateMode(ToolMode.Gniecenie);
				}
				if(SaveGame.getCreateState() == CreateState.Edit)
				{
					SwithTo(PaintingPage,Themes.NIC);
					Picker.instance.ActivateMode(ToolMode.Malowanie);
				}
			}
		}
		if(button_id == Buttons.Shop)                                 
		{ 
			OrderPrev.UpdatePhoto();
			SwithTo(ShopPage,Themes.NIC);
			ShopPage.BroadcastMessage("OpenShop", SendMessageOptions.DontRequireReceiver);
		}
		if(button_id == Buttons.YourCollection) 					 
		{ 
			SwitchToCollection();
		}
		if(button_id == Buttons.EmailBox) { EmailBox.BroadcastMessage("OpenNormal", SendMessageOptions.DontRequireReceiver); SwithTo(EmailBox,Themes.NIC ); }
		// Demo mode stays on while the About page is open; SwithTo turns it off when leaving About
		// for the main menu.
		if(button_id == Buttons.About) { SwithTo(AboutPage,Themes.NIC ); Picker.instance.EnableDemoMode(true); }
		if(button_id == Buttons.PottryPage)
		{
			SwithTo(PortalWelcomePage, Themes.NIC);

		}
		if(button_id == Buttons.BuyFull)
		{
			// Delayed 0.7 s; BuyFullVersion runs through Invoke, so it keeps this name.
			Invoke("BuyFullVersion",0.7f);
		}
		if(button_id == Buttons.QuitGame)
		{
			Application.Quit();
		}
		if(button_id == Buttons.News)
		{
			News.instance.newsRed();
			SwithTo(NewsPage,Themes.NIC);
		}
	}
	void BuyFullVersion()
	{
		// Reads the OS version as major + minor × 0.1. For example, "6.1" gives 6.1, "7.0.4" gives
		// 7.0, and "5" gives 5. If parsing throws, the value is 3. At 6 or above the store sheet
		// opens inside the app; below 6 the store address opens in a browser.
		PlayerPrefs.SetInt("PageUsed", 1);
		
		// With no connection, only an alert is shown and nothing else happens.
		if(Application.internetReachability == NetworkReachability.NotReachable)
			EtceteraBinding.showAlertWithTitleMessageAndButtons("Connection Error", "No internet connection", new string[]{"OK"});
		else
		{
			String[] version = iPhoneSettings.systemVersion.Split(new char[] {'.'});
			float sysVersion = 3;
			
			try
			{
				if(version.Length > 1)
				{
					sysVersion = int.Parse(version[0]);
					sysVersion += int.Parse(version[1])*0.1f;
				}
				else if(version.Length > 0)
				{
					sysVersion = int.Parse(version[0]);
				}
			}
			catch
			{
				sysVersion = 3;
			}
			
			if(sysVersion >= 6)
				StoreKitBinding.displayStoreWithProductId("YOUR_APP_STORE_ID");	
			else
				Application.OpenURL("http://itunes.apple.com/ca/app/lets-create!-pottery-hd/idYOUR_APP_STORE_ID");
		}
				
	}
	public void EnterCollectionMode(bool mode)
	{
		// Only stores the flag; nothing in GameMenu reads it.
		collection_mode = mode;
	}
	void PottryPageAction()
	{
		PlayerPrefs.SetInt("PageUsed", 1);
		OpenWebPage("http://www.game-portal.example");
	}
	void HandleShop(Buttons button_id)
	{
		if(button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape)) 
		{
			OrderPrev.DeactivateOrder();
			SwithTo(MainMenuPage,Themes.NIC);
			ShopPage.BroadcastMessage("CloseShop", SendMessageOptions.DontRequireReceiver);
		}
		if(button_id == Buttons.Buy) 
		{ 
			Inventory.instance.BuySelectedItem();
		}
		if(button_id == Buttons.BuyFull)
		{
			Invoke("BuyFullVersion",0.7f);
		}
	}
	
	void HandleCollection(Buttons button_id)
	{
		// Collection buttons are ignored while a community login or an order send is in progress.
		if(collection_page.comunity_login)
			return;

		if(OrderPreview.instance.sending)
			return;
		
		if(button_id == Buttons.PrintShop) 
		{ 
			OrderPrev.DeactivateOrder();
			SwithTo(PhotoPage,Themes.Photo);			
			PlayerPrefs.SetInt("Printer Mode",1);
		}
		if(button_id == Buttons.Comunity) 
		{ 
			OrderPrev.DeactivateOrder();
		}		
		if(button_id == Buttons.Gallery) 
		{ 
			OrderPrev.DeactivateOrder();			
			PlayerPrefs.SetInt("Gallery Mode",1);
			SwithTo(PhotoPage,Themes.Photo);
		}
		if(button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape)) 
		{
			// Leaving the collection passes -1 to SheduleLoadCollectionDzban and sets
			// PaintedDzbaneksNo back to 1.
			SwithTo(MainMenuPage,Themes.Gniecenie,true);
			SaveGame.instance.SheduleLoadCollectionDzban(-1);
			OrderPrev.DeactivateOrder();
			SaveGame.PaintedDzbaneksNo = 1;
		}
		if(button_id == Buttons.Auction)
		{
			Sounds.instance.Sell.Play();
			SwithTo(SellPage,Themes.Aukcja);
			
			SellPage.BroadcastMessage("EnterAuction", false, SendMessageOptions.DontRequireReceiver);
			OrderPrev.DeactivateOrder();
		}
		if(button_id == Buttons.SellOrdered)
		{
			OrderPrev.SendOrder();
		}
		if(button_id == Buttons.DestroyPot)
		{
			// After the delete, the saved count is read again. If some remain, the selector drops
			// the item, selects the last collection entry and schedules it to load; if none
			// remain, the game goes to the main menu.
			MenuSelector selector = (MenuSelector)CollectionPage.GetComponentInChildren(typeof(MenuSelector));
			 
			SaveGame.instance.DeleteDzbanek(Inventory.instance.getCollectionItem().saveID);
			if (SaveGame.instance.getSavedDzbaneksNo() > 0)
				selector.getSelection().DeleteItem();
			if (SaveGame.instance.getSavedDzbaneksNo() > 0)
			{
				selector.manualSelectCollectionItem(SaveGame.instance.getLastCollectionID());
				SaveGame.instance.SheduleLoadCollectionDzban(SaveGame.instance.getLastCollectionID());
				PotterWheel.instance.PodmienDzbanekKolekcja();
			}
			if (SaveGame.instance.getSavedDzbaneksNo() == 0)
			{
				SwithTo(GameMenu.instance.MainMenuPage,Themes.Gniecenie,true);
			}
		}
	}
	void HandleModeling(Buttons button_id)
	{
		if(button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape)) 
		{ 
			Picker.instance.Save();
			SwithTo(MainMenuPage,Themes.NIC);
			Picker.instance.ActivateMode(ToolMode.None);
			ModelingPage.BroadcastMessage("HidePhoto", SendMessageOptions.DontRequireReceiver);
			OrderPrev.DeactivateOrder();
		}
		if(button_id == Buttons.Reset) { Picker.instance.Reset(false); }
		if(button_id == Buttons.Burn)
		{
			// Sets allowAskForReview, changes the theme to Wypalanie directly, and then switches
			// to BurnPage with NIC so SwithTo does not change the theme again.
			MainmenuPage.allowAskForReview = true;
			ThemeControl.instance.SwithTheme(Themes.Wypalanie, false);
			SwithTo(BurnPage,Themes.NIC ); 
			Picker.instance.ActivateMode(ToolMode.Wypalanie); 
			Picker.instance.LosujBumpa();
			BurnPage.BroadcastMessage("StartBurning", SendMessageOptions.DontRequireReceiver);
			OrderPrev.DeactivateOrder();
		}
		if(button_id == Buttons.GlinkaSelector) 
		{ 		
			SwithTo(ItemsSelector,Themes.NIC);			
			BrushSelectorPage selektor = (BrushSelectorPage)ItemsSelector.GetComponent(typeof(BrushSelectorPage));
			Inventory.instance.SetSelectors(selektor.CategorySelector,selektor.BrushSelector);			
			Inventory.instance.FillGlinkiSelector();
			// Preselects the glinka already stored in the current save, so the selector opens on
			// the active choice.
			selektor.BrushSelector.ManualItemSelect(Picker.instance.getSave().glinka_id);
			// Material mode makes HandleItemsSelector send any later button back to ModelingPage.
			Picker.instance.malowanie_mode =  MalowanieMode.Material;
		}
	}

	void HandlePainting(Buttons button_id)
	{
		if(button_id == Buttons.Ready) 
		{
			DzbanekIsReady();
		}
		if(button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape)) 
		{ 
			Picker.instance.Save();
			SwithTo(MainMenuPage,Themes.NIC);
			Picker.instance.ActivateMode(ToolMode.None);
			OrderPrev.DeactivateOrder();
		}
		if(button_id == Buttons.Reset) { Picker.instance.Reset(false); }
		if(button_id == Buttons.BrushesSelector) 
		{ 
			SwithTo(ItemsSelector,Themes.NIC);			
			BrushSelectorPage selektor = (BrushSelectorPage)ItemsSelector.GetComponent(typeof(BrushSelectorPage));
			Inventory.instance.SetSelectors(selektor.CategorySelector,selektor.BrushSelector);
			Inventory.instance.PaintingFillCategorySelector();
			Inventory.instance.FillWzorkiSelector();
			Picker.instance.malowanie_mode =  MalowanieMode.Wzorki;
		}
		if(button_id == Buttons.ColorsSelector) 
		{ 
			SwithTo(ItemsSelector,Themes.NIC);			
			BrushSelectorPage selektor = (BrushSelectorPage)ItemsSelector.GetComponent(typeof(BrushSelectorPage));
			Inventory.instance.SetSelectors(selektor.CategorySelector,selektor.BrushSelector);			
			Inventory.instance.FillColorsSelector();
			Picker.instance.malowanie_mode = MalowanieMode.Farby;
		}
		if(button_id == Buttons.OrnametSelector) 
		{ 
			SwithTo(ItemsSelector,Themes.NIC);			
			BrushSelectorPage selektor = (BrushSelectorPage)ItemsSelector.GetComponent(typeof(BrushSelectorPage));
			Inventory.instance.SetSelectors(selektor.CategorySelector,selektor.BrushSelector);			
			Inventory.instance.FillOrnamentsSelector();
			Picker.instance.malowanie_mode =  MalowanieMode.Uszy;
			selektor.BrushSelector.ManualItemSelect(Picker.instance.getSave().ornament_id);
		}
	}
	public void HandleAuction(Buttons button_id)
	{
		if(button_id == Buttons.SellDone) 
		{ 						
			Sounds.instance.Sold.Play();
			Sell sel = (Sell)SellPage.GetComponent(typeof(Sell));
			AudioSource src = (AudioSource)sel.SoldText.GetComponent(typeof(AudioSource));
			src.Stop();
			if(SaveGame.instance.getSavedDzbaneksNo() == 0)
			{
				SwithTo(MainMenuPage,Themes.Gniecenie,true);
			}
			else
			{
				MenuSelector selector = (MenuSelector)CollectionPage.GetComponentInChildren(typeof(MenuSelector));
				SaveGame.instance.FillCollectionSelector(selector);
				selector.manualSelectCollectionItem(SaveGame.instance.getSheduledDzban());
				SwithTo(CollectionPage,Themes.Kolekcja,true);
			}
		}
	}
	void HandleItemsSelector(Buttons button_id)	
	{ 
		// In a painting mode, only Create leaves the selector, returning to PaintingPage with the
		// mode reset to None. In any other mode, including Material from modeling, every button
		// returns to ModelingPage.
		if(Picker.instance.malowanie_mode == MalowanieMode.Wzorki || 
			Picker.instance.malowanie_mode == MalowanieMode.Farby || 
			Picker.instance.malowanie_mode == MalowanieMode.Uszy)
		{
			if(button_id == Buttons.Create) 
			{ 
				SwithTo(PaintingPage,Themes.NIC);
				Picker.instance.malowanie_mode = MalowanieMode.None;
			}
		}
		else
		{
			SwithTo(ModelingPage,Themes.NIC);
		}
		// Undo works only in Wzorki or Farby mode; in other modes it does nothing.
		if(button_id == Buttons.Undo) 			
		{ 			
			if(Picker.instance.malowanie_mode == MalowanieMode.Wzorki)
			{	
				Picker.instance.UndoWzorek();
			}
				
			if(Picker.instance.malowanie_mode == MalowanieMode.Farby)
			{
				Picker.instance.UndoFarbe(); 
			}
		}  
	}

	void HandleSelectLanguage(Buttons button_id)
	{
		if(button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape)) 
		{ 
			SwithTo(AboutPage, Themes.NIC);
		}

		if(button_id == Buttons.LanguageButtonEN)
		{
			TextManager.SelectLanguage(SystemLanguage.English);
			SwithTo(AboutPage, Themes.NIC);
		}
		if(button_id == Buttons.LanguageButtonFR)
		{
			TextManager.SelectLanguage(SystemLanguage.French);
			SwithTo(AboutPage, Themes.NIC);
		}
		if(button_id == Buttons.LanguageButtonIT)
		{			
			TextManager.SelectLanguage(SystemLanguage.Italian);
			SwithTo(AboutPage, Themes.NIC);
		}
		if(button_id == Buttons.LanguageButtonPL)
		{
			TextManager.SelectLanguage(SystemLanguage.Polish);
			SwithTo(AboutPage, Themes.NIC);
		}
		if(button_id == Buttons.LanguageButtonDE)
		{
			TextManager.SelectLanguage(SystemLanguage.German);
			SwithTo(AboutPage, Themes.NIC);
		}
		if(button_id == Buttons.LanguageButtonCN)
		{
			TextManager.SelectLanguage(SystemLanguage.Chinese);
			SwithTo(AboutPage, Themes.NIC);
		}
		if(button_id == Buttons.LanguageButtonJP)
		{							
			TextManager.SelectLanguage(SystemLanguage.Japanese);
			SwithTo(AboutPage, Themes.NIC);
		}
		if(button_id == Buttons.LanguageButtonES)
		{
			TextManager.SelectLanguage(SystemLanguage.Spanish);
			SwithTo(AboutPage, Themes.NIC);
		}
		if(button_id == Buttons.LanguageButtonRU)
		{
			TextManager.SelectLanguage(SystemLanguage.Russian);
			SwithTo(AboutPage, Themes.NIC);
		}
		if(button_id == Buttons.LanguageButtonKR)
		{
			TextManager.SelectLanguage(SystemLanguage.Korean);
			SwithTo(AboutPage, Themes.NIC);
		}
		if(button_id == Buttons.LanguageButtonPT)
		{
			TextManager.SelectLanguage(SystemLanguage.Portuguese);
			SwithTo(AboutPage, Themes.NIC);
		}
		// Runs after every button, including MainMenu and Escape, so the flag always matches the
		// language now selected.
		SelectedLanguageIndicator.ChangeFlag(TextManager.selected_language_id);
	}
	void HandleAbout(Buttons button_id)
	{
		if(button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape)) 
		{ 
			SwithTo(MainMenuPage,Themes.NIC);
		}
		
		if(button_id == Buttons.OnlineHelp)
		{
			Invoke("OnlineHelpAction", waitTime);
		}
		if(button_id == Buttons.MoreGames)
		{
			Invoke("MoreGamesAction", waitTime);
		}
		if(button_id == Buttons.MuteSound)
		{
			// Flips between 0 and 1, assuming the stored value is one of those two.
			SaveGame.SoundONOFF = 1 - SaveGame.SoundONOFF;
		}
		if(button_id == Buttons.AdresWWW)
		{
			OpenWebPage("http://www.studio-home.example");			
		}
		if(button_id == Buttons.LanguageMenuButton )
		{
			SwithTo(SelectLanguagePage, Themes.NIC);
		}
	}
	void OpenWebPage(string url)
	{
		// When there is no connection, an alert is shown instead of the page.
		if(Application.internetReachability == NetworkReachability.NotReachable)
			EtceteraBinding.showAlertWithTitleMessageAndButtons("Connection Error", "No internet connection", new string[]{"OK"});
		else
			EtceteraBinding.showWebPage(url, true);
	}
	void OnlineHelpAction()
	{
		OpenWebPage("http://www.studio-home.example/Pottery/onlinehelp/");
	}
	void MoreGamesAction()
	{		
		OpenWebPage("http://www.studio-home.example/redirect/id_Pottery_iPhone_lite_more.html");
	}
	public void HandleBurning(Buttons button_id)
	{
		if(button_id == Buttons.BurnDone)
		{
			FlurryAnalytics.logEvent("Dzbanek wypalony");
			
			// After firing, the pot goes to painting in Edit state if any paints, patterns or
			// ornaments are counted; if all three counts are 0, it goes straight to the
			// finished-pot photo page.
			if(SaveGame.FarbyNo != 0 || SaveGame.WzorkiNo != 0 || SaveGame.OrnamentsNo != 0)
			{
				SwithTo(PaintingPage,Themes.Malowanie);
				SaveGame.setCreateState(CreateState.Edit);
				Picker.instance.ActivateMode(ToolMode.Malowanie);
				OrderPreview.instance.UpdatePodobienswo();
				OrderPrev.ActivateOrder();
			}
			else
			{
				DzbanekIsReady();
			}
		}		
	}

	public void HandleOrderPreview(Buttons button_id)
	{
		if(button_id == Buttons.Back) 
		{ 
			// Goes back to the page that matches the current create state; if the state is neither
			// Create nor Edit, Back does nothing.
			if(SaveGame.getCreateState() == CreateState.Create)
			{
				SwithTo(ModelingPage,Themes.NIC);
			}
			if(SaveGame.getCreateState() == CreateState.Edit)
			{
				SwithTo(PaintingPage,Themes.NIC);
			}
		}		
	}

	public void HandleEmailBox(Buttons button_id)
	{
		if(button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape)) 
		{
			SwithTo(MainMenuPage,Themes.NIC);
			return;
		}
		
		if(button_id == Buttons.NextMail)
		{
			EmailBox.BroadcastMessage("NextMail", SendMessageOptions.DontRequireReceiver);
		}
		if(button_id == Buttons.PrevMail)
		{
			EmailBox.BroadcastMessage("PrevMail", SendMessageOptions.DontRequireReceiver);
		}
		
		if(button_id == Buttons.Yes)
		{
			EmailBox.BroadcastMessage("SendOrder", SendMessageOptions.DontRequireReceiver);
		}
		// Declining the mail opens the collection, then also calls Wlot on the camera.
		if(button_id == Buttons.No)
		{
			SwitchToCollection();
			CameraControl.Wlot();
		}

	}
	private void HandlePhotoPage(Buttons button_id)
	{
	}
	public void HandlePremiumContentPage(Buttons button_id)
	{
		if(button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape)) 
		{ 
			SwithTo(MainMenuPage,Themes.NIC);
		}		
	}
	/// <summary>
	/// Ends a pot: opens the photo page with the Photo theme, clears the tool mode and hides the
	/// order preview.
	/// </summary>
	public void DzbanekIsReady()
	{
		SwithTo(PhotoPage,Themes.Photo);		
		Picker.instance.ActivateMode(ToolMode.None);
		OrderPrev.DeactivateOrder();
	}
	public void SwitchToCollection()
	{
		// With no saved pots, it goes to the main menu instead. Otherwise it fills the selector,
		// selects the last edited save, schedules that pot to load, and hands the selector to
		// OrderPreview before the page is entered.
		if(SaveGame.instance.getSavedDzbaneksNo() > 0)
		{
			OrderPrev.UpdatePhoto();
			EnterCollectionMode(true);
			burnController.NormalFX.SetActiveRecursively(false);
			MenuSelector selector = (MenuSelector)CollectionPage.GetComponentInChildren(typeof(MenuSelector));
			SaveGame.instance.FillCollectionSelector(selector);
			selector.manualSelectCollectionItem(SaveGame.getLastEditedSaveID());
			SaveGame.instance.SheduleLoadCollectionDzban(selector.getSelectionID());
			
			OrderPreview.instance.SetCollectionSelector(selector);
			
			AdsMaster.instance.showOnPage(CollectionPage.IdentyfikatorMenu);
			// A flag value of 1 means DelayedStart is already entering the collection, so only the
			// selector's onWlotStart runs here, to avoid a second switch.
			if(PlayerPrefs.GetInt("Start In Collection", 0) != 1)
				SwithTo(CollectionPage,Themes.Kolekcja, true);
			else
				selector.onWlotStart();
		}
		else // jeśli nie ma to wrzucam w menu.
		{
			SwithTo(MainMenuPage, Themes.Gniecenie ,true);
		}
	}
	/// <summary>
	/// Starts a page switch; onWylotEnd and onWlotEnd finish it. A theme other than NIC hands the
	/// visuals to ThemeControl, passing podmien through, and marks the camera for a snap later. NIC
	/// instead starts an animated Wlot or Wylot at once, chosen by the page's DzbanekCentrum.
	/// </summary>
	public void SwithTo(MenuPage next_menu, Themes next_theme ,bool podmien = false)
	{
		block_input = true;
		WlatujacyButton.onToggle();
		
		next_menu.BroadcastMessage("resetSliderPos", SendMessageOptions.DontRequireReceiver);
		menu_is_being_switched = true;
		next_menu_state = next_menu.IdentyfikatorMenu;
		// Checked before AktywneMenu changes; AktywneMenu still holds the page being left.
		if(AktywneMenu == AboutPage && next_menu == MainMenuPage)
		{
			Picker.instance.EnableDemoMode(false);
		}
		if(next_theme != Themes.NIC)
		{
			instant_camera_move = true;			
			ThemeControl.instance.SwithTheme(next_theme, podmien);
		}
		else
		{
			instant_camera_move = false;
			if(next_menu.DzbanekCentrum)
				CameraControl.Wlot();
			else
				CameraControl.Wylot();
		}
		
		
		// Globus is shown only on the main menu, collection and painting pages.
		if(next_menu == MainMenuPage || next_menu == CollectionPage || next_menu == PaintingPage)
			Globus.gameObject.SetActiveRecursively(true);
		else
			Globus.gameObject.SetActiveRecursively(false);
		
		AdsMaster.instance.showOnPage(next_menu.IdentyfikatorMenu);
		
		TargetMenu = next_menu;
		
		// The fade animation is restarted from the beginning, even if one is already playing.
		animation.Stop();
		animation.Play("Fade In");
		
		AktywneMenu.BroadcastMessage("onWylot", SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// Second step of a switch: it swaps the fade direction, moves the GUI camera onto TargetMenu,
	/// and lets both pages react. Buttons work again from here, but menu_state still names the old
	/// page until onWlotEnd.
	/// </summary>
	public void onWylotEnd()
	{
		animation.Stop();
		animation.Play("Fade Out");
		MoveGUICamera(TargetMenu);
		AktywneMenu.BroadcastMessage("onWylotEnd", SendMessageOptions.DontRequireReceiver);
		TargetMenu.BroadcastMessage("onWlotStart", SendMessageOptions.DontRequireReceiver);
		
		// Completes the camera snap that SwithTo put off when it changed the theme.
		if (instant_camera_move)
		{
			if(TargetMenu.DzbanekCentrum)
				CameraControl.WlotInstant();
			else
				CameraControl.WylotInstant();
		}
		
		block_input = false;
	}
	/// <summary>
	/// Last step of a switch. From here on HandleButton sends buttons to the new page, and Escape
	/// is accepted again.
	/// </summary>
	public void onWlotEnd()
	{
		AktywneMenu = TargetMenu;
		menu_is_being_switched = false;
		menu_state = AktywneMenu.IdentyfikatorMenu;
		AktywneMenu.BroadcastMessage("onWlotEnd", SendMessageOptions.DontRequireReceiver);
	}
	
	public void setFade(float fade) 
	{
		Color c;
		for(int i =0;i<FadeMaterials.Length;i++)
			{
				// Each material keeps its RGB; only the alpha of "_Color" is replaced.
				c = FadeMaterials[i].GetColor("_Color");
				c.a = fade;
				FadeMaterials[i].SetColor("_Color",c);
			}
	}
	
	public void MoveGUICamera(MenuPage target)
	{
		// Outside play mode, GlueMasters is not cleared, and only the target's glue gets UpdateMe.
		if (Application.isPlaying)
			for (int i = 0; i != GlueMasters.Length; i++)
		{
			GlueMasters[i].UpdateMe = false;
		}
		IconGlueMaster glue = target.GetComponent<IconGlueMaster>();
		if (glue != null)
		{
			glue.UpdateMe = true;
		}
		// Only x and y are copied from the page, so the camera keeps its own depth. For example, a
		// page at (40, 10, 0) with the handler at (0, 0, -5) gives (40, 10, -5).
		Vector3 new_position = GUICameraHandler.transform.position;
		new_position.x = target.transform.position.x;
		new_position.y = target.transform.position.y;
		GUICameraHandler.transform.position = new_position;
	}
}
/// <summary>
/// Shows the selected language as a flag by copying that language's UV range from one of Flags onto
/// this object's own texture, shrinking and regrowing the object around the change.
/// </summary>
public class LanguageFlag : MonoBehaviour
{
	public FastGUITextureC[] Flags;

	FastGUITextureC flag;
	/// <summary>
	/// Index into Flags for the language to show; it must be a valid index when the tween callbacks
	/// run.
	/// </summary>
	int new_flag;

	void Start()
	{
		flag = GetComponent<FastGUITextureC>();
		ChangeFlag(TextManager.selected_language_id);
	}
	public void ChangeFlag(int flag)
	{
		new_flag = flag;

		// Shrinks the flag to zero in 0.3 s, then grows it back to full size in 0.3 s. Both tweens
		// call onChageFlag, so the texture changes while the flag is invisible and is set again
		// when the growth finishes.
		GoTweenChain prepare = new GoTweenChain();

		GoTween t1 = new GoTween(transform, 0.3f, 
		                         new GoTweenConfig()
		                         .scale(Vector3.zero).setEaseType(GoEaseType.CubicIn));
		t1.setOnCompleteHandler(onChageFlag);


		GoTween t2 = new GoTween(transform, 0.3f,
		                         new GoTweenConfig()
		                         .scale(Vector3.one).setEaseType(GoEaseType.CubicOut));
		t2.setOnCompleteHandler(onChageFlag);

		prepare.append(t1);
		prepare.append(t2);
		prepare.play();

	}
	void onChageFlag(AbstractGoTween tween)
	{
		// Only the UV range is copied, so every Flags entry is assumed to share this object's
		// texture.
		this.flag.UvStart = Flags[new_flag].UvStart;
		this.flag.UvEnd = Flags[new_flag].UvEnd;

		this.flag.UpdateUVs();

	}
}
