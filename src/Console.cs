/*
 * Draws an in-game debug console with Unity's immediate-mode GUI. A single button opens a panel
 * whose buttons clear or edit PlayerPrefs, set the current mail and quest numbers in SaveGame,
 * call Picker's web load with a path built from two stored strings, and switch to full screen.
 * Awake sets the static instance and reads those two strings, and the load button writes them
 * back. On quit it calls isUnlocked and reset on every entry of each Inventory.Kategorie list,
 * then resets the mailbox.
 */
using System;
using System.Text;
using UnityEngine;

public class Console : MonoBehaviour {
	
	
	public bool mActive = false;
	public bool mUnlockedQuests=false;
	String stringToEdit = @" ";
	public static Console instance;
	public Theme2 theme;
	private int highscore = 0;
	
	public bool GCAchSending = true;
	
	
	string load1="";
	string load2="";
	
	bool fillHackPoints = false;
	public string productInfo;
	
	bool visible = true;
	
	
	string MailID = string.Empty;
	string QuestID = string.Empty;
	
	float timerr=0;
		
	public TextAsset ThePot;
	public Texture2D ThePhoto;
	
	// Use this for initialization
	void Awake () 
	{  
		instance = this;
		// When nothing has been saved yet, the stored strings default to the literals shown.
		load1 = PlayerPrefs.GetString("Load1","19761");
		load2= PlayerPrefs.GetString("Load2","327380");

	}
	
	void SwitchToCollection()
	{
		GameMenu.instance.SwitchToCollection();
	}
	
	void OnGUI () 
	{
		// The 1.5 scale is set before the visibility check. Every rectangle below is therefore in
		// unscaled units and appears 1.5 times larger on screen.
		GUI.matrix = 	Matrix4x4.Scale(Vector3.one*1.5f); 
		if (visible == false)
		{
			return;
		}
		
		if (mActive == true)
		{
			GUI.Box(new Rect(0,0,5000,5000),@"-- Console --");
			  if (GUI.Button(new Rect(0,20,110,30), "Exit Console"))
			  {	
				  mActive = false;
			  }
			  if (GUI.Button(new Rect(0,60,110,30), "Delete Save"))
			  {
				  PlayerPrefs.DeleteAll();
			  }
			  if (GUI.Button(new Rect(0,100,110,30), "1000$"))
			  {
				  PlayerPrefs.SetInt("Kapucha" ,10000);
			  }
			  if (GUI.Button(new Rect(0,140,110,30), "test"))
			  {
				  
			  }
			  if (GUI.Button(new Rect(200,140,110,30), "test2"))
			  {
				  
			  }
			  
			MailID = GUI.TextField(new Rect(110,260,30,30) , MailID, 25);
			  int v;
			  // Text that isn't a number sets nothing; the field only limits length to 25 characters.
			  if (GUI.Button(new Rect(0,260,100,30), "Set Mail") && MailID.Length >0 && int.TryParse(MailID, out v))
			  {
				  // The number is clamped to the mailbox's valid indexes; for example, 99 with 10
				  // mails becomes 9. The field is then rewritten with the clamped value.
				  SaveGame.MaxMail = Mathf.Clamp(v,0,Inventory.instance.mailbox.getMailsNo()-1);
				  Inventory.instance.current_mail = Inventory.instance.mailbox.getCurrentMail();
				  MailID = SaveGame.MaxMail.ToString();
				} 
				
			  QuestID = GUI.TextField(new Rect(310,260,30,30) , QuestID, 25);
			  if (GUI.Button(new Rect(200,260,100,30), "Set Quest") && QuestID.Length >0 && int.TryParse(QuestID, out v))
			  {
				  SaveGame.QuestID = v;
			  } 
			if (GUI.Button(new Rect(300,400,200,60), "Load Do Malowania"))
			{
				// The path is the two strings joined by a slash. They are saved back only after
				// the load call returns.
				Picker.instance.WebSave = load1+"/"+load2;
				Picker.instance.LoadWebDznan(DzbanState.DoMalowania);
				PlayerPrefs.SetString("Load1",load1);
				PlayerPrefs.SetString("Load2",load2);
			}
			  if (GUI.Button(new Rect(0,220,110,30), "FullScreen"))
			  {
				  Screen.SetResolution(Screen.width,Screen.height,true);
			  }
				if ( GUI.Button(new Rect(130, 60, 150, 30), "Set All Achievements"))
			 	{
			  	}
				if ( GUI.Button(new Rect(130, 100, 150, 30), "Reset Achievements"))
			  	{
				}
						
			if (productInfo == string.Empty)
				productInfo = "Tu beda wyswietlone informacje o produkcie (jak sie kliknie w baner w sklepie).";
			
			GUI.Label(new Rect(300,0,300,300) , productInfo);

		}
		else if (GUI.Button(new Rect(0,0,100,30), "Console"))
		  {
			// Opening the console fills both text fields from the current SaveGame values.
			QuestID = SaveGame.QuestID.ToString();
			MailID	= SaveGame.MaxMail.ToString();	
			  mActive = true;
		  }

	}	
	
	 
	void OnApplicationQuit() {
		Inventory inv = (Inventory)GameObject.Find("Inventory").GetComponent(typeof(Inventory));
		if (inv)
		{
			for (int i = 0; i < inv.Kategorie.Length; i++) 
			{
				WzorekCategory wz = inv.Kategorie[i];
				for (int j = 0; j < wz.Lista.Length; j++)
				{
					wz.Lista[j].isUnlocked();
					wz.Lista[j].reset();
				}
			}
			inv.mailbox.ResetAll();
		}
	}	
	
	public void setProductInfo(string aProductInfo)
	{
		productInfo = aProductInfo;
	}
}
