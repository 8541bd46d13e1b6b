/*
 * Plays whole sessions through Game.Run, whose script lines tap named targets, wait seconds, drag,
 * pinch or press keys, and then checks the loaded scene, the menu state, PlayerPrefs keys and the
 * files under the game's data folder. Each test builds its own Game in a using block and disposes
 * of it at the end. The helpers read shared engine state: Listed scans the scene's selector items,
 * Saved checks a pot's key and photo together, and ValidPng reads a photo back through the
 * engine's image loader. Most tests end by requiring Engine.Exceptions to be zero.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The collection, the auction and the gallery.
public class CollectionTests
{
	// From the collection: one more pot, fired and photographed.
	const string NextPot = "tap MainMenu\nwait 2\ntap Create\nwait 1\ntap Burn\nwait 9\ntap TakePhoto\nwait 4";
	/// <summary>
	/// Finishes a first pot by reshaping it and firing it; the first test shows that this script on
	/// its own ends in the Galeria scene.
	/// </summary>
	const string ToGallery = Game.ReadFirstMail + "\ntap Create\nwait 1\ndrag Punkt3 150 0 1\ntap Burn\nwait 9";

	/// <summary>
	/// Keeps only unsold collection entries and sorts their save IDs, so the comparisons do not
	/// depend on the order in which the scene returns its objects.
	/// </summary>
	static int[] Listed()
	{
		return Object.FindObjectsOfType(typeof(MenuSelectorItem)).Cast<MenuSelectorItem>()
			.Where(i => i.ButtonMode == SelectorButtonMode.CollectionItem && !i.isSold()).Select(i => i.saveID).OrderBy(i => i).ToArray();
	}

	/// <summary>
	/// A pot counts as saved only while both its PlayerPrefs entry and its photo exist, so a false
	/// result after a deletion means at least one of them is gone.
	/// </summary>
	static bool Saved(Game g, int id)
	{
		return PlayerPrefs.HasKey("Dzban" + id) && File.Exists(Path.Combine(g.Data, "Dzban" + id + ".png"));
	}

	// A PNG file as written (signature first) that the engine reads back at the given size.
	static void ValidPng(string path, int w, int h)
	{
		byte[] b = File.ReadAllBytes(path);
		// The first eight bytes must be the PNG signature, so a file in another format fails here
		// even if the loader could still read it.
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, b.Take(8).ToArray());
		Texture2D t = new Texture2D(2, 2);
		Assert.True(t.LoadImage(b));
		Assert.Equal(w, t.width);
		Assert.Equal(h, t.height);
	}

	[Fact]
	public void ReadyPotIsSavedAndTheGalleryLoads()
	{
		using (Game g = new Game())
		{
			g.Run(ToGallery);
			Assert.Equal("Galeria", Engine.LoadedScene);
			// The first pot took ID 0, so the next free ID is 1.
			Assert.Equal(1, SaveGame.getSaveID());
			Assert.False(PlayerPrefs.HasKey("TempDzban"));
			Assert.Equal(0, SaveGame.getCreateState());
			// The gallery works from a copy of the saved pot's XML, which must match it exactly.
			Assert.Equal(PlayerPrefs.GetString("Dzban0"), PlayerPrefs.GetString("Gallery Dzban"));
			Assert.Contains("<save_id>0</save_id>", PlayerPrefs.GetString("Dzban0"));
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void CollectionListsThePotsAndATapLoadsAnother()
	{
		using (Game g = new Game())
		{
			g.Run(Game.FirstPot + "\n" + NextPot + "\ntap MainMenu\nwait 2\ntap YourCollection\nwait 2");
			Assert.Equal(MenuState.Collection, GameMenu.instance.menu_state);
			Assert.Equal(new[] { 0, 1 }, Listed());
			// After two pots the current collection item is the newest one, ID 1, until a tap
			// picks another.
			Assert.Equal(1, Inventory.instance.getCollectionItem().saveID);
			Assert.Equal(1, PlayerPrefs.GetInt("Gallery Dzban ID"));
			Assert.False(GameMenu.instance.collection_page.DestroyButton.activeSelf);
			// Tapping the first pot's button must move the selection to 0 in the save, the
			// inventory, the picker and the gallery key together.
			g.Run("tap Dzban0\nwait 2");
			Assert.Equal(0, SaveGame.getLastEditedSaveID());
			Assert.Equal(0, Inventory.instance.getCollectionItem().saveID);
			Assert.Equal(0, Picker.instance.getSave().save_id);
			Assert.Equal(0, PlayerPrefs.GetInt("Gallery Dzban ID"));
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void FullCollectionDeletesPotsUntilTheMainMenu()
	{
		using (Game g = new Game())
		{
			// With three pots made (IDs 0 to 2), deleting becomes possible; each DestroyPot
			// removes the current pot, newest first.
			g.Run(Game.FirstPot + "\n" + NextPot + "\n" + NextPot);
			Assert.Equal(1, SaveGame.DeleteEnabled);
			g.Run("tap DestroyPot\nwait 2");
			Assert.False(PlayerPrefs.HasKey("Dzban2") || File.Exists(Path.Combine(g.Data, "Dzban2.png")));
			Assert.Equal(new[] { 0, 1 }, Listed());
			Assert.Equal(1, Inventory.instance.getCollectionItem().saveID);
			Assert.Equal(1, Picker.instance.getSave().save_id);
			// Deleting the last two pots empties the collection, which sends the menu back to the
			// main menu.
			g.Run("tap DestroyPot\nwait 2\ntap DestroyPot\nwait 2");
			Assert.Equal(MenuState.MainMenu, GameMenu.instance.menu_state);
			Assert.False(Saved(g, 0) || Saved(g, 1));
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void AuctionSellsThePotThenBackToCollectionOrMenu()
	{
		using (Game g = new Game())
		{
			g.Run(Game.FirstPot + "\n" + NextPot + "\ntap Auction\nwait 20");
			Sell sell = GameMenu.instance.SellPage.GetComponent<Sell>();
			// int.Parse throws unless the label holds a plain integer.
			int price = int.Parse(sell.labelText.text);
			Assert.True(price > 0);
			Assert.Equal(price, SaveGame.getKapucha());
			Assert.False(Saved(g, 1));
			Assert.Equal(1, SaveGame.SoldDzbaneksNo);
			Assert.Equal(1, PlayerPrefs.GetInt("RESET_CALCPRICE"));
			// The tier is the picker height scaled by 5 and truncated; for example, a
			// height_control of 0.5 gives 2.5 and so the key Sell_HeightTier_2.
			Assert.Equal(1, PlayerPrefs.GetInt("Sell_HeightTier_" + (int)(Picker.instance.height_control * 5f)));
			g.Run("tap SellDone\nwait 2");
			Assert.Equal(MenuState.Collection, GameMenu.instance.menu_state);
			Assert.Equal(new[] { 0 }, Listed());
			// Selling the only remaining pot leaves nothing to list, so the menu returns to the
			// main menu instead of the collection, and the balance grows by the second sale.
			g.Run("tap Auction\nwait 20\ntap SellDone\nwait 2");
			Assert.Equal(MenuState.MainMenu, GameMenu.instance.menu_state);
			Assert.True(SaveGame.getKapucha() > price);
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void GalleryRebuildsThePotSpinsItAndShowsTheHandOnce()
	{
		using (Game g = new Game())
		{
			// A shorter wait after firing lets the loop below catch the first moment of the
			// Galeria scene, polling up to 20 times at 0.2 seconds, that is for at most 4 more
			// seconds, so the hand can be seen before it hides.
			g.Run(ToGallery.Replace("wait 9", "wait 5"));
			for (int i = 0; i != 20 && Engine.LoadedScene != "Galeria"; i++) g.Run("wait 0.2");
			g.Run("wait 0.2");
			Assert.True(Hand.instance.gameObject.activeSelf);
			g.Run("wait 4");
			LoaderGalerii l = Object.FindObjectOfType(typeof(LoaderGalerii)) as LoaderGalerii;
			// The gallery pot is read back with XmlSerializer so that its scales and height can be
			// compared with the loader's control points.
			DzbanekSave save = (DzbanekSave)new System.Xml.Serialization.XmlSerializer(typeof(DzbanekSave)).Deserialize(new StringReader(PlayerPrefs.GetString("Gallery Dzban")));
			Assert.Equal(save.Skale, l.PunktyKontrolne.Select(p => p.localScale).ToArray());
			Assert.Equal(save.height * 0.9f, l.PunktyKontrolne[1].localPosition.y);
			Assert.Equal("clay_red_burned", l.GlinaMaterial.GetTexture("_MainTex").name);
			Assert.Equal(Color.white, l.TeksturaKolorow.GetPixel(3, 20));
			Assert.Equal(1, PlayerPrefs.GetInt("GalleryTutorial"));
			Assert.False(Hand.instance.gameObject.activeSelf);
			GalleryCameraControl cam = Object.FindObjectOfType(typeof(GalleryCameraControl)) as GalleryCameraControl;
			float before = cam.CamRotation.y;
			// A 200-pixel drag over half a second must turn the camera by more than 20 degrees
			// about y.
			g.Run("drag GalleryPivot 200 0 0.5\nwait 1");
			Assert.True(cam.CamRotation.y - before > 20f);
			float far = cam.TheCamera.transform.localPosition.z;
			// A positive pinch moves the camera forward by more than one unit and a negative one
			// moves it back past that point.
			g.Run("pinch GalleryPivot 200 0.5\nwait 1");
			float near = cam.TheCamera.transform.localPosition.z;
			Assert.True(near > far + 1f);
			g.Run("pinch GalleryPivot -300 0.5\nwait 1");
			Assert.True(cam.TheCamera.transform.localPosition.z < near - 1f);
			// A dragging finger joined by a second one: while two touch, the drag spins no more.
			Touch a = new Touch { position = Player.Target("GalleryPivot"), phase = TouchPhase.Began };
			Input.SetTouches(new[] { a });
			Engine.Frame();
			a.position.x += 40;
			a.phase = TouchPhase.Moved;
			// The second finger lands 150 pixels to the right of the first, which has just moved
			// 40 pixels, so the spin has some speed when the pinch begins.
			Touch b = new Touch { fingerId = 1, position = a.position + new Vector2(150, 0), phase = TouchPhase.Began };
			Input.SetTouches(new[] { a, b });
			Engine.Frame();
			a.phase = b.phase = TouchPhase.Stationary;
			// Sixty frames of two still fingers give any remaining spin time to die away below 1
			// degree.
			for (int i = 0; i != 60; i++)
			{
				Input.SetTouches(new[] { a, b });
				Engine.Frame();
			}
			Assert.True(Mathf.Abs(cam.CamRotationDelta.y) < 1f);
			a.phase = b.phase = TouchPhase.Ended;
			// Both touches are ended and a frame is run so that no finger lingers into the
			// commands that follow.
			Input.SetTouches(new[] { a, b });
			Engine.Frame();
			g.Run("wait 1");
			g.Run("tap TakePhoto\nwait 4\ntap Gallery\nwait 4");
			Assert.Equal("Galeria", Engine.LoadedScene);
			// On the second visit GalleryTutorial is already 1, so the hand stays hidden.
			Assert.False(Hand.instance.gameObject.activeSelf);
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void PhotoIsAValidPngAndThePotIsListed()
	{
		using (Game g = new Game())
		{
			g.Run(Game.FirstPot);
			ValidPng(Path.Combine(g.Data, "Dzban0.png"), 256, 256);
			Assert.Equal("Pottery", Engine.LoadedScene);
			Assert.Equal(MenuState.Collection, GameMenu.instance.menu_state);
			Assert.Equal(new[] { 0 }, Listed());
			Assert.Equal(0, PlayerPrefs.GetInt("Start In Collection"));
		}
	}

	[Fact]
	public void AlbumGetsAPngFromTheGalleryOpenedFromTheCollection()
	{
		using (Game g = new Game())
		{
			g.Run(Game.FirstPot);
			// A later stripe whose pattern the inventory doesn't hold is left empty.
			DzbanekSave pot = (DzbanekSave)SaveGame.GetObject("Dzban0", typeof(DzbanekSave));
			pot.save_wzorkow[0].material_id = 31;
			pot.save_wzorkow[1].material_id = 999;
			SaveGame.SetObject("Gallery Dzban", pot);
			g.Run("tap Gallery\nwait 4");
			LoaderGalerii l = Object.FindObjectOfType(typeof(LoaderGalerii)) as LoaderGalerii;
			Assert.Equal("pattern_dots", l.Stripes[0].material.GetTexture("_MainTex").name);
			Assert.Null(l.Stripes[1].material.GetTexture("_MainTex"));
			// Output is gathered across both runs so that the album message is found whichever of
			// them prints it.
			string output = g.Run("tap TakePhoto2");
			// The photo's render target is let go.
			Assert.Null(RenderTexture.active);
			Assert.Null(GalleryMenu.instance.PhotoShootCamera.targetTexture);
			output += g.Run("wait 4");
			Assert.Contains("[device] saved to photo album", output);
			Assert.Equal(0, Engine.Exceptions);
			// The album photo is 1024 by 768, unlike the 256 by 256 collection photo.
			ValidPng(Path.Combine(g.Data, "Album", "Pottery 1.png"), 1024, 768);
			Assert.Equal(MenuState.Collection, GameMenu.instance.menu_state);
			// The game saves under the same name again; the album keeps both photos.
			g.Run("tap Gallery\nwait 4\ntap TakePhoto2\nwait 4");
			// Both photos remain, so the second save under the same name does not overwrite the
			// first.
			Assert.Equal(2, Directory.GetFiles(Path.Combine(g.Data, "Album")).Length);
		}
	}

	[Fact]
	public void ChangeBackgroundGoesRoundTheBackgrounds()
	{
		using (Game g = new Game())
		{
			g.Run(Game.FirstPot + "\ntap Gallery\nwait 4");
			string[] seen = new string[4];
			// Each background name is recorded before its tap, so four readings cover three taps;
			// the fourth must match the first, which shows the backgrounds go round in a cycle of
			// three.
			for (int i = 0; i != 4; i++)
			{
				seen[i] = Theme2.instance.Background.material.GetTexture("_MainTex").name;
				g.Run("tap ChangeBackground");
			}
			Assert.Equal(new[] { "gallery_garden", "gallery_museum", "gallery_kitchen", "gallery_garden" }, seen);
		}
	}

	[Fact]
	public void ExitAndEscapeLeaveTheGalleryButNotBeforeThePhoto()
	{
		using (Game g = new Game())
		{
			// Escape pressed before the photo is taken leaves the game in the gallery.
			g.Run(ToGallery + "\nkey Escape\nwait 2");
			Assert.Equal("Galeria", Engine.LoadedScene);
			g.Run("tap TakePhoto\nwait 4\ntap Gallery\nwait 4\ntap ExitGallery\nwait 2");
			Assert.Equal(MenuState.Collection, GameMenu.instance.menu_state);
			// Once the photo exists, Escape returns to the Pottery scene with the collection open,
			// like ExitGallery, and the pot stays listed.
			g.Run("tap Gallery\nwait 4\nkey Escape\nwait 2");
			Assert.Equal("Pottery", Engine.LoadedScene);
			Assert.Equal(MenuState.Collection, GameMenu.instance.menu_state);
			Assert.Equal(new[] { 0 }, Listed());
		}
	}

	[Fact]
	public void PrintShopAsksForItsSceneThatHoldsNoCode()
	{
		using (Game g = new Game())
		{
			string output = g.Run(Game.FirstPot + "\ntap PrintShop\nwait 4");
			// The print shop only logs that its scene holds no project code, so the game stays in
			// Pottery on the photo page with Printer Mode still 0.
			Assert.Contains("Scene 'PotteryShopMobile' holds no code of this project", output);
			Assert.Equal("Pottery", Engine.LoadedScene);
			Assert.Equal(MenuState.PhotoPage, GameMenu.instance.menu_state);
			Assert.Equal(0, PlayerPrefs.GetInt("Printer Mode"));
			Assert.Equal(0, Engine.Exceptions);
		}
	}
}
