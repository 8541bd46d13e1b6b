// The scene "Pottery" built in C#: the objects the scene holds with the game's own components and their
// fields wired as the scene would. Art is a blank placeholder.
using System.IO;
using UnityEngine;
using static Build;

/// <summary>
/// The builder of the scene. Pages and page parts are built in separate methods that share the page
/// fields below, and BuildScene fixes the order in which they run.
/// </summary>
static class Pottery
{
	/// <summary>
	/// Sets the control point count everywhere. Build.Pot makes that many points, with point i at
	/// height i × 0.27, so the top one of 7 is at 1.62. PotMesh makes that many bind poses, and
	/// each ornament mesh gets the same.
	/// </summary>
	public const int ControlPoints = 7;
	// The repository folder, where the news server stand-in's files are.
	public static string Root = ".";

	/// <summary>
	/// Filled by Pages and read by the page builders and BuildScene. Each build overwrites them, so
	/// they refer to the pages of the latest scene.
	/// </summary>
	static MenuPage main, modeling, painting, selector, collection, shop, about, burn, sell, email, photo, news, portal, language;

	/// <summary>
	/// Pot yields the fire emitters that Pages hands to Burning, and Wheel's material goes to
	/// Theme. Pages must run before the GameMenu wiring reads components off the pages. Tutorials
	/// and Parts.Pottery then look up objects that Pages created by name: "Burn Holder",
	/// "QuitGame", "Create", "MailRoot" and "Title".
	/// </summary>
	public static void BuildScene()
	{
		// The 3D camera on its tilt pivot and fly rig.
		GameObject pivot = Obj("CameraPivot", null, 0, 2.5f, 0);
		Add<CameraPivotMove>(pivot);
		GameObject rig = Obj("CameraMove", pivot);
		CameraMoveControl move = Add<CameraMoveControl>(rig);
		// Each clip lasts 0.5 s and fires its event at 0.5 s, its end.
		move.AnimacjaWlotu = Clip("wlot", 0.5f, 0.5f, "WlotEnd");
		move.AnimacjaWylotu = Clip("wylot", 0.5f, 0.5f, "WylotEnd");
		// The rig's Animation gets no clips here.
		Add<Animation>(rig);
		// The main camera looks from 20 units in front of the rig; the pivot above it is 2.5 high.
		GameObject camGo = Obj("Main Camera", rig, 0, 0, -20);
		camGo.tag = "MainCamera";
		Camera mainCam = Add<Camera>(camGo);
		mainCam.fieldOfView = 23.5f;

		// The GUI: pages side by side, seen one at a time by the orthographic GUI camera.
		GameObject gui = Obj("GUI", null, 0, 100, 0, GuiLayer);
		// Creates the handler, the GUI camera and Commons, whose GUICamera points at that camera.
		Camera guiCam = GuiCamera(out GameObject handler);

		Catalogue.Saves();
		Sounds sounds = Add<Sounds>(Obj("Sounds", null));
		sounds.FireingStart = Sound(Obj("FireingStart", sounds.gameObject));
		sounds.PhotoShot = Sound(Obj("PhotoShot", sounds.gameObject));
		sounds.Sell = Sound(Obj("Sell", sounds.gameObject));
		sounds.Sold = Sound(Obj("Sold", sounds.gameObject));
		// These objects get their components with default field values only.
		Add<AdsMaster>(Obj("AdsMaster", null));
		Add<IDAdsManager>(Obj("IDAdsManager", null));
		Add<Console>(Obj("Console", null));
		Add<OrientationStuff>(Obj("OrientationStuff", null));
		Add<Platform>(Obj("Platform", null));
		Baking();

		MailBox box = Catalogue.Mails();
		// Mails must come first, because Items stores the box in the Inventory's mailbox field.
		Catalogue.Items(box);

		// Pot must run before Pages, which passes these three emitters on to the firing page.
		Pot(out GameObject[] fx);
		// The wheel's renderer material is handed on to Theme as WheelMaterial.
		Wheel(out WheelControl globus, out Material wheelMat);
		Theme(wheelMat);

		OrderPreview order = Order(handler);
		Pages(gui, guiCam, fx);

		GameObject menuGo = Obj("GameMenu", null);
		// Fade is the GUI's visibility (ButtonFlash scales by it): "Fade In" to black hides it, "Fade Out" shows it.
		FadeClips(menuGo, typeof(GameMenu), "Fade In", "Fade Out");
		GameMenu gm = Add<GameMenu>(menuGo);
		gm.FadeMaterials = new Material[] { Mat("Fade") };
		// This is the same Material instance as FadeMaterials[0], not a second one.
		gm.DynamicFadeMaterial1 = gm.FadeMaterials[0];
		gm.MainMenuPage = main; gm.ModelingPage = modeling; gm.PaintingPage = painting; gm.CollectionPage = collection;
		gm.ShopPage = shop; gm.ItemsSelector = selector; gm.AboutPage = about; gm.BurnPage = burn; gm.SellPage = sell;
		gm.EmailBox = email; gm.PhotoPage = photo; gm.NewsPage = news; gm.PortalWelcomePage = portal; gm.SelectLanguagePage = language;
		gm.OrderPrev = order;
		// The main menu page is the active one at the start.
		gm.AktywneMenu = main;
		gm.CameraControl = move;
		gm.GUICameraHandler = handler;
		gm.GUICamera = guiCam;
		gm.MainCamera = mainCam;
		gm.Globus = globus;
		// These lookups need Pages to have run. Collection adds CollectionPage, Languages puts
		// LanguageFlag on a child of the language page, and Pages adds Burn to the firing page.
		gm.collection_page = collection.GetComponent<CollectionPage>();
		gm.SelectedLanguageIndicator = language.GetComponentInChildren<LanguageFlag>();
		gm.burnController = burn.GetComponent<Burn>();

		Tutorials();
		Parts.Pottery(main, email, burn, about, language, guiCam, mainCam);
	}

