/*
 * Drives a fired pot onto the painting page through scripted shop purchases, then checks how
 * colour presses, pattern presses, ornaments, undo and saving change the pot's colour texture,
 * stripe materials and save data. Each test joins Fired with page selectors and Press taps into
 * one command script and runs it in a fresh Game. It then reads the results through
 * Picker.instance with the small helpers below.
 */
using System;
using UnityEngine;
using Xunit;

// Colour bands, pattern stripes, ornaments and undo on a fired pot, with things bought in the shop.
public class DecorTests
{
	/// <summary>
	/// Each shop script ends in a newline so that Fired can append its MainMenu taps directly:
	/// category tab, then the item, then Buy.
	/// </summary>
	const string Paint = "tap Farby\nwait 1\ntap paint_blue\nwait 0.5\ntap Buy\nwait 1\n";
	const string Pattern = "tap WzorkiBasic\nwait 1\ntap pattern_dots\nwait 0.5\ntap Buy\nwait 1\n";
	/// <summary>
	/// The Ornaments tab is tapped only after the category strip has been dragged 400 to the left.
	/// </summary>
	const string Ornament = "drag CategorySelector -400 0 0.5\nwait 1\ntap Ornaments\nwait 1\ntap ornament_handle\nwait 0.5\ntap Buy\nwait 1\n";
	// Earns money, buys in the shop, makes a pot and fires it: the painting page.
	static string Fired(string buy)
	{
		// The script ends in "wait 9" with no newline, so callers put "\n" before the page scripts
		// they append. Run splits the whole string on '\n', one command per line.
		return Game.ReadFirstMail + "\ngui Console\ngui 1000$\nwait 1\ntap Shop\nwait 2\n" + buy + "tap MainMenu\nwait 1\ntap Create\nwait 1\ntap Burn\nwait 9";
	}
	// A press on the pot at screen height Y (the pot stands from y 192 up, around x 320).
	static string Press(int y) { return "touch 340 " + y + "\nwait 0.7\nrelease\nwait 0.3\n"; }
	/// <summary>
	/// Opens the colour page and picks blue, so that a following Press paints.
	/// </summary>
	const string Colours = "tap ColorsSelector\nwait 2\ntap paint_blue\nwait 0.5\n";
	const string Patterns = "tap BrushesSelector\nwait 2\ntap WzorkiBasic\nwait 0.5\ntap pattern_dots\nwait 0.5\n";
	/// <summary>
	/// Used between selector pages to return to the painting page before another selector is
	/// tapped.
	/// </summary>
	const string Back = "tap Create\nwait 1.5\n";

	static Picker P { get { return Picker.instance; } }
	/// <summary>
	/// Only pixel column 0 is read, so each row stands for one horizontal band of the texture.
	/// </summary>
	static Color Row(int y) { return P.TeksturaKolorow.GetPixel(0, y); }
	/// <summary>
	/// For example, (0.2, 0.2, 0.9) counts as blue, while white (1, 1, 1) never does, because its
	/// blue equals its red.
	/// </summary>
	static bool Blue(Color c) { return c.b > c.r + 0.15f; }
	/// <summary>
	/// FindIndex gives -1 when no stripe slot holds the id.
	/// </summary>
	static int PatternRow(int id) { return Array.FindIndex(P.getSave().save_wzorkow, s => s.material_id == id); }
	/// <summary>
	/// Returns null when the stripe material has no main texture, which the load test expects for
	/// an unknown pattern.
	/// </summary>
	static string Stripe(int row) { Texture t = P.Stripes[row].material.GetTexture("_MainTex"); return t != null ? t.name : null; }

