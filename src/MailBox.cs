/*
 * Holds the list of Email objects and the order in which they were unlocked. That order is kept in
 * PlayerPrefs as "UnlockedEmails", a string of indices each followed by a comma, with the count in
 * MailsNo. getMail turns a position in that order into an index into mail_box. Start publishes the
 * static instance and then asks EmailFont to add every character of the mail texts to its texture.
 */
using UnityEngine;

public class MailBox : MonoBehaviour
{
	public static int MailsNo
	{
		get
		{
			return PlayerPrefs.GetInt("MailBox_MailsNo", 0);
		}
		set
		{
			PlayerPrefs.SetInt("MailBox_MailsNo", value);
		}
	}

	private void Start()
	{
		MailBox.instance = this;
		// mail_box stays null without a SaveGame instance, so GetAllMailsString then returns
		// early.
		if (SaveGame.instance != null)
		{
			this.mail_box = this.DemoMails;
		}
		if (SaveGame.instance != null)
		{
			this.createMailList();
		}
		this.GetAllMailsString();
	}

	private void createMailList()
	{
		// The list is seeded only while no mail is recorded. It adds every mail already unlocked,
		// in array order.
		if (MailBox.MailsNo == 0)
		{
			for (int i = 0; i < this.mail_box.Length; i++)
			{
				if (this.mail_box[i].isUnlocked())
				{
					this.AddMail(this.mail_box[i].transform.name);
				}
			}
		}
	}

	public int FindMailIndexByName(string aMailName)
	{
		for (int i = 0; i < this.mail_box.Length; i++)
		{
			if (this.mail_box[i].transform.name == aMailName)
			{
				return i;
			}
		}
		return -1;
	}

	public void AddMail(string aMailName)
	{
		int index = this.FindMailIndexByName(aMailName);
		if (index != -1)
		{
			// Appends the index, bumps the count and sets a PlayerPrefs flag named after the mail.
			string unlocked = PlayerPrefs.GetString("UnlockedEmails");
			unlocked = unlocked + index.ToString() + ",";
			PlayerPrefs.SetString("UnlockedEmails", unlocked);
			MailBox.MailsNo++;
			PlayerPrefs.SetInt(aMailName, 1);
			this.mail_box[index].Unlocked = true;
		}
	}

	public void InsertAfterCurrentMail(string aMailName)
	{
		int index = this.FindMailIndexByName(aMailName);
		if (index != -1)
		{
			this.mail_box[index].Unlocked = true;
			string unlocked = PlayerPrefs.GetString("UnlockedEmails");
			// This only appends when some mail is already recorded, and it sets no flag named
			// after the mail.
			if (unlocked != string.Empty)
			{
				unlocked = unlocked + index.ToString() + ",";
				PlayerPrefs.SetString("UnlockedEmails", unlocked);
				MailBox.MailsNo++;
			}
		}
	}

	public int getMailsNo()
	{
		this.createMailList();
		return MailBox.MailsNo;
	}

	/// <summary>
	/// Walks the comma-terminated list to the entry at position aIndex. For "0,3,5," position 1
	/// gives mail 3. If the position is past the end, the position itself is used as the index.
	/// Either way the result is clamped into the array.
	/// </summary>
	public Email getMail(int aIndex)
	{
		string unlocked = PlayerPrefs.GetString("UnlockedEmails");
		if (unlocked != string.Empty)
		{
			string entry = string.Empty;
			int position = 0;
			for (int i = 0; i < unlocked.Length; i++)
			{
				if (unlocked[i] == ',')
				{
					if (position == aIndex)
					{
						aIndex = int.Parse(entry);
						break;
					}
					entry = string.Empty;
					position++;
				}
				else
				{
					entry += unlocked[i];
				}
			}
		}
		else
		{
			aIndex = 0;
		}
		return this.mail_box[Mathf.Clamp(aIndex, 0, this.mail_box.Length - 1)];
	}

	public void GetAllMailsString()
	{
		if (this.mail_box == null)
		{
			return;
		}
		string characters = "0123456789";
		for (int i = 0; i != this.mail_box.Length; i++)
		{
			characters += TextManager.GetStringByID(this.mail_box[i].TrescID);
			characters += this.mail_box[i].getOdpowiedz();
			characters += this.mail_box[i].getOdpowiedzNegatywna();
		}
		this.EmailFont.RequestCharactersInTexture(characters);
	}

	public Email getCurrentMail()
	{
		// SaveGame.MaxMail is treated as a position in the unlock order.
		return this.getMail(SaveGame.MaxMail);
	}

	public void UnlockMail(int aIndex)
	{
		this.mail_box[aIndex].Unlocked = true;
	}

	public void ResetAll()
	{
		for (int i = 0; i < this.mail_box.Length; i++)
		{
			this.mail_box[i].isUnlocked();
			this.mail_box[i].reset();
		}
	}

	public Email[] DemoMails;

	private Email[] mail_box;

	public static MailBox instance;

	public Font EmailFont;
}