	// The pot: the body both scenes hold, its default mesh, the stripes' placer and the Picker with its collider.
	static void Pot(out GameObject[] fx)
	{
		// SkinnedMesh comes before the Picker: Picker.Start uses what SkinnedMesh.Start sets.
		Mesh mesh = PotMesh("pot mesh", ControlPoints);
		// The same Mesh instance goes into the skinned renderer and into DefaultMesh below.
		PotBody body = Build.Pot(mesh, ControlPoints);
		GameObject root = body.root;
		Materialy_Ornament defaultMesh = Add<Materialy_Ornament>(Obj("DefaultMesh", root));
		defaultMesh.Mesh = mesh;
		defaultMesh.Szew = new int[0];
		// PositionStripes gets the stripes' objects in the same order as the renderers, Stripe0 to
		// Stripe31.
		Add<PositionStripes>(body.stripesRoot).Stripes = System.Array.ConvertAll(body.stripes, r => r.gameObject);

		GameObject glina = Obj("GlinaMaterial", root);
		Look(glina, "Glina");

		// The Picker is on layer 8. Its box is 5 wide, 7 high and 0.2 deep, centred 2.9 up, so it
		// covers y -0.6 to 6.4 of the pot root.
		GameObject pickerGo = Obj("Picker", root, 0, 0, 0, 8);
		BoxCollider col = Box(pickerGo, 5f, 7f, 0.2f);
		col.center = new Vector3(0, 2.9f, 0);
		Picker p = Add<Picker>(pickerGo);
		p.MeshFilterDzbanka = body.skin;
		p.MeshZFreezowany = body.freezed;
		p.MeshDefaultowy = defaultMesh;
		p.ShadowOffset = 0.2f;
		p.ShadowNachylenie = 1f;
		p.Shadow = body.shadow.transform;
		p.PunktyKontrolne = body.points;
		p.Stripes = body.stripes;
		// The colour, marker and bump textures are blank, at 8×64, 8×32 and 4×4.
		p.TeksturaKolorow = Tex("TeksturaKolorow", 8, 64);
		p.TeksturaMarkera = Tex("TeksturaMarkera", 8, 32);
		p.ModelowanieBump = Tex("ModelowanieBump", 4, 4);
		// The Picker gets the GlinaMaterial object itself, whereas Galeria's loader gets that
		// object's material.
		p.GlinaMaterial = glina;
		p.ClearColor = Color.white;

		// The fire under the wheel; its emitters belong to the firing page's Burn.
		GameObject fire = Obj("Fire", null, 0, -0.8f, 0);
		// The array order is what Burning relies on: index 0 becomes NormalFX, 1 BurnFX and 2
		// BurnFingerFX.
		fx = new GameObject[] { Fx("NormalFX", fire).gameObject, Fx("BurnFX", fire).gameObject, Fx("BurnFingerFX", fire).gameObject };
	}

	/// <summary>
	/// The out parameters hand the Globus to GameMenu and the wheel's material to Theme.
	/// </summary>
	static void Wheel(out WheelControl globus, out Material wheelMat)
	{
		GameObject wheelGo = Obj("PotterWheel", null);
		PotterWheel w = Add<PotterWheel>(wheelGo);
		w.Mnoznik = 1f;
		// One 1 s clip, "Podmiana", with its PodmianaDzbana event at 0.5 s.
		Anim(wheelGo, Clip("Podmiana", 1f, 0.5f, "PodmianaDzbana"));
		GameObject top = Obj("Kolo", wheelGo, 0, -0.4f, 0);
		MeshRenderer r = Look(top, "Wheel");
		wheelMat = r.sharedMaterial;
		w.ElementObracany = top;

		// The Globus is on layer 12 with a wide flat box, 8 × 0.8 × 6, just under the pot. Its
		// WheelControl is given the PotterWheel built above.
		GameObject g = Obj("Globus", null, 0, -0.6f, 0, 12);
		Box(g, 8f, 0.8f, 6f);
		globus = Add<WheelControl>(g);
		globus.Wheel = w;
	}