	[Fact]
	public void ColourPressPaintsTwoTextureRowsAsOneUndoStep()
	{
		using (Game g = new Game())
		{
			g.Run(Fired(Paint));
			Assert.Equal(1, PlayerPrefs.GetInt("ItemKupiony21"));
			// The money left after the single purchase.
			Assert.Equal(9960, SaveGame.getKapucha());
			Assert.Equal(MenuState.Painting, GameMenu.instance.menu_state);
			Assert.Equal(2, SaveGame.getCreateState());
			g.Run(Colours + Press(250));
			Assert.Contains("page: GUI-BrushSelector-iPhone", g.Show());
			int painted = 0;
			// Rows are checked in pairs (0,1), (2,3) … (62,63), and each pair must match. A press
			// therefore writes two rows at once, and one blue pair means 2 of the 64 rows are
			// painted.
			for (int y = 0; y != 64; y += 2)
			{
				Assert.Equal(Row(y), Row(y + 1));
				if (Blue(Row(y))) painted++;
				else Assert.Equal(Color.white, Row(y));
			}
			Assert.Equal(1, painted);
			// The two rows form one history entry, so a single Undo takes back the whole press.
			Assert.Single(P.getSave().historia_farby);
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void PatternReleaseFillsItsRowAndTheStripeTexture()
	{
		using (Game g = new Game())
		{
			g.Run(Fired(Pattern) + "\n" + Patterns + Press(250));
			int row = PatternRow(31);
			Assert.True(row >= 0);
			Assert.Equal(0, P.getSave().save_wzorkow[row].pasek_y);
			// Only one stripe slot holds a material; all the others keep -1.
			Assert.Single(P.getSave().save_wzorkow, s => s.material_id != -1);
			Assert.Equal("pattern_dots", Stripe(row));
			Assert.Single(P.getSave().historia_wzorkow);
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void OrnamentSwapsTheMeshAtTheWheelClipEvent()
	{
		using (Game g = new Game())
		{
			// The tap records ornament_id at once, but the mesh is still the default one, which
			// the next assertion checks before any time passes.
			g.Run(Fired(Ornament) + "\ntap OrnametSelector\nwait 2\ntap ornament_handle");
			Assert.Equal(61, P.getSave().ornament_id);
			Assert.Equal(P.MeshDefaultowy.Mesh, P.MeshFilterDzbanka.sharedMesh);
			// After one second the pot's mesh has been swapped for the handle's.
			g.Run("wait 1");
			Mesh handle = Inventory.instance.getInventoryItemByID(61).GetComponent<Materialy_Ornament>().Mesh;
			Assert.Equal(handle, P.MeshFilterDzbanka.sharedMesh);
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void UndoTakesBackOnlyTheLastStepOfTheOpenKind()
	{
		using (Game g = new Game())
		{
			// Two colour presses at heights 250 and 210 give two blue bands. They are snapshotted
			// before any pattern is laid, so the later Undo can be checked against them.
			g.Run(Fired(Paint + Pattern) + "\n" + Colours + Press(250) + Press(210));
			Color[] twoBands = P.TeksturaKolorow.GetPixels();
			g.Run(Back + Patterns + Press(250));
			int first = PatternRow(31);
			g.Run(Press(210));
			// The search runs from the other end. Different indexes show that the two presses
			// filled two separate stripe slots.
			int second = Array.FindLastIndex(P.getSave().save_wzorkow, s => s.material_id == 31);
			Assert.NotEqual(first, second);

			// Undo on the pattern page clears only the second stripe (material -1, texture
			// pattern_empty). It leaves the first stripe and the colour texture as they were.
			g.Run("tap Undo\nwait 0.3");
			Assert.Equal(-1, P.getSave().save_wzorkow[second].material_id);
			Assert.Equal("pattern_empty", Stripe(second));
			Assert.Equal(31, P.getSave().save_wzorkow[first].material_id);
			Assert.Equal("pattern_dots", Stripe(first));
			Assert.Equal(twoBands, P.TeksturaKolorow.GetPixels());

			// On the colour page the same Undo removes one band. Counting every row, 2 blue rows
			// remain, which is one pair, along with one history entry. The pattern is unaffected.
			g.Run(Back + "tap ColorsSelector\nwait 2\ntap Undo\nwait 0.3");
			int painted = 0;
			for (int y = 0; y != 64; y++) if (Blue(Row(y))) painted++;
			Assert.Equal(2, painted);
			Assert.Single(P.getSave().historia_farby);
			Assert.Equal(31, P.getSave().save_wzorkow[first].material_id);
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void SavedPotLoadsBackWithPaintPatternAndOrnament()
	{
		using (Game g = new Game())
		{
			// Buys all three items, paints at 250, lays a pattern at 210, sets the handle, then
			// leaves to the main menu so that TempDzban is saved, and quits.
			g.Run(Fired(Paint + Pattern + Ornament) + "\n" + Colours + Press(250) + Back + Patterns + Press(210) + Back
				+ "tap OrnametSelector\nwait 2\ntap ornament_handle\nwait 1\n" + Back + "tap MainMenu\nwait 1.5\nquit");
			Color[] paint = P.TeksturaKolorow.GetPixels();
			int row = PatternRow(31);
			string xml = PlayerPrefs.GetString("TempDzban");
			Assert.Contains("<ornament_id>61</ornament_id>", xml);
			Assert.Contains("<material_id>31</material_id>", xml);
			// A later stripe whose pattern the inventory doesn't hold is left empty.
			DzbanekSave pot = (DzbanekSave)SaveGame.GetObject("TempDzban", typeof(DzbanekSave));
			// The search starts at row + 1, so the edited slot lies after the real pattern row and
			// is still empty.
			int missing = Array.FindIndex(pot.save_wzorkow, row + 1, s => s.material_id == -1);
			pot.save_wzorkow[missing].material_id = 999;
			SaveGame.SetObject("TempDzban", pot);
			// Flushes the edited prefs so that the restarted Game reads them.
			PlayerPrefs.Save();
			using (Game again = g.Restart())
			{
				again.Run("wait 1");
				Assert.Equal(paint, P.TeksturaKolorow.GetPixels());
				Assert.Equal(row, PatternRow(31));
				Assert.Equal("pattern_dots", Stripe(row));
				// The unknown id leaves this stripe with no main texture at all, rather than
				// pattern_empty.
				Assert.Null(Stripe(missing));
				Assert.Equal(61, P.getSave().ornament_id);
				Assert.Equal("ornament_handle mesh", P.MeshFilterDzbanka.sharedMesh.name);
				// Create on the main menu returns a fired pot straight to painting.
				again.Run("tap Create\nwait 1.5");
				Assert.Equal(MenuState.Painting, GameMenu.instance.menu_state);
				Assert.Equal(0, Engine.Exceptions);
			}
		}
	}
}
