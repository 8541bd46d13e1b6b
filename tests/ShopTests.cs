/*
 * Scripts the shop's buying rules: a Console grant of 10000 Kapucha, category and item taps and
 * Buy, then checks price deductions, the ItemKupiony flags, the per-kind counters and what can
 * still be tapped. NotOnScreen turns a tap that throws InvalidOperationException into the check
 * that an item or button is hidden. The Lite Aztec category, BuyFull and the About page links are
 * run online, where they log store and page openings, and offline, where each gives one Connection
 * Error alert.
 */
using System;
using UnityEngine;
using Xunit;

public class ShopTests
{
	// 10000 from the debug Console, then the shop.
	const string Rich = "wait 1\ngui Console\ngui 1000$\ngui Exit Console\nwait 1\ntap Shop\nwait 3";
	// The category strip is wider than the screen: a drag brings Aztec and Handles in.
	const string Aztec = "drag CategorySelector -200 0 0.5\nwait 1\ntap WzorkiAztec\nwait 1";
	/// <summary>
	/// Three page buttons: OnlineHelp and MoreGames on About, then AdresWWW.
	/// </summary>
	const string OnlinePages = "tap MainMenu\nwait 2\ntap About\nwait 2\ntap OnlineHelp\nwait 1\ntap MoreGames\nwait 1\ntap AdresWWW\nwait 1";
	// A first pot sold at auction, for less than any item costs.
	const string Sold = Game.FirstPot + "\ntap Auction\nwait 15\ntap SellDone\nwait 2";

	static void NotOnScreen(Game g, string name)
	{
		// A tap on an object that is not on screen makes Run throw.
		Assert.Throws<InvalidOperationException>(() => g.Run("tap " + name));
	}