	/// <summary>
	/// Sound adds an AudioSource and an AudioMute to the ThemeControl's object. Each of the six
	/// themes is built by the overload below. The three audio clips are empty and carry only names.
	/// </summary>
	static void Theme(Material wheelMat)
	{
		GameObject go = Obj("ThemeControl", null);
		Sound(go);
		ThemeControl t = Add<ThemeControl>(go);
		t.WheelMaterial = wheelMat;
		t.Background = Obj("Background", null, 0, 3, 15);
		Look(t.Background, "Background");
		t.Light1 = Add<Light>(Obj("Light1", null, 3, 8, -5));
		t.Light2 = Add<Light>(Obj("Light2", null, -3, 8, -5));
		t.GniecenieTheme = Theme("bkg_forest", "wheel_wood", 0.8f);
		t.WypalanieTheme = Theme("bkg_kiln", "wheel_kiln", 0.6f);
		t.MalowanieTheme = Theme("bkg_studio", "wheel_wood", 0.8f);
		t.KolekcjaTheme = Theme("bkg_shelf", "wheel_shelf", 0.5f);
		t.AukcjaTheme = Theme("bkg_auction", "wheel_wood", 0.7f);
		t.PhotoTheme = Theme("bkg_photo", "wheel_wood", 0.5f);
		t.AudioForrest = new AudioClip { name = "forest" };
		t.AudioWypalanie = new AudioClip { name = "kiln" };
		t.AudioAukcja = new AudioClip { name = "auction" };
	}

	/// <summary>
	/// Themes differ only in background name, wheel name and volume. The colours, the ambient, both
	/// 0.5 s fades and the black fade colour are the same for all six.
	/// </summary>
	static ThemeControl.Theme Theme(string background, string wheel, float volume)
	{
		ThemeControl.Theme t = new ThemeControl.Theme();
		t.BackgroundTextureName = background;
		t.WheelTextureName = wheel;
		t.Color1 = new Color(1f, 0.95f, 0.85f, 1f);
		t.Color2 = new Color(0.6f, 0.7f, 0.9f, 1f);
		t.Ambient = new Color(0.3f, 0.3f, 0.3f, 1f);
		t.FadeOutTime = 0.5f;
		t.FadeInTime = 0.5f;
		t.FadeColor = Color.black;
		t.SoundVolume = volume;
		return t;
	}

	// The customer's order photo with its stars and the sending bar; it rides with the GUI camera.
	static OrderPreview Order(GameObject handler)
	{
		// A child of the camera handler, 5 units along z, so it moves with the GUI camera rather
		// than staying on one page.
		GameObject go = Obj("OrderPreview", handler, 0, 0, 5, GuiLayer);
		// until is left at -1, so Curve runs Progress from 0 to 1 over the clip's full 2 s.
		// OrderSent fires at 2 s.
		Anim(go, Curve(Clip("ProgressbarMail", 2f, 2f, "OrderSent"), typeof(OrderPreview), "Progress", 0, 1));
		OrderPreview o = Add<OrderPreview>(go);
		// It rests at the left middle, below the pages' buttons and above their item strips.
		o.PhotoFrame = Obj("PhotoFrame", go, -1.1f, 0, 0, GuiLayer);
		o.Photo = Obj("Photo", o.PhotoFrame, 0, 0, 0, GuiLayer);
		Quad(o.Photo, 0.8f, 0.8f);
		o.Slider = Obj("Slider", o.PhotoFrame, 0, 0, 0, GuiLayer);
		Box(o.Slider, 0.8f, 0.8f);
		o.QuestPicture = Obj("QuestPicture", o.PhotoFrame, 0, 0, 0, GuiLayer);
		// Two rows of five stars. Star i sits at x -0.3 + 0.15·i, so the row runs from -0.3 to
		// 0.3; one row is at y -0.5 and the other at -0.65.
		o.GwiazdkiKsztaltu = new GameObject[5];
		o.GwiazdkiZnaczkow = new GameObject[5];
		for (int i = 0; i != 5; i++)
		{
			o.GwiazdkiKsztaltu[i] = Obj("GwiazdkaKsztaltu" + i, o.PhotoFrame, -0.3f + i * 0.15f, -0.5f, 0, GuiLayer);
			o.GwiazdkiZnaczkow[i] = Obj("GwiazdkaZnaczkow" + i, o.PhotoFrame, -0.3f + i * 0.15f, -0.65f, 0, GuiLayer);
		}
		o.ProgressBarBox = Obj("ProgressBarBox", go, 0, -0.8f, 0, GuiLayer);
		Label(o.ProgressBarBox, "Sending", "ID_SENDING", 0, 0.2f);
		o.ProgressBar = Obj("ProgressBar", o.ProgressBarBox, 0, 0, 0, GuiLayer);
		Quad(o.ProgressBar, 1.5f, 0.1f);
		return o;
	}

