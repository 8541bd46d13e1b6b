/*
 * Drives the main menu. Every sixth frame it reads the static SaveGame state to show or hide the
 * menu buttons, and it pulses the mail and collection buttons while their flags are set. onWlotEnd
 * recomputes those flags. It also advances SaveGame.MaxMail once the current mail's sent and sold
 * targets are met, refreshes Inventory's current mail, tints the create icon by how full the
 * collection is, and may open a review prompt. onWlotStart primes the frame counter so the next
 * Update refreshes at once. Start must run before either handler because it caches the two
 * FastGUITextureC components they use.
 */
using UnityEngine;

public class MainmenuPage : MonoBehaviour 
{
	public GameObject CreateButton;
	public GameObject PageButton;
	public GameObject CollectionButton;
	public GameObject NewMail;
	public GameObject ShopButton;
	public GameObject PremiumContentButton;
	public GameObject NewsButton;
	public GameObject AboutButton;
	public GameObject FullVersionButton;
	public GameObject CollectionFullAlert;
	
	public GameObject CreateFlashIcon;
	public Color CreateFlashIconColorRed;

	/// <summary>
	/// Frame counter for Update. When it reaches 6 the button refresh runs and it goes back to 0,
	/// so the polling happens on every sixth frame.
	/// </summary>
	private int nthator;
	private FastGUITextureC new_email;
	private FastGUITextureC collection_full;
	
	private bool is_new_mail;
	private bool is_new_quest;
	private bool is_collection_full;
	private bool quests_active;

	/// <summary>
	/// Static, so every instance shares it. It starts false. onWlotEnd asks for a review only while
	/// it is true and clears it before each call, so one true value yields at most one prompt.
	/// </summary>
	public static bool allowAskForReview = false;
	void Start () 
	{ 
		string deviceToken = EtceteraManager.deviceToken;
		
		new_email = (FastGUITextureC)NewMail.GetComponent(typeof(FastGUITextureC));
		collection_full = (FastGUITextureC)CollectionButton.GetComponent(typeof(FastGUITextureC));

		is_new_mail = false;		
		
		nthator = 0;
		
		// The full-version button appears only once MaxMail exceeds 4. onWlotEnd repeats this test
		// after it may have raised MaxMail.
		if(SaveGame.MaxMail > 4)
			FullVersionButton.SetActiveRecursively(true);
		else
			FullVersionButton.SetActiveRecursively(false);
			
		PageButton.SetActiveRecursively(false);
	}

	void Update () 
	{
		// quests_active masks a pending mail, but is_new_quest can still make the mail button
		// pulse.
		if(quests_active) is_new_mail = false;
		// Flash email
		if(is_new_mail||is_new_quest)
		{
			// The sine of time*6 is scaled to the range 0..1, so the brightness cycles about once
			// every 1.05 seconds (2π/6). When no flag is set, Update leaves the last value in
			// place, and onWlotEnd resets it to 1.
			new_email.UpdateColors((Mathf.Sin(Time.time*6)/2) + 0.5f);
		}

		// Unlike the mail button, the collection button is set back to full value on every frame
		// in which the collection is not full.
		if(is_collection_full) collection_full.UpdateColors((Mathf.Sin(Time.time*6)/2) + 0.5f);
		else collection_full.UpdateColors(1);
		
		nthator++;
		// The visibility tests below read SaveGame only on every sixth frame, not on every frame.
		if(nthator >= 6)
		{
			nthator = 0;
			
			// check if in save folder are dzbaneks
			if ( SaveGame.instance.getSavedDzbaneksNo() > 0 ) CollectionButton.SetActiveRecursively(true);
			else CollectionButton.SetActiveRecursively(false);
			
			// The page button needs at least three unlocked mails, as onWlotEnd shows it at three.
			if(SaveGame.MaxMail >= 3) PageButton.SetActiveRecursively(true);
			else
			{
				// Below three mails the news button is hidden together with the page button.
				switchObjectOff(NewsButton);
				PageButton.SetActiveRecursively(false);
			}
			
			if(SaveGame.FirstEmail == 0)
			    CreateButton.SetActiveRecursively(false);
			else
			    CreateButton.SetActiveRecursively(true);
			
			// Check if our collection is full.
			if(SaveGame.instance.getSavedDzbaneksNo() >= SaveGame.instance.MaxDzbaneksNo)
				is_collection_full = true;
			else is_collection_full = false;
			
			if(SaveGame.getKapucha() == 0)
				ShopButton.SetActiveRecursively(false);
			else
				ShopButton.SetActiveRecursively(true);

			// The premium button is shown only when running in the editor; in a player build it is
			// switched off on each refresh.
			bool disable_premium = false;
			
	 		if(Application.isEditor)
			  disable_premium = true;
			
			if(disable_premium)	 
				switchObjectOn(PremiumContentButton);
			else
				switchObjectOff(PremiumContentButton);
		}
	}
	
	
	/// <summary>
	/// Toggles only when the state differs, so calling it on every refresh does not repeat
	/// SetActiveRecursively on objects already in that state. A missing reference is skipped.
	/// </summary>
	private void switchObjectOn(GameObject go)
	{
		if(go && !go.active)
		{
			go.SetActiveRecursively(true);
		}
	}
	/// <summary>
	/// Mirror of switchObjectOn, for hiding.
	/// </summary>
	private void switchObjectOff(GameObject go)
	{
		if(go && go.active)
		{
			go.SetActiveRecursively(false);
		}
	}
	
