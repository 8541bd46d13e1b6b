/*
 * Drives the game with Game scripts of tap, wait, drag, tilt, gui and type commands, then checks
 * PlayerPrefs, SaveGame counters, live components and the text from Show for the settings, news,
 * tutorial, wheel, console and banner features. Each test opens its own Game in a using block.
 * Tests that check persistence run quit before Restart and then read the saved values in the new
 * session. Restart(true) and online: true give a session where downloads and ads are expected to
 * work. Most tests end by asserting Engine.Exceptions is zero, so an exception inside game code
 * fails the test even when the state checks pass.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	// The mails read up to max_mail 3 (the page and News buttons' condition): mail 1 asks for a pot sold at auction.
	const string ToThirdMail = Game.ReadFirstMail + "\ntap EmailBox\nwait 2\ntap MainMenu\nwait 1\ntap Create\nwait 1\ntap Burn\nwait 9\n" +
		"tap TakePhoto\nwait 4\ntap Auction\nwait 20\ntap SellDone\nwait 2\ntap EmailBox\nwait 2\ntap MainMenu\nwait 1";

	/// <summary>
	/// Collects every object of type T that FindObjectsOfType returns, cast to T, so one assertion
	/// can cover every AudioMute or TextSettings. An empty result passes Assert.All but makes
	/// Single throw.
	/// </summary>
	static T[] All<T>() where T : Object { return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

	/// <summary>
	/// Signed shortest rotation between two angles in degrees, always in [-180, 180). From 350 to
	/// 10: -340 % 360 is -340, plus 540 is 200, % 360 is 200, minus 180 gives 20. From 10 to 350
	/// the same steps give -20, so a wrap through 0 still reads as a small turn and its sign gives
	/// the direction.
	/// </summary>
	static float Turn(float from, float to) { return ((to - from) % 360 + 540) % 360 - 180; }

	[Fact]
	public void MuteSoundFlipsTheSettingAndEverySourceAndTheIconFollow()
	{
		using (Game g = new Game())
		{
			g.Run("wait 1\ntap About\nwait 1\ntap MuteSound\nwait 0.1");
			// The GetInt default of 1 means a missing key would fail here, so the 0 must really
			// have been written; at 28 the default flips to 0 for the same reason.
			Assert.Equal(0, PlayerPrefs.GetInt("SoundONOFF", 1));
			Assert.All(All<AudioMute>(), m => Assert.True(m.audio.mute));
			SoundButtonIcon icon = All<SoundButtonIcon>().Single();
			// Assert.Same checks that the renderer holds the IconOFF material object itself, not
			// just an equal material.
			Assert.Same(icon.IconOFF, icon.renderer.sharedMaterial);
			g.Run("tap MuteSound\nwait 0.1");
			Assert.Equal(1, PlayerPrefs.GetInt("SoundONOFF", 0));
			Assert.All(All<AudioMute>(), m => Assert.False(m.audio.mute));
			Assert.Same(icon.IconON, icon.renderer.sharedMaterial);
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void EachLanguageButtonLoadsItsOwnFileRelabelsTheGameAndIsKeptAfterARestart()
	{
		using (Game g = new Game())
		{
			g.Run("wait 1\ntap About\nwait 1");
			// Eleven codes in button order, with DE last so the checks after the loop see German
			// as the final choice.
			string[] order = { "EN", "FR", "IT", "PL", "JP", "CN", "ES", "RU", "KR", "PT", "DE" };
			string[] shown = new string[order.Length];
			for (int i = 0; i != order.Length; i++)
			{
				g.Run("tap LanguageMenuButton\nwait 1\ntap LanguageButton" + order[i] + "\nwait 1");
				// Choosing a language returns the menu to the About page.
				Assert.Equal(MenuState.About, GameMenu.instance.menu_state);
				shown[i] = g.Show();
				// Every TextSettings whose ID resolves to a string and that has a TextMesh must
				// show that string; components lacking either are skipped by the pattern match.
				foreach (TextSettings t in All<TextSettings>())
					if (TextManager.GetStringByID(t.textID) is string text && t.GetComponent<TextMesh>() is TextMesh tm)
						Assert.Equal(text, tm.text);
			}
			// Eleven distinct screen texts means no two buttons produced the same labels.
			Assert.Equal(order.Length, shown.Distinct().Count());
			Assert.Equal("German", PlayerPrefs.GetString("SelectedLanguage"));
			Assert.Contains("Sprache", shown[order.Length - 1]);
			// The flag on the language page has tweened to the German flag.
			LanguageFlag flag = GameMenu.instance.SelectedLanguageIndicator;
			// The displayed UvStart must equal entry 4 of Flags, and a scale of exactly one shows
			// the flag's tween has ended.
			Assert.Equal(flag.Flags[4].UvStart, flag.GetComponent<FastGUITextureC>().UvStart);
			Assert.Equal(Vector3.one, flag.transform.localScale);
			g.Run("quit");
			using (Game again = g.Restart())
			{
				again.Run("wait 1");
				Assert.Contains("Info", again.Show());
				// The same index 4 as the German flag at 57, read back after the restart.
				Assert.Equal(4, TextManager.selected_language_id);
				Assert.Equal(0, Engine.Exceptions);
			}
		}
	}

	[Fact]
	public void AboutReshapesThePotAndTheMainMenuBringsTheSavedPotBack()
	{
		using (Game g = new Game())
		{
			g.Run("wait 1");
			// The localScale of each PunktyKontrolne transform is recorded as the pot's shape
			// before About changes it.
			Vector3[] before = Picker.instance.PunktyKontrolne.Select(p => p.localScale).ToArray();
			g.Run("tap About\nwait 2");
			Assert.NotEqual(before, Picker.instance.PunktyKontrolne.Select(p => p.localScale).ToArray());
			// A pause on About leaves the saved pot as it was.
			g.Run("pause\nresume\ntap MainMenu\nwait 2");
			Vector3[] after = Picker.instance.PunktyKontrolne.Select(p => p.localScale).ToArray();
			// Each point must be back within 0.01 of its scale before About, so small float drift
			// passes but a kept About shape fails.
			for (int i = 0; i != before.Length; i++) Assert.True((after[i] - before[i]).magnitude < 0.01f);
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void NewsDownloadsOnlineShowsTheBadgeForANewVersionAndOpensTheLink()
	{
		using (Game g = new Game())
		{
			g.Run(ToThirdMail);
			// The scripted run ends with MaxMail at 3.
			Assert.Equal(3, SaveGame.MaxMail);
			// The page button shown at the third mail stays.
			g.Run("wait 1");
			Assert.Contains("Pottery portal", g.Show());
			g.Run("tap EmailBox\nwait 2\ntap MainMenu\nwait 1");
			// Reading the next mail raises MaxMail to 4, still in an offline session.
			Assert.Equal(4, SaveGame.MaxMail);
			// Offline nothing is downloaded and no badge shows.
			Assert.Null(News.instance.texture);
			Assert.Null(News.instance.linkAddress);
			Assert.False(News.instance.ExclamationSign.renderer.enabled);
			Assert.Equal(0, Engine.Exceptions);
			g.Run("quit");
			// Restart(true) makes the next session online, where the news download sets version 3
			// and turns the badge on.
			using (Game online = g.Restart(true))
			{
				online.Run("wait 1");
				Assert.Equal(3, News.instance.version);
				Assert.True(News.instance.ExclamationSign.renderer.enabled);
				online.Run("tap News\nwait 1.5");
				Assert.Equal(MenuState.News, GameMenu.instance.menu_state);
				// Opening News stores the seen version, so the badge goes off here and stays off
				// after the next online restart at 119.
				Assert.Equal(3, PlayerPrefs.GetInt("NewsVersion"));
				Assert.False(News.instance.ExclamationSign.renderer.enabled);
				// Run returns the session's log, which must hold the open-URL line that the banner
				// tap produces.
				Assert.Contains("[app] open URL https://www.example.com/pottery/news", online.Run("tap NewsBanner"));
				online.Run("quit");
				using (Game seen = online.Restart(true))
				{
					seen.Run("wait 1");
					Assert.False(News.instance.ExclamationSign.renderer.enabled);
					Assert.Equal(0, Engine.Exceptions);
				}
			}
		}
	}

	[Fact]
	public void AFirstPotWalksThroughTheShapingAndTheStepTutorials()
	{
		using (Game g = new Game())
		{
			g.Run(Game.ReadFirstMail + "\ntap Create\nwait 1");
			// Creating a first pot sets SuperTutorialStep to 3 and shows the first shaping hint.
			Assert.Equal(3, PlayerPrefs.GetInt("SuperTutorialStep"));
			Assert.Contains("Tutorial1: Drag upwards", g.Show());
			// Upward strokes along the pot's axis make it taller.
			g.Run("drag 320 150 0 500 1\ndrag 320 150 0 500 1\ndrag 320 150 0 500 1\ndrag 320 150 0 500 1");
			Assert.Equal(1, SaveGame.TutorialState);
			Assert.Contains("Tutorial2:", g.Show());
			// Pushing in from the side narrows, pulling out from the axis widens.
			g.Run("drag 460 400 -140 0 1.5");
			Assert.Equal(2, SaveGame.TutorialState);
			Assert.Contains("Tutorial3:", g.Show());
			// Starts at x 320 and pulls 200 outward, the widening stroke.
			g.Run("drag 320 400 200 0 2.5");
			Assert.Equal(3, SaveGame.TutorialState);
			Assert.DoesNotContain("Tutorial", g.Show());
			Assert.Equal(4, PlayerPrefs.GetInt("SuperTutorialStep"));
			g.Run("tap Burn\nwait 9\ntap TakePhoto\nwait 4");
			// Burning and photographing moves the step to 5, and opening the collection to 6,
			// after which no SuperTutorial is left.
			Assert.Equal(5, PlayerPrefs.GetInt("SuperTutorialStep"));
			g.Run("tap MainMenu\nwait 1\ntap YourCollection\nwait 1");
			Assert.Equal(6, PlayerPrefs.GetInt("SuperTutorialStep"));
			Assert.Empty(All<SuperTutorial>());
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void BurnSkipsTheTutorialsFinishingStepWhenShapingIsLeftUndone()
	{
		using (Game g = new Game())
		{
			g.Run(Game.ReadFirstMail + "\ntap Create\nwait 1\ntap Burn\nwait 1");
			// Burning right after Create jumps SuperTutorialStep to 5 while TutorialState stays 0.
			Assert.Equal(5, PlayerPrefs.GetInt("SuperTutorialStep"));
			Assert.Equal(0, SaveGame.TutorialState);
		}
	}

	[Fact]
	public void ADragOnTheWheelSpinsItTheOtherWay()
	{
		using (Game g = new Game())
		{
			g.Run("wait 1");
			Transform top = PotterWheel.instance.ElementObracany.transform;
			float a = top.localEulerAngles.y;
			g.Run("wait 0.5");
			// Left alone for half a second, the ElementObracany yaw turns forward, a positive
			// Turn.
			Assert.True(Turn(a, top.localEulerAngles.y) > 0);
			a = top.localEulerAngles.y;
			g.Run("drag Globus 100 0 0.5");
			// A drag on Globus must turn it back by more than 20 degrees, with Mnoznik ending at
			// 1.
			Assert.True(Turn(a, top.localEulerAngles.y) < -20);
			Assert.Equal(1f, PotterWheel.instance.Mnoznik);
		}
	}

	[Fact]
	public void ConsoleButtonsDoWhatTheirCodeSays()
	{
		using (Game g = new Game())
		{
			g.Run(Game.ReadFirstMail + "\ngui Console\nwait 0.1");
			Assert.Contains("-- Console --", GUI.Drawn);
			// type writes into a console field by index before the Set buttons read it.
			g.Run("gui 1000$\ntype 0 9\ngui Set Mail\ntype 1 7\ngui Set Quest\ngui FullScreen");
			Assert.Equal(10000, SaveGame.getKapucha());
			Assert.Equal(5, SaveGame.MaxMail);
			Assert.Contains("<5>", GUI.Drawn);
			Assert.Same(Inventory.instance.mailbox.getMail(5), Inventory.instance.current_mail);
			Assert.Equal(7, SaveGame.QuestID);
			Assert.True(Screen.fullScreen);
			// Offline the download fails at once; the resource pot is loaded for painting and the scene reloads.
			Picker old = Picker.instance;
			g.Run("gui Load Do Malowania\nwait 1");
			// A new Picker instance shows the scene was reloaded.
			Assert.NotSame(old, Picker.instance);
			Assert.Equal(2, SaveGame.getCreateState());
			Assert.Contains("<height>0.65</height>", PlayerPrefs.GetString("TempDzban"));
			Assert.Equal("19761", PlayerPrefs.GetString("Load1"));
			g.Run("gui Console\ngui Delete Save");
			// Delete Save removes the Kapucha key rather than zeroing it.
			Assert.False(PlayerPrefs.HasKey("Kapucha"));
			g.Run("gui Exit Console\nwait 0.1");
			// After Exit Console only the small [Console] button is drawn.
			Assert.Contains("[Console]", GUI.Drawn);
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void BannerFollowsThePagesTiltTurnsTheCameraAndTheIPhoneStaysUpright()
	{
		// A banner gets an ad only online.
		using (Game g = new Game(online: true))
		{
			Assert.Contains("[ads] banner shown", g.Run(Game.ReadFirstMail + "\ntap Create\nwait 1"));
			// screenScale drops below 0.95 while the banner shows and returns above 0.99 once it
			// is hidden.
			Assert.True(AdsMaster.screenScale < 0.95f);
			Assert.Contains("[ads] banner hidden", g.Run("tap MainMenu\nwait 1"));
			Assert.True(AdsMaster.screenScale > 0.99f);
			Transform pivot = Object.FindObjectOfType(typeof(CameraPivotMove)) is CameraPivotMove c ? c.transform : null;
			g.Run("tilt 0.5 0 -0.5\nwait 1");
			// A tilt of 0.5, 0, -0.5 must leave the pivot within 0.2 of 353.5, 352, 0 degrees
			// after a second.
			Assert.True((pivot.eulerAngles - new Vector3(353.5f, 352f, 0)).magnitude < 0.2f);
			Assert.True(Screen.autorotateToPortrait && Screen.autorotateToPortraitUpsideDown);
			Assert.False(Screen.autorotateToLandscapeLeft || Screen.autorotateToLandscapeRight);
			g.Run("pause");
			// Pausing turns portrait autorotation off; resuming turns it back on.
			Assert.False(Screen.autorotateToPortrait);
			g.Run("resume");
			Assert.True(Screen.autorotateToPortrait);
			// The ad view takes its banner down; the next page that has one asks for it again.
			g.Run("tap Create\nwait 1");
			// destroyAdBanner is called directly, the way the ad view would remove the banner.
			AdBinding.destroyAdBanner();
			Assert.Contains("[ads] banner shown", g.Run("tap Burn\nwait 1"));
			Assert.Equal(0, Engine.Exceptions);
		}
	}
}