	/// <summary>
	/// A strip with a 3.2 × 0.8 collider, borders at x ±1.5 and its items folder 0.1 in front. The
	/// ribbon prefab is made only when asked for, and it never shows a price.
	/// </summary>
	static MenuSelector Strip(GameObject page, string name, float y, SelectorButtonMode mode, bool ribbon = false, bool price = false)
	{
		GameObject go = Obj(name, page, 0, y, 0, GuiLayer);
		Box(go, 3.2f, 0.8f);
		MenuSelector s = Add<MenuSelector>(go);
		s.itemWidth = 0.7f;
		s.ItemsFolder = Obj("Items", go, 0, 0, -0.1f, GuiLayer);
		s.LeftBorder = Obj("LeftBorder", go, -1.5f, 0, 0, GuiLayer).transform;
		s.RightBorder = Obj("RightBorder", go, 1.5f, 0, 0, GuiLayer).transform;
		s.ItemPrefab = ItemPrefab(name + " Item", mode, price);
		if (ribbon) s.ItemPrefabRibbon = ItemPrefab(name + " Ribbon", mode, false);
		return s;
	}

	// The strip's item prefab: an asset outside the scene that Instantiate copies.
	static GameObject ItemPrefab(string name, SelectorButtonMode mode, bool price)
	{
		// The prefab has no parent and sits on layer 11, which Player.ScreenPoint also counts as a
		// GUI layer.
		GameObject go = Obj(name, null, 0, 0, 0, 11);
		Quad(go, 0.6f, 0.6f);
		Box(go, 0.6f, 0.6f);
		MenuSelectorItem item = Add<MenuSelectorItem>(go);
		item.ButtonMode = mode;
		item.SelectColor = Color.yellow;
		item.FocusColor = Color.white;
		item.DeselectColor = Color.gray;
		// Priced items get "{0} $" and no TextSettings. Unpriced items get empty text; Label adds
		// TextSettings only when given a text id, so one is added here without a text id.
		item.Podpis = Label(go, "Podpis", null, 0, -0.4f, price ? "{0} $" : "");
		if (!price) Add<TextSettings>(item.Podpis.gameObject);
		// Called last, so that the prefab holds every component added above.
		Engine.MakePrefab(go);
		return go;
	}

	static void Pages(GameObject gui, Camera guiCam, GameObject[] fx)
	{
		// Index i places a page at x 10·i, so the fourteen pages stand from x 0 to x 130. The
		// fifth argument sets DzbanekCentrum. The sixth sets NieZapisujDzbanka and is true only
		// for collection, about, auction and photo.
		main = Page(gui, "GUI-MainMenu", MenuState.MainMenu, 0, false);
		modeling = Page(gui, "GUI-Modeling", MenuState.Modeling, 1, true);
		painting = Page(gui, "GUI-Painting", MenuState.Painting, 2, true);
		selector = Page(gui, "GUI-BrushSelector-iPhone", MenuState.ItemsSelector, 3, true);
		collection = Page(gui, "GUI-Collection", MenuState.Collection, 4, true, true);
		shop = Page(gui, "GUI-Shop", MenuState.Shop, 5, false);
		about = Page(gui, "GUI-About", MenuState.About, 6, false, true);
		burn = Page(gui, "GUI-Burn", MenuState.Burn, 7, true);
		sell = Page(gui, "GUI-Auction", MenuState.Auction, 8, true, true);
		email = Page(gui, "GUI-EmailBox", MenuState.EmailBox, 9, false);
		photo = Page(gui, "GUI-Photo", MenuState.PhotoPage, 10, true, true);
		news = Page(gui, "GUI-News", MenuState.News, 11, false);
		portal = Page(gui, "GUI-PortalWelcome", MenuState.PortalWelcome, 12, false);
		language = Page(gui, "GUI-SelectLanguage", MenuState.SelectLanguage, 13, false);
		// Every page gets an IconGlueMaster tied to the GUI camera.
		foreach (MenuPage p in new MenuPage[] { main, modeling, painting, selector, collection, shop, about, burn, sell, email, photo, news, portal, language })
			Add<IconGlueMaster>(p.gameObject).GUICamera = guiCam;

		// Burn must exist before Modeling and Painting, whose sliding buttons take it as
		// burnControll. Burning then fills its fields.
		Burn b = Add<Burn>(burn.gameObject);
		MainMenu(guiCam);
		Modeling(b);
		Painting(b);
		Selector();
		Collection();
		Shop();
		About();
		Burning(b, fx);
		Auction();
		Email(guiCam);
		Add<PhotoShoot>(photo.gameObject);
		Label(photo.gameObject, "Title", "ID_PHOTO", 0, 2.0f);
		Label(portal.gameObject, "Title", "ID_PORTAL", 0, 2.0f);
		Btn(portal.gameObject, Buttons.PottryPage, "ID_WEB", 0, 0);
		Btn(portal.gameObject, Buttons.MainMenu, "ID_MENU", -1.1f, 2.05f);
		Languages();
	}

