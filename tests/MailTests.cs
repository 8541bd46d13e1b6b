using UnityEngine;
using Xunit;

public class MailTests
{
	// Reads the newest mail and flies back into the main menu.
	const string Read = "\ntap EmailBox\nwait 2\ntap MainMenu\nwait 2";
	// A first pot sold at auction, then mails 2 to 4 read: the customer's order (mail 4) is current.
	const string ToTheOrder = Game.FirstPot + "\ntap Auction\nwait 20\ntap SellDone\nwait 2" + Read + Read + Read;
	// A fired pot with nothing on it, kept in the collection.
	const string PlainPot = "\ntap Create\nwait 1\ntap Burn\nwait 9\ntap TakePhoto\nwait 4";
	// The handle bought with the console's money, then a pot fired and given that handle in painting.
	const string PotWithHandle = "\ngui Console\ngui 1000$\ngui Exit Console\ntap Shop\nwait 3\ndrag CategorySelector -250 0 0.5\nwait 2" +
		"\ntap Ornaments\nwait 2\ntap ornament_handle\nwait 1\ntap Buy\nwait 1\ntap MainMenu\nwait 2\ntap Create\nwait 1\ntap Burn\nwait 9" +
		"\ntap OrnametSelector\nwait 2\ntap ornament_handle\nwait 1\ntap Create\nwait 2\ntap Ready\nwait 6\ntap TakePhoto\nwait 4";

	[Fact]
	public void MailboxShowsTheCurrentMailAndMovesThroughTheUnlockedOnes()
	{
		using (Game g = new Game())
		{
			g.Run("wait 1\ntap EmailBox\nwait 2");
			string s = g.Show();
			Assert.Contains("From: Potters' Guild", s);
			Assert.Contains("Topic: The auction house", s);
			Assert.Contains("BodyNoPicture: You are making progress!", s);
			Assert.Contains("Message 2/2", s);
			g.Run("tap PrevMail\nwait 1");
			Assert.Contains("Topic: Welcome to the guild!", g.Show());
			Assert.Contains("Message 1/2", g.Show());
			g.Run("tap NextMail\nwait 1");
			Assert.Contains("Topic: The auction house", g.Show());
			Assert.Equal(1, PlayerPrefs.GetInt("readed_mail"));
			Assert.Equal(1, PlayerPrefs.GetInt("first_time_email"));
			Assert.Equal(0, PlayerPrefs.GetInt("reply_email", -1));
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void NextMailUnlocksOnlyWhenTheCurrentOnesConditionsAreMet()
	{
		using (Game g = new Game())
		{
			// Mail 1 (read) asks for a pot sold at auction: a pot made is not enough.
			g.Run(Game.FirstPot);
			Assert.Equal(1, SaveGame.MaxMail);
			g.Run("tap Auction\nwait 20\ntap SellDone\nwait 2");
			Assert.Equal(2, SaveGame.MaxMail);
			Assert.Equal(0, SaveGame.SoldDzbaneksNo);
			// Mail 2 has no condition but is not read yet.
			g.Run("tap About\nwait 1\ntap MainMenu\nwait 2");
			Assert.Equal(2, SaveGame.MaxMail);
			g.Run(Read + Read + "\ntap EmailBox\nwait 2");
			Assert.Contains("I will pay 150 coins.", g.Show());
			// The order waits for a pot sent and replied to.
			g.Run("tap MainMenu\nwait 2");
			Assert.Equal(4, SaveGame.MaxMail);
			Assert.Equal(4, PlayerPrefs.GetInt("readed_mail"));
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void OrderedPotIsScoredAndPaidOnlyWhenItMatchesTheOrder()
	{
		using (Game g = new Game())
		{
			g.Run(ToTheOrder + PlainPot);
			Transform frame = OrderPreview.instance.PhotoFrame.transform;
			float small = frame.localScale.x;
			// Where the photo rests, a pinch acts on it alone.
			g.Run("pinch Slider 60 0.5\nwait 1");
			Assert.True(frame.localScale.x > small + 0.1f);
			Assert.Equal(MenuState.Collection, GameMenu.instance.menu_state);
			Vector3 at = frame.localPosition;
			g.Run("drag Slider 100 -150 1");
			Assert.True(frame.localPosition.x > at.x + 0.3f && frame.localPosition.y < at.y - 0.5f);
			int kasa = SaveGame.getKapucha();
			// Five paint stars, no shape star.
			Assert.Equal(5, OrderPreview.instance.getStartsNo());
			// Without the ordered handle the shape scores 0: sent, deleted, not paid.
			g.Run("tap SellOrdered\nwait 3");
			Assert.Equal(-1, SaveGame.isMailReplied);
			Assert.Equal(1, SaveGame.SentDzbaneksNo);
			Assert.Equal(kasa, SaveGame.getKapucha());
			Assert.Equal(0, SaveGame.instance.getSavedDzbaneksNo());
			g.Run("tap EmailBox\nwait 2");
			Assert.Contains("Reply: I'm sorry, but this is not what I ordered.", g.Show());
			// A plain pot with the handle matches: paid, and the next mail follows.
			g.Run("tap MainMenu\nwait 2" + PotWithHandle);
			Assert.True(OrderPreview.instance.getStartsNo() > 5);
			g.Run("tap SellOrdered\nwait 2.1");
			Assert.Equal(1, SaveGame.isMailReplied);
			Assert.Equal(10000 - 100 + 150, SaveGame.getKapucha());
			g.Run("wait 2\ntap EmailBox\nwait 2");
			Assert.Equal(5, SaveGame.MaxMail);
			Assert.Equal(0, SaveGame.SentDzbaneksNo);
			g.Run("tap PrevMail\nwait 1");
			Assert.Contains("Reply: What a beautiful vase! Here are your 150 coins.", g.Show());
			Assert.Equal(0, Engine.Exceptions);
		}
	}
}
