/*
 * Plays the pot's life cycle through scripted input and checks the game's state after each step.
 * It covers start, creating, shaping, reset, clay choice, firing, the back key, and pausing,
 * quitting and restarting. Some tests close a Game and call Restart on the same data folder, then
 * check what the next start loads from PlayerPrefs.json. The helpers read the saved pot
 * (TempDzban), the control points' scales and that file on disk.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Start, create, shape, reset, clay, firing, back key, pause/quit/resume.
public class PotTests
{
	/// <summary>
	/// Ends on the modeling page, with the first mail read so that Create is shown.
	/// </summary>
	const string Create = Game.ReadFirstMail + "\ntap Create\nwait 1";
	// One more pot from the collection: created, shaped, fired, photographed, back in the collection.
	const string NextPot = "tap MainMenu\nwait 2\ntap Create\nwait 1\ndrag Punkt3 150 0 1\ntap Burn\nwait 9\ntap TakePhoto\nwait 4";

	// Money from the debug console, then one item bought in the shop.
	static string Buy(string category, string item)
	{
		// Each shop tab is tapped directly, with no category drag. The script ends back on the
		// main menu.
		return "gui Console\ngui 1000$\nwait 1\ntap Shop\nwait 2\ntap " + category + "\nwait 1\ntap " + item + "\nwait 1\ntap Buy\nwait 1\ntap MainMenu\nwait 2";
	}

	/// <summary>
	/// Deserializes the pot saved under TempDzban, the value that leaving, pausing and firing
	/// write.
	/// </summary>
	static DzbanekSave Temp() { return (DzbanekSave)SaveGame.GetObject("TempDzban", typeof(DzbanekSave)); }
	/// <summary>
	/// One local scale per control point, in the order of PunktyKontrolne.
	/// </summary>
	static Vector3[] Scales() { return Picker.instance.PunktyKontrolne.Select(p => p.localScale).ToArray(); }
	/// <summary>
	/// The prefs file as written in the game's data folder, so a test can check what reached disk
	/// and not only memory.
	/// </summary>
	static string Disk(Game g) { return File.ReadAllText(Path.Combine(g.Data, "PlayerPrefs.json")); }

	[Fact]
	public void StartOpensTheMainMenu()
	{
		using (Game g = new Game())
		{
			g.Run("wait 1");
			Assert.Equal(MenuState.MainMenu, GameMenu.instance.menu_state);
			Assert.Contains("page: GUI-MainMenu", g.Show());
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void NewPotGoesToTheCollectionAndIsFoundAfterARestart()
	{
		using (Game g = new Game())
		{
			g.Run(Game.FirstPot);
			Assert.Equal(0, Engine.Exceptions);
			// The gallery came back with "Start In Collection" = 1: the start opened the collection and reset the key.
			Assert.Equal(MenuState.Collection, GameMenu.instance.menu_state);
			// -1 as the default shows whether the key exists; 0 means it was reset.
			Assert.Equal(0, PlayerPrefs.GetInt("Start In Collection", -1));
			// The photographed pot is written as Dzban0.png in the data folder.
			Assert.True(File.Exists(Path.Combine(g.Data, "Dzban0.png")));
			g.Run("quit");
			using (Game again = g.Restart())
			{
				again.Run("wait 1\ntap YourCollection\nwait 2");
				Assert.Equal(MenuState.Collection, GameMenu.instance.menu_state);
				Assert.Equal(1, SaveGame.instance.getSavedDzbaneksNo());
			}
		}
	}

	[Fact]
	public void CreateOpensModelingInShapingMode()
	{
		using (Game g = new Game())
		{
			g.Run(Create);
			Assert.Equal(1, SaveGame.getCreateState());
			Assert.Equal(MenuState.Modeling, GameMenu.instance.menu_state);
			Assert.Equal(ToolMode.Gniecenie, Picker.instance.tool_mode);
		}
	}

	[Fact]
	public void CreateDoesNothingWhenTheLiteCollectionIsFull()
	{
		using (Game g = new Game())
		{
			// Three pots in total, after which Create is tapped on the main menu.
			g.Run(Game.FirstPot + "\n" + NextPot + "\n" + NextPot + "\ntap MainMenu\nwait 2\ntap Create\nwait 2");
			// At the maximum of 3 the tap leaves the game on the main menu with create state 0.
			Assert.Equal(3, SaveGame.instance.MaxDzbaneksNo);
			Assert.Equal(3, SaveGame.instance.getSavedDzbaneksNo());
			Assert.Equal(MenuState.MainMenu, GameMenu.instance.menu_state);
			Assert.Equal(0, SaveGame.getCreateState());
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void ADragWidensTheNearestPointAndRaisesThePotAndLeavingSavesIt()
	{
		using (Game g = new Game())
		{
			// A save keeps letters outside ASCII.
			DzbanekSave named = new DzbanekSave();
			named.guid_name = "Dzbanek żółty";
			SaveGame.SetObject("Named", named);
			// Round-trips a name with Polish letters through SetObject and GetObject.
			Assert.Equal("Dzbanek żółty", ((DzbanekSave)SaveGame.GetObject("Named", typeof(DzbanekSave))).guid_name);
			g.Run(Create);
			Vector3[] before = Scales();
			g.Run("drag Punkt3 150 0 1");
			Vector3[] after = Scales();
			// A drag of 150 pixels to the right on Punkt3 widens point 3 by more than 0.3 and
			// leaves point 0 unchanged.
			Assert.True(after[3].x > before[3].x + 0.3f);
			Assert.Equal(before[0], after[0]);
			float height = Picker.instance.height_control;
			g.Run("drag Punkt3 0 150 1\nwait 1");
			// A vertical drag on the same point raises height_control instead.
			Assert.True(Picker.instance.height_control > height + 0.03f);

			g.Run("tap MainMenu\nwait 1");
			DzbanekSave save = Temp();
			// Leaving to the main menu saves the scales and height and sets QuitWasOK to 1.
			Assert.Equal(Scales(), save.Skale);
			Assert.Equal(Picker.instance.height_control, save.height);
			Assert.Equal(1, PlayerPrefs.GetInt("QuitWasOK"));
		}
	}

	[Fact]
	public void ResetInModelingBlendsToANewShapeThenShapingResumes()
	{
		using (Game g = new Game())
		{
			g.Run(Create);
			Vector3[] before = Scales();
			g.Run("tap Reset\nwait 1");
			// One second after Reset the tool is still blending. By 1.6 s it is back in Gniecenie
			// mode with a different shape.
			Assert.Equal(ToolMode.Reset, Picker.instance.tool_mode);
			g.Run("wait 0.6");
			Assert.Equal(ToolMode.Gniecenie, Picker.instance.tool_mode);
			Assert.NotEqual(before, Scales());
		}
	}

	[Fact]
	public void ChoosingAClaySetsTheGlinkaAndAButtonGoesBackToModeling()
	{
		using (Game g = new Game())
		{
			g.Run(Game.ReadFirstMail + "\n" + Buy("Glinki", "clay_white") + "\ntap Create\nwait 1\ntap GlinkaSelector\nwait 2\ntap clay_white\nwait 1");
			// Choosing the clay stores its id and puts its texture on the frozen mesh.
			Assert.Equal(12, Picker.instance.getSave().glinka_id);
			Assert.Equal("clay_white", Picker.instance.MeshZFreezowany.material.GetTexture("_MainTex").name);
			g.Run("tap Create\nwait 1");
			Assert.Equal(MenuState.Modeling, GameMenu.instance.menu_state);
		}
	}

	[Fact]
	public void FiringWithNothingToPaintGoesToThePhotoPageAfterAnInterstitial()
	{
		using (Game g = new Game())
		{
			g.Run(Create);
			// The Burn slider: the touch down starts the fire and saves the pot, the release switches.
			Vector2 burn = Player.Target("Burn");
			// Only the touch-down is sent here. The save already exists, and the menu is still
			// modeling until the release.
			g.Run("touch " + (int)burn.x + " " + (int)burn.y);
			Assert.NotNull(Temp());
			Assert.Equal(MenuState.Modeling, GameMenu.instance.menu_state);
			// The music fades out into the kiln's theme.
			float quietest = 1;
			g.Run("release");
			// 93 steps of 0.034 s, about 3.16 s, record the lowest music volume during the change.
			for (int i = 0; i != 93; i++)
			{
				g.Run("wait 0.034");
				quietest = System.Math.Min(quietest, ThemeControl.instance.audio.volume);
			}
			Assert.True(quietest < 0.3f, "quietest " + quietest);
			Assert.Equal(MenuState.Burn, GameMenu.instance.menu_state);
			Assert.Equal(1, SaveGame.TotalDzbaneksNo);
			Assert.Contains("[ads] interstitial requested", g.Output);
			g.Run("wait 1");
			// One second later the fire's emitter has stopped and the next page is set to
			// PhotoPage. After another second the interstitial is shown and Galeria loads.
			Assert.False(GameMenu.instance.burnController.BurnFX.GetComponent<ParticleEmitter>().emit);
			Assert.Equal(MenuState.PhotoPage, GameMenu.instance.next_menu_state);
			Assert.Contains("[ads] interstitial shown", g.Run("wait 1"));
			Assert.Equal("Galeria", Engine.LoadedScene);
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void FiringWithAPaintOwnedGoesToPaintingGlazedAndResetThereClearsThePaint()
	{
		using (Game g = new Game())
		{
			g.Run(Game.ReadFirstMail + "\n" + Buy("Farby", "paint_blue") + "\ntap Create\nwait 1\ntap Burn\nwait 6");
			Assert.Equal(MenuState.Painting, GameMenu.instance.menu_state);
			Assert.Equal(2, SaveGame.getCreateState());
			// Painting starts from the baked texture: the frozen mesh uses the very texture object
			// the bake camera returns.
			Assert.Same(BakeCamera.instance.getBakedTexture(), Picker.instance.MeshZFreezowany.material.GetTexture("_MainTex"));

			Picker p = Picker.instance;
			g.Run("tap ColorsSelector\nwait 2\ntap paint_blue\nwait 1\ntouch 320 260\nwait 1\nrelease\ntap Create\nwait 1");
			Assert.NotEmpty(p.getSave().historia_farby);
			g.Run("tap Reset");
			// Reset on the painting page fills the colour texture with ClearColor, empties both
			// histories and sets every stripe's material to -1.
			Assert.All(p.TeksturaKolorow.GetPixels(), c => Assert.Equal(p.ClearColor, c));
			Assert.Empty(p.getSave().historia_farby);
			Assert.Empty(p.getSave().historia_wzorkow);
			Assert.All(p.getSave().save_wzorkow, w => Assert.Equal(-1, w.material_id));

			// A fired pot re-enters painting from the main menu, even after a reset.
			g.Run("tap MainMenu\nwait 2\ntap Create\nwait 1");
			Assert.Equal(MenuState.Painting, GameMenu.instance.menu_state);
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void EscapeGoesBackAndQuitsInTheMainMenu()
	{
		using (Game g = new Game())
		{
			// Escape on the clay page returns to modeling.
			g.Run(Create + "\ntap GlinkaSelector\nwait 1\nkey Escape\nwait 1");
			Assert.Equal(MenuState.Modeling, GameMenu.instance.menu_state);
			// Escape in modeling returns to the main menu and saves the shaped scales.
			g.Run("drag Punkt3 150 0 1\nkey Escape\nwait 1");
			Assert.Equal(MenuState.MainMenu, GameMenu.instance.menu_state);
			Assert.Equal(Scales(), Temp().Skale);
			// Escape on the main menu quits the app, writes OnApplicationQuit and TempDzban to
			// disk and finishes the player.
			string output = g.Run("key Escape");
			Assert.Contains("[app] quit", output);
			Assert.Contains("OnApplicationQuit", output);
			Assert.True(g.Player.Finished);
			Assert.Contains("TempDzban", Disk(g));
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void PauseSavesThePotAndAfterAQuitTheNextStartLoadsIt()
	{
		using (Game g = new Game())
		{
			g.Run(Create + "\ndrag Punkt3 150 0 1\npause");
			Vector3[] shaped = Scales();
			// A pause alone writes TempDzban to disk.
			Assert.Contains("TempDzban", Disk(g));
			g.Run("resume\nwait 1\nquit");
			// A clean quit after the resume records QuitWasOK 1, so the next start loads the pot.
			Assert.Contains("\"QuitWasOK\": 1", Disk(g));
			using (Game again = g.Restart())
			{
				again.Run("wait 1");
				Assert.Equal(shaped, Scales());
				// The restarted game is back in shaping, with create state 1.
				Assert.Equal(1, SaveGame.getCreateState());
				// A quit with nothing saved since the start: the device pauses the app first.
				again.Run("quit");
				using (Game third = again.Restart())
				{
					third.Run("wait 1");
					Assert.Equal(shaped, Scales());
				}
			}
		}
	}

	[Fact]
	public void AStartAfterACrashBeginsANewPot()
	{
		using (Game g = new Game())
		{
			// A pot in the collection, and a second one shaped and saved on leaving; a clean quit.
			g.Run(Game.FirstPot + "\ntap MainMenu\nwait 2\ntap Create\nwait 1\ndrag Punkt3 150 0 1\ntap MainMenu\nwait 1\nquit");
			Vector3[] shaped = Temp().Skale;
			using (Game second = g.Restart())
			{
				// The saved pot is back; the app goes to the background in the collection (which
				// doesn't save the pot) and then crashes: no quit.
				second.Run("wait 1");
				Assert.Equal(shaped, Scales());
				second.Run("tap YourCollection\nwait 2\npause");
				// The pause writes QuitWasOK 0 to disk. With no quit after it, the next start
				// finds 0.
				Assert.Contains("\"QuitWasOK\": 0", Disk(second));
				using (Game third = second.Restart())
				{
					third.Run("wait 1");
					// On that start the game drops TempDzban, sets create state 0 and shows a new
					// shape.
					Assert.Equal(0, SaveGame.getCreateState());
					Assert.False(PlayerPrefs.HasKey("TempDzban"));
					Assert.NotEqual(shaped, Scales());
				}
			}
		}
	}
}