	static void MainMenu(Camera guiCam)
	{
		GameObject p = main.gameObject;
		MainmenuPage m = Add<MainmenuPage>(p);
		m.CreateButton = Btn(p, Buttons.Create, "ID_CREATE", 0, 0.9f);
		ButtonFlash flash = Add<ButtonFlash>(m.CreateButton);
		flash.FlashIcon = Obj("Flash", m.CreateButton, 0, 0, -0.02f, GuiLayer);
		Quad(flash.FlashIcon, 0.8f, 0.3f);
		m.CreateFlashIcon = m.CreateButton;
		m.CreateFlashIconColorRed = Color.red;
		m.CollectionButton = Btn(p, Buttons.YourCollection, "ID_COLLECTION", 0, 0.45f);
		m.ShopButton = Btn(p, Buttons.Shop, "ID_SHOP", 0, 0);
		GameObject mail = Btn(p, Buttons.EmailBox, "ID_MAIL", 0, -0.45f);
		// The NewMail badge is a child of the mail button, 0.55 to its right; Tutorials later
		// targets its quad.
		m.NewMail = Obj("NewMail", mail, 0.55f, 0, 0, GuiLayer);
		Quad(m.NewMail, 0.2f, 0.2f);
		m.AboutButton = Btn(p, Buttons.About, "ID_ABOUT", 0, -0.9f);
		m.NewsButton = Btn(p, Buttons.News, "ID_NEWS", 0.9f, -1.6f);
		// The sign sits on the News button with its renderer off. The News banner on the news page
		// gets it as ExclamationSign.
		GameObject sign = Obj("ExclamationSign", m.NewsButton, 0.35f, 0.15f, -0.02f, GuiLayer);
		Quad(sign, 0.12f, 0.12f);
		sign.renderer.enabled = false;
		m.FullVersionButton = Btn(p, Buttons.BuyFull, "ID_FULL_VERSION", -0.9f, -1.6f);
		m.PageButton = Btn(p, Buttons.PottryPage, "ID_PORTAL", 0, -1.6f);
		// Has no label and is smaller than the others, 0.3 × 0.2.
		m.PremiumContentButton = Btn(p, Buttons.PremiumContent, null, 0, -2.05f, 0.3f, 0.2f);
		m.CollectionFullAlert = Obj("CollectionFullAlert", p, 0, 1.4f, 0, GuiLayer);
		// Btn names the object "QuitGame" after the id, which is the name Parts.Pottery looks for.
		Btn(p, Buttons.QuitGame, "ID_QUIT", 1.1f, 2.05f);

		// The news banner, on the news page; its badge is on the main menu's News button.
		GameObject bannerGo = Obj("NewsBanner", news.gameObject, 0, 0.3f, 0, GuiLayer);
		Quad(bannerGo, 2.4f, 1.2f);
		Box(bannerGo, 2.4f, 1.2f);
		News n = Add<News>(bannerGo);
		n.camera = guiCam;
		n.ExclamationSign = sign;
		n.defaultTexture = Tex("news default", 4, 4);
		// The three addresses are file URLs into the news folder under Root. Root is made
		// absolute, so the addresses do not depend on the working folder at the time they are
		// used.
		string dir = Path.GetFullPath(Path.Combine(Root, "news"));
		n.PicAdress = "file://" + Path.Combine(dir, "banner.png");
		n.VerAdress = "file://" + Path.Combine(dir, "version.txt");
		n.LnkAdress = "file://" + Path.Combine(dir, "link.txt");
		Label(news.gameObject, "Title", "ID_NEWS_TITLE", 0, 2.0f);
		Btn(news.gameObject, Buttons.MainMenu, "ID_MENU", -1.1f, 2.05f);
	}

	/// <summary>
	/// The sliding Burn button makes "Burn Holder" with a "Burn" child, and Tutorials finds both by
	/// those names.
	/// </summary>
	static void Modeling(Burn b)
	{
		GameObject p = modeling.gameObject;
		Label(p, "Title", "ID_MODELING", 0, 1.75f);
		Btn(p, Buttons.MainMenu, "ID_MENU", -1.1f, 2.05f);
		Btn(p, Buttons.Reset, "ID_RESET", 1.1f, 2.05f);
		Btn(p, Buttons.GlinkaSelector, "ID_CLAY", -1.1f, -2.05f);
		Sliding(p, Buttons.Burn, "ID_FIRE", 1.0f, -2.05f, b);
	}

	static void Painting(Burn b)
	{
		GameObject p = painting.gameObject;
		Label(p, "Title", "ID_PAINTING", 0, 1.75f);
		Btn(p, Buttons.MainMenu, "ID_MENU", -1.1f, 2.05f);
		Btn(p, Buttons.Reset, "ID_RESET", 1.1f, 2.05f);
		// The three selector buttons are narrowed to 0.6 and stand at x -1.1, -0.4 and 0.3.
		Btn(p, Buttons.ColorsSelector, "ID_COLORS", -1.1f, -2.05f, 0.6f);
		Btn(p, Buttons.BrushesSelector, "ID_PATTERNS", -0.4f, -2.05f, 0.6f);
		Btn(p, Buttons.OrnametSelector, "ID_HANDLES", 0.3f, -2.05f, 0.6f);
		Sliding(p, Buttons.Ready, "ID_READY", 1.0f, -1.6f, b);
	}