	[Fact]
	public void ShopBuysAColourAPatternAndAHandle()
	{
		using (Game g = new Game())
		{
			g.Run(Rich + "\ntap Glinki\nwait 1");
			NotOnScreen(g, "clay_red");
			g.Run("tap Farby\nwait 1\ntap paint_blue\nwait 0.5\ntap Buy\nwait 2");
			g.Run("tap WzorkiBasic\nwait 1\ntap pattern_dots\nwait 0.5\ntap Buy\nwait 2");
			g.Run("drag CategorySelector -200 0 0.5\nwait 1\ntap Ornaments\nwait 1\ntap ornament_handle\nwait 0.5\ntap Buy\nwait 2");
			// Prices 40, 50 and 100 leave 9810, which 273 also reads from the screen.
			Assert.Equal(10000 - 40 - 50 - 100, SaveGame.getKapucha());
			foreach (int id in new[] { 21, 31, 61 }) Assert.Equal(1, PlayerPrefs.GetInt("ItemKupiony" + id));
			// Item 22 is paint_green, left unbought here.
			Assert.Equal(0, PlayerPrefs.GetInt("ItemKupiony22"));
			Assert.Equal((1, 1, 1), (SaveGame.FarbyNo, SaveGame.WzorkiNo, SaveGame.OrnamentsNo));
			Assert.Contains("Money: 9810 $", g.Show());
			NotOnScreen(g, "ornament_handle");
			NotOnScreen(g, "Buy");
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void BoughtItemStaysOwnedAfterARestartAndIsNotOfferedAgain()
	{
		using (Game g = new Game())
		{
			g.Run(Rich + "\ntap Farby\nwait 1\ntap paint_green\nwait 0.5\ntap Buy\nwait 2\nquit");
			using (Game again = g.Restart())
			{
				again.Run("wait 1\ntap Shop\nwait 3\ntap Farby\nwait 1");
				Assert.True(Inventory.instance.getInventoryItemByID(22).Kupiony);
				Assert.Equal(1, SaveGame.FarbyNo);
				// 10000 less 9940 is the 60 paint_green costs.
				Assert.Equal(9940, SaveGame.getKapucha());
				NotOnScreen(again, "paint_green");
				again.Run("tap paint_blue\nwait 0.5");
				// A different colour can still be chosen.
				Assert.Equal("paint_blue", Inventory.instance.getItemToBuy().material.name);
			}
		}
	}

	[Fact]
	public void ItemDearerThanKapuchaCannotBeChosen()
	{
		using (Game g = new Game())
		{
			g.Run(Sold + "\ntap Shop\nwait 3\ntap Farby\nwait 1\ntap paint_blue\nwait 0.5");
			// The sale earned something, yet less than the 40 paint_blue costs, so nothing can be
			// picked.
			Assert.InRange(SaveGame.getKapucha(), 1, 39);
			Assert.Null(Inventory.instance.getItemToBuy());
			NotOnScreen(g, "Buy");
		}
	}

	[Fact]
	public void LiteCategoryShowsTheBannerAndCannotBeBought()
	{
		using (Game g = new Game())
		{
			g.Run(Rich + "\n" + Aztec);
			MenuSelectorItem cat = GameObject.Find("CategorySelector Ribbon(Clone)").GetComponent<MenuSelectorItem>();
			Assert.Equal((ShopCategory.WzorkiAztec, true), (cat.Category, cat.permanent_disabled));
			Assert.Contains("Get the full version", g.Show());
			g.Run("tap pattern_sun\nwait 1");
			Assert.True(Inventory.instance.getItemToBuy().permanent_disabled);
			NotOnScreen(g, "Buy");
			// Calling BuySelectedItem directly, past the hidden button, must still change no
			// money, flag or counter.
			Inventory.instance.BuySelectedItem();
			Assert.Equal(10000, SaveGame.getKapucha());
			Assert.Equal(0, PlayerPrefs.GetInt("ItemKupiony51"));
			Assert.Equal(0, SaveGame.WzorkiNo);
		}
	}

	[Fact]
	public void BuyFullAndWebPagesOpenTheStandInsOnline()
	{
		using (Game g = new Game(online: true))
		{
			// Two more mails after the sale bring the PottryPage button.
			g.Run(Sold + "\ntap EmailBox\nwait 2\ntap MainMenu\nwait 2\ntap EmailBox\nwait 2\ntap MainMenu\nwait 2");
			string portal = g.Run("tap PottryPage\nwait 2\ntap PottryPage\nwait 1");
			Assert.Contains("[device] web page http://www.game-portal.example", portal);
			Assert.Equal(MenuState.MainMenu, GameMenu.instance.menu_state);
			// BuyFull logs neither a store call nor an open URL at once; that line is expected
			// only in the output after the wait.
			Assert.DoesNotMatch(@"\[store\]|open URL", g.Run("tap Shop\nwait 3\n" + Aztec + "\ntap BuyFull"));
			string rest = g.Run("wait 1\n" + OnlinePages);
			// iOS 6 and up: the store sheet; below: the store's address through OpenURL.
			Assert.Matches(@"\[store\] store sheet for product|\[app\] open URL http", rest);
			Assert.Contains("[device] web page http://www.studio-home.example/Pottery/onlinehelp/", rest);
			Assert.Contains("[device] web page http://www.studio-home.example/redirect/", rest);
			Assert.Contains("[device] web page http://www.studio-home.example\n", rest);
			Assert.DoesNotContain("alert", portal + rest);
			// Nothing here unlocks the full version, so IsAllItems stays 0.
			Assert.Equal(0, SaveGame.IsAllItems());
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void BuyFullAndWebPagesOfflineShowTheAlert()
	{
		using (Game g = new Game())
		{
			string output = g.Run(Rich + "\n" + Aztec + "\ntap BuyFull\nwait 1\n" + OnlinePages);
			// Four alerts: one for BuyFull and one for each of the three page buttons; Split gives
			// one more part than matches.
			Assert.Equal(4, output.Split("[device] alert \"Connection Error\": No internet connection").Length - 1);
			Assert.DoesNotContain("web page", output);
			Assert.DoesNotContain("[store]", output);
			Assert.Equal(0, SaveGame.IsAllItems());
		}
	}
}
