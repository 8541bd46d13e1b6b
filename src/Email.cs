/*
 * Supplies one mail's sender, topic, body and replies from TextManager strings keyed by TrescID,
 * putting KasaZaZamowienie into each {0} placeholder. Unlock state combines the inspector flag
 * with a PlayerPrefs entry named after the object, and reset restores the flag seen on the first
 * isUnlocked call.
 */
using UnityEngine;

public class Email : MonoBehaviour {

	public string TrescID;
	public bool Unlocked=true;
	public string PictureName;
	public bool isReply = false;
	public bool isPhoto = false;
	public int WarunekWyslanychDzbankow;
	public int WarunekSprzedanychDzbankow;
	public int KasaZaZamowienie;
	public bool UnlockQuests;

	[HideInInspector] public float MaxDlugoscNew;

	int unlockedCopy=2; // 0-locked, 1-unlocked, 2-not checked yet
	string From = string.Empty;
	string Topic = string.Empty;
	string Tresc = string.Empty;

	// Use this for initialization
	void Start () {
		MaxDlugoscNew = 0;
	}

	public void reset()
	{
		if(unlockedCopy==1)
			Unlocked=true;
		else
			Unlocked=false;
		unlockedCopy=2;
	}

	public bool isUnlocked()
	{
		// The first call records the inspector value, so reset can restore it after a PlayerPrefs
		// unlock has changed Unlocked.
		if(unlockedCopy==2)
		{
			if(Unlocked)
				unlockedCopy=1;
			else
				unlockedCopy=0;
		}
		if(!Unlocked)
		{
			// A stored 1 under the object's name unlocks it; once Unlocked is true, later calls
			// skip this lookup.
			if(PlayerPrefs.GetInt(transform.name,0)==1)
				Unlocked=true;
			else
				Unlocked=false;
		}
		return Unlocked;
	}

	public void SaveIt()
	{
		PlayerPrefs.SetString("mail_save",Dzbanek);
	}

    public string getTresc()
    {
        MailParser();
		Tresc=string.Format(Tresc,KasaZaZamowienie);
        return Tresc;
    }

	public string getFrom()
	{
		MailParser();
		return From;
	}
	
	public string getTopic()
	{
		MailParser();
		return Topic;
	}
	
	public string Dzbanek
    {
        get {
            return GetText("dzbanek");
        }
    }

    public string GetText(string file_name)
    {
        string current_object = gameObject.name;
        // Reads a TextAsset from Resources, e.g. file "dzbanek" on an object named M1 loads
        // "_emails/English/M1/dzbanek".
        string path = "_emails/English/" + current_object + "/" + file_name;
        return ((TextAsset)Resources.Load(path)).text;
    }

	public void MailParser()
    {
		string data=TextManager.GetStringByID(TrescID);

        // Needs at least two lines: "A\nB\nC\nD" gives From "A", Topic "B" and body "\nC\n   D\n",
        // with body lines after the first indented by three spaces.
        string[] lines = data.Split('\n');

        From = lines[0];
        Topic = lines[1];
        Tresc = "\n";
        for (int i = 2; i < lines.Length; i++)
        {
            if(i > 2)
                Tresc += "   ";
            Tresc += lines[i] + '\n';
        }
    }

    public string getOdpowiedz()
    {
		string data=TextManager.GetStringByID(TrescID+"_POS");
		if(!string.IsNullOrEmpty(data))
			data=string.Format(data,KasaZaZamowienie);
		return data;
    }

	public string getOdpowiedzNegatywna()
    {
		string data=TextManager.GetStringByID(TrescID+"_NEG");
		if(!string.IsNullOrEmpty(data))
			data=string.Format(data,KasaZaZamowienie);
		return data;
		
    }
}