	static void Selector()
	{
		GameObject p = selector.gameObject;
		BrushSelectorPage b = Add<BrushSelectorPage>(p);
		b.CategorySelector = Strip(p, "CategorySelector", 1.6f, SelectorButtonMode.SelectMaterialCategory);
		b.BrushSelector = Strip(p, "BrushSelector", -1.8f, SelectorButtonMode.SelectBrush);
		b.UndoButton = Btn(p, Buttons.Undo, "ID_UNDO", 1.1f, 2.1f);
		Btn(p, Buttons.Create, "ID_OK", -1.1f, 2.1f);
	}

	static void Collection()
	{
		GameObject p = collection.gameObject;
		// The label's TextSettings starts before the page script, which reads its text id.
		TextSettings title = Label(p, "Title", "ID_CREATE_NEW", 0, 1.75f).GetComponent<TextSettings>();
		Strip(p, "CollectionSelector", -1.8f, SelectorButtonMode.CollectionItem);
		CollectionPage c = Add<CollectionPage>(p);
		// CreateButton gets the title label's TextSettings, not a Button object.
		c.CreateButton = title;
		c.MenuButton = Btn(p, Buttons.MainMenu, "ID_MENU", -1.1f, 2.05f);
		c.PhotoButton = Btn(p, Buttons.Gallery, "ID_GALLERY", -1.1f, 1.4f);
		c.DestroyButton = Btn(p, Buttons.DestroyPot, "ID_DESTROY", -1.1f, 0.95f);
		Btn(p, Buttons.PrintShop, "ID_PRINT", 1.1f, 2.05f);
		// SellButton is the WlatujacyButton's own object, not its holder.
		c.SellButton = Sliding(p, Buttons.Auction, "ID_AUCTION", 1.0f, 1.4f).gameObject;
		WlatujacyButton send = Sliding(p, Buttons.SellOrdered, "ID_SEND_ORDER", 1.0f, 0.8f);
		send.OrderSend = true;
		c.SendOrderButton = send.gameObject;
	}

	static void Shop()
	{
		GameObject p = shop.gameObject;
		ShopPage s = Add<ShopPage>(p);
		// The category strip also gets a ribbon prefab; the item strip's prefab shows prices.
		s.SelektorKategori = Strip(p, "CategorySelector", 1.3f, SelectorButtonMode.SelectShopCategory, true);
		s.SelektorItemsow = Strip(p, "ItemSelector", -1.5f, SelectorButtonMode.SelectShopItem, false, true);
		s.BuyButton = Btn(p, Buttons.Buy, "ID_BUY", 1.0f, -2.1f);
		s.MoneyFrame = Obj("MoneyFrame", p, 0.8f, 2.05f, 0, GuiLayer);
		// The Money label starts with "{0} $" as its text and has no TextSettings.
		s.Money = Label(s.MoneyFrame, "Money", null, 0, 0, "{0} $");
		s.BuyFullBanner = Obj("BuyFullBanner", p, 0, 0.2f, 0, GuiLayer);
		Label(s.BuyFullBanner, "Text", "ID_BUY_FULL_BANNER", 0, 0.3f);
		Btn(s.BuyFullBanner, Buttons.BuyFull, "ID_FULL_VERSION", 0, -0.2f);
		s.DzbanekPicture = Look(Obj("DzbanekPicture", s.BuyFullBanner, 0, -0.7f, 0, GuiLayer), "DzbanekPicture");
		s.pictures = new Texture2D[] { Tex("shop pot 1", 4, 4), Tex("shop pot 2", 4, 4) };
		s.ExitButton = Btn(p, Buttons.MainMenu, "ID_MENU", -1.1f, 2.05f);
		Label(p, "Title", "ID_SHOP_TITLE", 0, 2.05f);
	}

	static void About()
	{
		GameObject p = about.gameObject;
		Label(p, "Title", "ID_ABOUT_TITLE", 0, 2.05f);
		Btn(p, Buttons.MainMenu, "ID_MENU", -1.1f, 2.05f);
		Btn(p, Buttons.OnlineHelp, "ID_ONLINE_HELP", 0, 1.0f);
		Btn(p, Buttons.MoreGames, "ID_MORE_GAMES", 0, 0.5f);
		Btn(p, Buttons.AdresWWW, "ID_WEB", 0, 0);
		Btn(p, Buttons.LanguageMenuButton, "ID_LANGUAGE", 0, -0.5f);
		GameObject mute = Btn(p, Buttons.MuteSound, "ID_SOUND", 0, -1.0f);
		// The mute button gets SoundButtonIcon with two blank materials.
		SoundButtonIcon icon = Add<SoundButtonIcon>(mute);
		icon.IconON = Mat("Sound ON");
		icon.IconOFF = Mat("Sound OFF");
	}