	private void onWlotStart()
	{
		// Setting the counter to 5 makes the next Update reach 6 and refresh the buttons straight
		// away.
		nthator = 5;
	}
	
	private void onWlotEnd()
	{
		// Stops any leftover pulse before the flags are recomputed. MaxMail advances only when all
		// of these hold: it is still below DemoMails.Length - 1, the sent and sold counts reach
		// the current mail's thresholds, the mail was replied to or needs no reply, and MaxMail
		// equals ReadedMail. With six demo mails, MaxMail can rise to 5 at most.
		new_email.UpdateColors(1);
		// Check if the sqrls sent the goods..
		if( (SaveGame.MaxMail < (Inventory.instance.mailbox.DemoMails.Length - 1)) && (SaveGame.SentDzbaneksNo >= Inventory.instance.current_mail.WarunekWyslanychDzbankow) && (SaveGame.SoldDzbaneksNo >= Inventory.instance.current_mail.WarunekSprzedanychDzbankow))
		{
			if( (SaveGame.isMailReplied == 1) || !Inventory.instance.current_mail.isReply)	// check if we have to reply to it before going on
			{
				if(SaveGame.MaxMail == SaveGame.ReadedMail)
				{
					// The sent, sold and reply counters restart at zero for the next mail's
					// targets.
					SaveGame.SentDzbaneksNo = 0;
					SaveGame.SoldDzbaneksNo = 0;
					SaveGame.isMailReplied = 0;
					SaveGame.MaxMail++;
					
					FlurryAnalytics.logEvent("Mail odblokowany " + SaveGame.MaxMail, false);
					
					// Reaching exactly 3 shows the page button without waiting for the next
					// refresh. It also stores AskForReview in PlayerPrefs, so the later check in
					// this method and future calls still see it.
					if(SaveGame.MaxMail == 3)
					{
						PageButton.SetActiveRecursively(true);
						// show ask for review
						PlayerPrefs.SetInt("AskForReview", 1);
						if(SaveGame.instance != null && allowAskForReview)
						{
							allowAskForReview = false;
							
							EtceteraBinding.askForReview(0, 0, "Do you like this game?", "Please review this game if you do!", "YOUR_APP_STORE_ID");
						}
					}
				}
				
			} // END of check if we have to reply to mail
		}
		
		// Inventory refreshes its current mail after MaxMail may have changed and before the
		// unread tests below.
		Inventory.instance.UpdateCurrentMail();
		// The mail button pulses when MaxMail differs from ReadedMail, when FirstEmail is 0, or
		// when ReplyEmail is 1; otherwise it stays still.
		is_new_mail = false;

		// Is it unread
		if(SaveGame.MaxMail != SaveGame.ReadedMail)
		{
			is_new_mail = true;
		}
		// Is it first (magic) letter
		if(SaveGame.FirstEmail == 0 || SaveGame.ReplyEmail == 1)
		{
			is_new_mail = true;
		}
				
		if(SaveGame.MaxMail > 4)
			FullVersionButton.SetActiveRecursively(true);
		else
			FullVersionButton.SetActiveRecursively(false);
			
		// When FirstEmail is 0, neither branch changes anything and the create icon keeps its
		// color. Otherwise a full collection tints the icon red and sets the pulse flag, and a
		// collection that is not full restores its color.
		if((SaveGame.instance.getSavedDzbaneksNo() >= SaveGame.instance.MaxDzbaneksNo )|| SaveGame.FirstEmail == 0)
		{
			if(SaveGame.FirstEmail != 0)
			{
				is_collection_full = true;
				CreateFlashIcon.SendMessage("setColor", CreateFlashIconColorRed, SendMessageOptions.DontRequireReceiver );
			}
		}
		else
		{
			if(SaveGame.FirstEmail != 0)
			{
				CreateFlashIcon.SendMessage("restoreColor", SendMessageOptions.DontRequireReceiver );
				is_collection_full = false;
			}
		}
		
		if(allowAskForReview)
		{
			// Second chance for the prompt. If the block above did not already clear the flag, a
			// MaxMail of at least 3 or a stored AskForReview pref triggers the prompt, with a
			// different second argument.
			if(SaveGame.MaxMail >= 3 || PlayerPrefs.GetInt("AskForReview", 0) == 1) 
			{
				allowAskForReview = false;
				if(SaveGame.instance != null)
					EtceteraBinding.askForReview(0, 168, "Do you like this game?", "Please review this game if you do!", "YOUR_APP_STORE_ID");
			}
		}
	}
}
