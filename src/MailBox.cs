using UnityEngine;

public class MailBox : MonoBehaviour
{
	/// <summary>
	/// Unlocked mail count, persisted in PlayerPrefs.
	/// </summary>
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

	/// <summary>
	/// mail_box is set only when SaveGame.instance exists. Otherwise it stays null, and later calls
	/// that index it will throw.
	/// </summary>
	private void Start()
	{
		MailBox.instance = this;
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

	/// <summary>
	/// Seeds the list from already unlocked mails only while the stored count is 0.
	/// </summary>
	private void createMailList()
	{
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

	/// <summary>
	/// Appends "index," to UnlockedEmails and does not check for duplicates.
	/// </summary>
	public void AddMail(string aMailName)
	{
		int num = this.FindMailIndexByName(aMailName);
		if (num != -1)
		{
			string text = PlayerPrefs.GetString("UnlockedEmails");
			text = text + num.ToString() + ",";
			PlayerPrefs.SetString("UnlockedEmails", text);
			MailBox.MailsNo++;
			PlayerPrefs.SetInt(aMailName, 1);
			this.mail_box[num].Unlocked = true;
		}
	}

	/// <summary>
	/// Appends only to a non-empty list and does not set the per-name flag.
	/// </summary>
	public void InsertAfterCurrentMail(string aMailName)
	{
		int num = this.FindMailIndexByName(aMailName);
		if (num != -1)
		{
			this.mail_box[num].Unlocked = true;
			string @string = PlayerPrefs.GetString("UnlockedEmails");
			if (@string != string.Empty)
			{
				@string = @string + num.ToString() + ",";
				PlayerPrefs.SetString("UnlockedEmails", @string);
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
	/// aIndex selects a position in UnlockedEmails: for "3,0,5,", position 1 gives mail 0. A
	/// position past the list end is clamped as a raw index instead.
	/// </summary>
	public Email getMail(int aIndex)
	{
		string text = PlayerPrefs.GetString("UnlockedEmails");
		if (text != string.Empty)
		{
			string text2 = string.Empty;
			int num = 0;
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == ',')
				{
					if (num == aIndex)
					{
						aIndex = int.Parse(text2);
						break;
					}
					text2 = string.Empty;
					num++;
				}
				else
				{
					text2 += text[i];
				}
			}
		}
		else
		{
			aIndex = 0;
		}
		return this.mail_box[Mathf.Clamp(aIndex, 0, this.mail_box.Length - 1)];
	}

	/// <summary>
	/// Digits are included so number glyphs are always in the font texture.
	/// </summary>
	public void GetAllMailsString()
	{
		if (this.mail_box == null)
		{
			return;
		}
		string text = "0123456789";
		for (int i = 0; i != this.mail_box.Length; i++)
		{
			text += TextManager.GetStringByID(this.mail_box[i].TrescID);
			text += this.mail_box[i].getOdpowiedz();
			text += this.mail_box[i].getOdpowiedzNegatywna();
		}
		this.EmailFont.RequestCharactersInTexture(text);
	}

	public Email getCurrentMail()
	{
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