	/// <summary>
	/// Clip takes pairs of time and name: Ready at 3 s, DisableFireFX at 3.2 s and EndBurning at 4
	/// s. Curve's until of 3 makes Progress reach 1 at 3 s, within the 4 s clip.
	/// </summary>
	static void Burning(Burn b, GameObject[] fx)
	{
		GameObject p = burn.gameObject;
		// These indices follow the order in which Pot built the emitters.
		b.NormalFX = fx[0];
		b.BurnFX = fx[1];
		b.BurnFingerFX = fx[2];
		b.progressText = Label(p, "Title", "ID_FIRING", 0, 1.75f);
		b.procentText = Label(p, "Procent", null, 0, 1.4f, "0%");
		b.ProgressBar = Obj("ProgressBar", p, 0, 1.1f, 0, GuiLayer);
		Quad(b.ProgressBar, 2f, 0.15f);
		b.ReadyObject = Label(p, "ReadyObject", "ID_READY", 0, -1.6f).gameObject;
		// The bar fills over 3 s; Ready, DisableFireFX and EndBurning are its events.
		Anim(p, Curve(Clip("Progressbar", 4f, 3f, "Ready", 3.2f, "DisableFireFX", 4f, "EndBurning"), typeof(Burn), "Progress", 0, 1, 3f));
	}

	static void Auction()
	{
		GameObject p = sell.gameObject;
		// One AudioSource goes on the page and another on SoldText, each with AudioMute.
		Sound(p);
		Sell s = Add<Sell>(p);
		Label(p, "Title", "ID_AUCTION_TITLE", 0, 2.05f);
		s.labelText = Label(p, "Price", null, 0, 1.6f, "0");
		s.AktualnaKasa = Label(p, "Kasa", null, 0.9f, 1.6f, "0");
		s.BackButton = Btn(p, Buttons.SellDone, "ID_DONE", 0, -2.05f);
		s.SoldText = Label(p, "SoldText", "ID_SOLD", 0, 1.2f).gameObject;
		Sound(s.SoldText);
		s.SoldFX1 = Fx("SoldFX1", p);
		s.SoldFX2 = Fx("SoldFX2", p);
		s.Przebitki = new GameObject[3];
		// Three Przebitki stand at x -0.4, 0 and 0.4, at y 1.0.
		for (int i = 0; i != 3; i++) s.Przebitki[i] = Obj("Przebitka" + i, p, -0.4f + i * 0.4f, 1.0f, 0, GuiLayer);
	}

	/// <summary>
	/// A text block 2.8 wide and height tall, centred on its object, at size 0.1.
	/// </summary>
	static TextJustify Body(GameObject parent, string name, float y, float height)
	{
		GameObject go = Obj(name, parent, 0, y, 0, GuiLayer);
		Look(go, "EmailText");
		TextJustify t = Add<TextJustify>(go);
		t._Font = new Font("EmailFont");
		t.size = 0.1f;
		t._Bounds = new Bounds(Vector3.zero, new Vector3(2.8f, height, 0));
		return t;
	}

	/// <summary>
	/// The box collider matches the 2.8 width and the given height, 0.1 behind the page.
	/// </summary>
	static UniversalSlider Slider(GameObject page, string name, float y, float height, Camera cam, params GameObject[] contents)
	{
		GameObject go = Obj(name, page, 0, y, 0.1f, GuiLayer);
		Box(go, 2.8f, height);
		UniversalSlider s = Add<UniversalSlider>(go);
		s.camera = cam;
		s.ObjectsToSlide = contents;
		return s;
	}

	static void Email(Camera guiCam)
	{
		GameObject p = email.gameObject;
		EmailPage e = Add<EmailPage>(p);
		Label(p, "Title", "ID_MAILBOX", 0, 2.05f);
		e.ExitButton = Btn(p, Buttons.MainMenu, "ID_MENU", -1.1f, 2.05f);
		e.NextButton = Btn(p, Buttons.NextMail, "ID_NEXT", 1.1f, -2.05f);
		e.PrevButton = Btn(p, Buttons.PrevMail, "ID_PREV", -1.1f, -2.05f);
		e.MessageNumber = Label(p, "MessageNumber", "ID_MESSAGE", 0, -2.05f);
		// Parts.Pottery finds MailRoot by name to place the mail frame.
		e.MailRoot = Obj("MailRoot", p, 0, 0, 0, GuiLayer);
		e.From = Label(e.MailRoot, "From", null, 0, 1.7f);
		e.Topic = Label(e.MailRoot, "Topic", null, 0, 1.45f);
		e.Picture = Obj("Picture", e.MailRoot, 0.9f, 0.9f, 0, GuiLayer);
		Quad(e.Picture, 0.8f, 0.8f);
		GameObject bodyRoot = Obj("Body", e.MailRoot, 0, 0, 0, GuiLayer);
		e.BodyWithPicture = Body(bodyRoot, "BodyWithPicture", 0.2f, 1.6f);
		e.BodyNoPicture = Body(bodyRoot, "BodyNoPicture", 1.0f, 2.4f);
		// BodySlider carries both bodies, while ReplySlider carries only the reply.
		e.BodySlider = Slider(e.MailRoot, "BodySlider", 0.2f, 2.4f, guiCam, e.BodyWithPicture.gameObject, e.BodyNoPicture.gameObject);
		e.ReplyBox = Obj("ReplyBox", e.MailRoot, 0, -1.2f, 0, GuiLayer);
		e.Reply = Body(e.ReplyBox, "Reply", 0, 0.6f);
		e.ReplySlider = Slider(e.ReplyBox, "ReplySlider", 0, 0.6f, guiCam, e.Reply.gameObject);
	}

