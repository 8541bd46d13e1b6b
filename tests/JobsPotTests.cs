using UnityEngine;
using Xunit;

public class PotTests
{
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
			Assert.Equal(MenuState.Collection, GameMenu.instance.menu_state);
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(g.Data, "Dzban0.png")));
			g.Run("quit");
			using (Game again = g.Restart())
			{
				again.Run("wait 1\ntap YourCollection\nwait 2");
				Assert.Equal(MenuState.Collection, GameMenu.instance.menu_state);
				Assert.Equal(1, SaveGame.instance.getSavedDzbaneksNo());
			}
		}
	}
}