	static void Languages()
	{
		GameObject p = language.gameObject;
		Add<SelectLanguagePage>(p);
		Label(p, "Title", "ID_CHOOSE_LANGUAGE", 0, 2.05f);
		Btn(p, Buttons.MainMenu, "ID_MENU", -1.1f, 2.05f);
		// In the order of TextManager's language ids, so that Flags[id] is that language's flag.
		Buttons[] ids = { Buttons.LanguageButtonEN, Buttons.LanguageButtonFR, Buttons.LanguageButtonIT, Buttons.LanguageButtonPL,
			Buttons.LanguageButtonDE, Buttons.LanguageButtonJP, Buttons.LanguageButtonCN, Buttons.LanguageButtonES,
			Buttons.LanguageButtonRU, Buttons.LanguageButtonKR, Buttons.LanguageButtonPT };
		FastGUITextureC[] flags = new FastGUITextureC[ids.Length];
		// Flags form two columns: i % 2 picks x -0.5 or 0.5, and i / 2 the row, 0.5 apart from y
		// 1.3. For example, i = 10 lands at x -0.5, y -1.2. Each flag shows a 1/11 slice of the
		// texture, so i = 3 uses u 3/11 to 4/11.
		for (int i = 0; i != ids.Length; i++)
		{
			GameObject b = Btn(p, ids[i], null, i % 2 == 0 ? -0.5f : 0.5f, 1.3f - (i / 2) * 0.5f, 0.6f, 0.3f);
			flags[i] = b.GetComponent<FastGUITextureC>();
			flags[i].UvStart = new Vector2(i / 11f, 0);
			flags[i].UvEnd = new Vector2((i + 1) / 11f, 1);
		}
		GameObject indicator = Obj("SelectedLanguage", p, 1.1f, -1.9f, 0, GuiLayer);
		Quad(indicator, 0.4f, 0.25f);
		// GameMenu later finds this LanguageFlag as SelectedLanguageIndicator.
		Add<LanguageFlag>(indicator).Flags = flags;
	}

	static void Tutorials()
	{
		GameObject p = modeling.gameObject;
		Tutorial t = Add<Tutorial>(Obj("Tutorial", null));
		// All three tutorial labels stand at the same spot on the modeling page.
		t.Tutorial1 = Label(p, "Tutorial1", "ID_TUTORIAL_1", 0, 1.45f).gameObject;
		t.Tutorial2 = Label(p, "Tutorial2", "ID_TUTORIAL_2", 0, 1.45f).gameObject;
		t.Tutorial3 = Label(p, "Tutorial3", "ID_TUTORIAL_3", 0, 1.45f).gameObject;
		// ReadyButton is the holder of the sliding Burn button, not the button itself.
		t.ReadyButton = p.transform.Find("Burn Holder").gameObject;

		// The step tutorial of a first pot: read the mail, go back, create, finish shaping, fire.
		SuperTutorial s = Add<SuperTutorial>(Obj("SuperTutorial", null));
		MainmenuPage m = main.GetComponent<MainmenuPage>();
		// Five steps use LanguageButton10 as the alternate button. The fourth step moves on with
		// TutorialDone or Burn.
		s.TutorialSteps = new SuperTutorialStep[]
		{
			Step(m.NewMail.GetComponent<FastGUITextureC>(), Buttons.EmailBox, Buttons.LanguageButton10),
			Step(null, Buttons.MainMenu, Buttons.LanguageButton10),
			Step(m.CreateButton.GetComponent<FastGUITextureC>(), Buttons.Create, Buttons.LanguageButton10),
			Step(null, Buttons.TutorialDone, Buttons.Burn),
			Step(modeling.transform.Find("Burn Holder/Burn").GetComponent<FastGUITextureC>(), Buttons.Burn, Buttons.LanguageButton10),
			Step(null, Buttons.YourCollection, Buttons.LanguageButton10),
		};
	}

	/// <summary>
	/// flash is true exactly when a target quad is given.
	/// </summary>
	static SuperTutorialStep Step(FastGUITextureC target, Buttons forward, Buttons alt)
	{
		SuperTutorialStep s = new SuperTutorialStep();
		s.flash = target != null;
		s.Target = target;
		s.MoveForwardButton = forward;
		s.MoveForwardButtonAlt = alt;
		return s;
	}
}
