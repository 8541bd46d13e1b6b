/*
 * Keeps the game's persistent state in PlayerPrefs: the Kapucha counter, tutorial, quest, mail and
 * settings keys, and saved pots stored as strings under "Dzban" plus an id, each with a matching
 * PNG in the persistent data folder. Awake builds SaveIDs from the ids below the SaveID counter
 * that have both parts. SaveDzbanek appends a new id and bumps the counter, and DeleteDzbanek
 * removes the key, the file and the list entry. Loading a collection pot takes two steps:
 * SheduleLoadCollectionDzban or FillCollectionSelector picks an id, then LoadCollectionDzban hands
 * it to Picker and clears the choice. GetObject and SetObject convert objects to and from XML
 * strings under a key.
 */
using UnityEngine;
using System.IO;
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

public class SaveGame : MonoBehaviour {

    public int MaxDzbaneksNo = 2;
	public List<int> SaveIDs = new List<int>();
    public int[] DemoKategorie;
	public int[] DemoKategorieInactive;
	public int DemoIleSlotowKolekcji;
	
	/// <summary>
	/// Id that LoadCollectionDzban will load. It is set to -1 after each load.
	/// </summary>
	private int sheduled_for_load_id = 0;

    public static SaveGame instance;

    /// <summary>
    /// Inspector context-menu command. It wipes every PlayerPrefs key, including Kapucha and all
    /// counters, but leaves the PNG files on disk.
    /// </summary>
    [ContextMenu("Skasuj Save'a")]
    private void DeleteSave()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Goes through changeKapucha, so onKapuchaChanged listeners are told of the new total.
    /// </summary>
    [ContextMenu("Dodaj Kapuste")]
    private void AddKapusta()
    {
        changeKapucha(100000);
    }

    // Use this for initialization
    void Awake()
    {
        if (instance != null)
        {
            UnityEngine.Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);
        }
        instance = this;
        
        // Only ids whose pref key and PNG both exist are kept. For example, with SaveID 3 and the
        // file for Dzban1 missing, SaveIDs becomes [0, 2].
        for (int i = 0; i != SaveGame.getSaveID(); i++)
        {
            string save_id = "Dzban"+i.ToString();
            string file_name = GetMasterPath() + save_id + ".png";
            if (PlayerPrefs.HasKey(save_id) && File.Exists(file_name))
            {
                SaveIDs.Add(i);
            }
        }
		
		saved_dzbaneks_no = 0;
        
        // Writes TutorialState to PlayerPrefs on every start while the counter is above 10.
        if (getKapucha() > 10) {
            TutorialState = 3;
        }
		
    }
    
    /// <summary>
    /// Rebuilds the Picker's colour texture and pattern strips from a save. Colour i fills an
    /// 8-wide, 2-high block: columns 0 to 7 of rows 2i and 2i+1 (colour 5 fills rows 10 and 11).
    /// This needs 32 entries in save_farby and save_wzorkow and a texture of at least 8 by 64.
    /// </summary>
    public void loadHistory(DzbanekSave save) {
        
        for(int i=0;i!=32;i++)
        {
            Picker.instance.TeksturaKolorow.SetPixel(0, i * 2, save.save_farby[i]);
            Picker.instance.TeksturaKolorow.SetPixel(1, i * 2, save.save_farby[i]);
            Picker.instance.TeksturaKolorow.SetPixel(2, i * 2, save.save_farby[i]);
            Picker.instance.TeksturaKolorow.SetPixel(3, i * 2, save.save_farby[i]);
            Picker.instance.TeksturaKolorow.SetPixel(4, i * 2, save.save_farby[i]);
            Picker.instance.TeksturaKolorow.SetPixel(5, i * 2, save.save_farby[i]);
            Picker.instance.TeksturaKolorow.SetPixel(6, i * 2, save.save_farby[i]);
            Picker.instance.TeksturaKolorow.SetPixel(7, i * 2, save.save_farby[i]);

            Picker.instance.TeksturaKolorow.SetPixel(0, i * 2 + 1, save.save_farby[i]);
            Picker.instance.TeksturaKolorow.SetPixel(1, i * 2 + 1, save.save_farby[i]);
            Picker.instance.TeksturaKolorow.SetPixel(2, i * 2 + 1, save.save_farby[i]);
            Picker.instance.TeksturaKolorow.SetPixel(3, i * 2 + 1, save.save_farby[i]);
            Picker.instance.TeksturaKolorow.SetPixel(4, i * 2 + 1, save.save_farby[i]);
            Picker.instance.TeksturaKolorow.SetPixel(5, i * 2 + 1, save.save_farby[i]);
            Picker.instance.TeksturaKolorow.SetPixel(6, i * 2 + 1, save.save_farby[i]);
            Picker.instance.TeksturaKolorow.SetPixel(7, i * 2 + 1, save.save_farby[i]);

        }
        // SetPixel only changes the CPU copy. Apply uploads it, so the colours show.
        Picker.instance.TeksturaKolorow.Apply();
		
        // Slots left at -1 are empty and are not rebuilt.
        for (int i = 0; i != 32; i++) {
            if (save.save_wzorkow[i].material_id != -1) {
				Picker.instance.MakeSaveWzorek(i, save.save_wzorkow[i].material_id, save.save_wzorkow[i].pasek_y);
            }
        }
        
        Picker.instance.ClearMemory();
    }

    public static int getKapucha() {
        return PlayerPrefs.GetInt("Kapucha");
    }

    /// <summary>
    /// Adds change, then clamps the stored total at 0. For example, 30 plus -50 is stored as 0 and
    /// listeners receive 0. A missing key reads as 0.
    /// </summary>
    public static void changeKapucha(int change) {
        PlayerPrefs.SetInt("Kapucha", PlayerPrefs.GetInt("Kapucha") + change);
        if (getKapucha() < 0)
            PlayerPrefs.SetInt("Kapucha", 0);
        if (onKapuchaChanged != null)
            onKapuchaChanged(PlayerPrefs.GetInt("Kapucha", 0));
    }
    
    /// <summary>
    /// The SaveID counter is not lowered here, so a deleted id is never handed out again by
    /// SaveDzbanek.
    /// </summary>
    public void DeleteDzbanek(int saveID)
    {
        //kasujemy dzbanka
        
        PlayerPrefs.DeleteKey("Dzban"+saveID.ToString());
        PlayerPrefs.Save ();
        
        try
        {
            File.Delete (GetMasterPath() + "Dzban"+saveID.ToString ()+".png");
        }
        catch (System.Exception)
        {
            
        }
        
        // Removes only the first match. Returning at once also avoids walking a list whose indexes
        // just shifted.
        for (int i = 0; i != SaveIDs.Count; i++)
        {
            int save_id = SaveIDs[i];
            if (save_id == saveID)
            {
                SaveIDs.RemoveAt (i);
                return;
            }
        }
    }
    
    /// <summary>
    /// Order matters. The guid and id are stamped on Picker's current save before Picker.Save runs.
    /// The TempDzban string is then copied under Dzban plus the id, and the temp key is removed.
    /// </summary>
    public void SaveDzbanek()
    {      
        int saveID = getSaveID ();
		Picker.instance.getSave().guid_name = System.Guid.NewGuid().ToString();
		Picker.instance.getSave().save_id = saveID;
        Picker.instance.Save();

        //Zapisujemy cacheowana pod stringiem TempDzban, wersje wczasu ulatwiajacze podmiane
        String temp_save = PlayerPrefs.GetString("TempDzban");
        PlayerPrefs.SetString ("Dzban"+saveID.ToString(), temp_save);
        
        SaveIDs.Add(saveID);
        // The counter only grows, so the next save gets id + 1 even if earlier ids were deleted.
        setSaveID(saveID+1);
        
        PlayerPrefs.DeleteKey ("TempDzban");
        
        setCreateState (0);
        
        // Flushes all the keys written above to disk in one go.
        PlayerPrefs.Save ();
    }
    
    int saved_dzbaneks_no = 0;
    
    /// <summary>
    /// Counts the live SaveIDs list, not saved_dzbaneks_no.
    /// </summary>
    public int getSavedDzbaneksNo()
    {
        return SaveIDs.Count;
    }
    
    /// <summary>
    /// Lists each id in SaveIDs that still has a pref key. As a side effect, it leaves the last
    /// listed id scheduled for loading.
    /// </summary>
    public void FillCollectionSelector(MenuSelector selector)
    {
        selector.ClearSelector ();
        
        for (int i = 0; i != SaveIDs.Count; i++)
        {
            int save_id = SaveIDs[i];
            if (PlayerPrefs.HasKey(("Dzban" + save_id)))
            {
                selector.AddCollectionItem(save_id);
                sheduled_for_load_id = save_id;
            }
        }
    }
    
    /// <summary>
    /// Resets Picker, loads the scheduled pot into it, mirrors its string and id under the Gallery
    /// keys, and refreshes the order preview photo. The schedule then becomes -1, so a second call
    /// without rescheduling asks Picker for "Dzban-1".
    /// </summary>
    public void LoadCollectionDzban()
    {
		Picker.instance.Reset(true);
        Picker.instance.Load("Dzban" + sheduled_for_load_id.ToString());
        PlayerPrefs.SetString ("Gallery Dzban", PlayerPrefs.GetString ("Dzban"+sheduled_for_load_id.ToString()));
        PlayerPrefs.SetInt ("Gallery Dzban ID", sheduled_for_load_id);
        GameMenu.instance.OrderPrev.UpdatePhoto();
        
        sheduled_for_load_id = -1;
    }
    
    /// <summary>
    /// Throws ArgumentOutOfRangeException when SaveIDs is empty.
    /// </summary>
    public int getLastCollectionID()
    {
        return SaveIDs[SaveIDs.Count-1];
    }
    
    public void SheduleLoadCollectionDzban(int saveID)
    {
        sheduled_for_load_id = saveID;
    }

    public int getSheduledDzban()
    {
        return sheduled_for_load_id;
    }

    public static int getCreateState() {
        return PlayerPrefs.GetInt("CreateState", 0);
    }
    
    public static void setCreateState(int state)
    {
        PlayerPrefs.SetInt("CreateState", state);
    }
    
    /// <summary>
    /// The next id SaveDzbanek will use; 0 before the first save.
    /// </summary>
    public static int getSaveID()
    {
        return PlayerPrefs.GetInt("SaveID", 0);
    }
    
    public static void setSaveID(int saveid)
    {
        PlayerPrefs.SetInt ("SaveID", saveid);
    }
    
    public static int getLastEditedSaveID() 
    {
        return PlayerPrefs.GetInt("LastSaveID", 0);
    }
    
    public static void setLastEditedSaveID(int saveid)
    {
        PlayerPrefs.SetInt ("LastSaveID", saveid);
    }

    // info
    public static int SentDzbaneksNo
    {
        // Each property from here down reads and writes one PlayerPrefs key with a fallback value.
        // The setters do not call PlayerPrefs.Save, so a write reaches disk only on a later Save
        // or when Unity saves on quit.
        get
        {
            return PlayerPrefs.GetInt("sent_dzbanek_no", 0);
        }
        set
        {
            PlayerPrefs.SetInt("sent_dzbanek_no", value);
        }
    }

    public static int SoldDzbaneksNo
    {
        get
        {
            return PlayerPrefs.GetInt("sold_dzbanek_no", 0);
        }
        set
        {
            PlayerPrefs.SetInt("sold_dzbanek_no", value);
        }
    }

    public static int PublishedDzbaneksNo
    {
        get
        {
            return PlayerPrefs.GetInt("published_dzbanek_no", 0);
        }
        set
        {
            PlayerPrefs.SetInt("published_dzbanek_no", value);
        }
    }

    public static int TotalDzbaneksNo
    {
        get
        {
            return PlayerPrefs.GetInt("total_dzbanek_no", 0);
        }
        set
        {
            PlayerPrefs.SetInt("total_dzbanek_no", value);
        }
    }

    public static int PaintedDzbaneksNo
    {
        get
        {
            return PlayerPrefs.GetInt("painted_dzbanek_no", 0);
        }
        set
        {
            PlayerPrefs.SetInt("painted_dzbanek_no", value);
        }
    }

    public static int MaxMail
    {
        get { return PlayerPrefs.GetInt("max_mail", 0); }
        set { PlayerPrefs.SetInt("max_mail", value); }
    }
    
    public static int QuestID
    {
        // Unlike the other quest keys, it falls back to 1 when unset.
        get { return PlayerPrefs.GetInt("QuestID", 1); }
        set { PlayerPrefs.SetInt("QuestID", value); }
    }
    
    public static int ReadedMail
    {
        get { return PlayerPrefs.GetInt("readed_mail", 0); }
        set { PlayerPrefs.SetInt("readed_mail", value); }
    }
    
    public static int FirstEmail
    {
        get { return PlayerPrefs.GetInt("first_time_email", 0); }
        set { PlayerPrefs.SetInt("first_time_email", value); }
    }
    
    public static int ReplyEmail
    {
        get { return PlayerPrefs.GetInt("reply_email", 0); }
        set { PlayerPrefs.SetInt("reply_email", value); }
    }
    
    public static int FarbyNo
    {
        get { return PlayerPrefs.GetInt("FarbyNo", 0); }
        set { PlayerPrefs.SetInt("FarbyNo", value); }
    }

    public static int WzorkiNo
    {
        get { return PlayerPrefs.GetInt("WzorkiNo", 0); }
        set { PlayerPrefs.SetInt("WzorkiNo", value); }
    }
    
    public static int OrnamentsNo
    {
        get { return PlayerPrefs.GetInt("OrnamentsNo", 0); }
        set { PlayerPrefs.SetInt("OrnamentsNo", value); }
    }
    
    public static int isMailReplied
    {
        get { return PlayerPrefs.GetInt("is_replied", 0); }
        set { PlayerPrefs.SetInt("is_replied", value); }
    }
    
    public static int SelectedBrushCategory
    {
        get { return PlayerPrefs.GetInt("SelectedBrushCategory", 0); }
        set { PlayerPrefs.SetInt("SelectedBrushCategory", value); }
    }

    public static int TutorialState
    {
        get { return PlayerPrefs.GetInt("TutorialState", 0); }
        set { PlayerPrefs.SetInt("TutorialState", value); }
    }
    
    public static int QuestCachedID
    {
        get { return PlayerPrefs.GetInt("QuestCachedID", 0); }
        set { PlayerPrefs.SetInt("QuestCachedID", value); }
    }
    
    public static string QuestCachedMail
    {
        get { return PlayerPrefs.GetString("QuestCachedMail", String.Empty); }
        set { PlayerPrefs.SetString("QuestCachedMail", value); }
    }
    
    public static string QuestCachedPot
    {
        get { return PlayerPrefs.GetString("QuestCachedPot", String.Empty); }
        set { PlayerPrefs.SetString("QuestCachedPot", value); }
    }
    
    public static int QuestNewLoaded
    {
        get { return PlayerPrefs.GetInt("QuestNewLoaded", 0); }
        set { PlayerPrefs.SetInt("QuestNewLoaded", value); }
    }
    
    public static int QuestNewReply
    {
        get { return PlayerPrefs.GetInt("QuestNewReply", 0); }
        set { PlayerPrefs.SetInt("QuestNewReply", value); }
    }
    
    public static int QuestActiveID
    {
        get { return PlayerPrefs.GetInt("QuestActiveID", 0); }
        set { PlayerPrefs.SetInt("QuestActiveID", value); }
    }
    
    public static string QuestActiveMail
    {
        get { return PlayerPrefs.GetString("QuestActiveMail", String.Empty); }
        set { PlayerPrefs.SetString("QuestActiveMail", value); }
    }
    
    public static string QuestActivePot
    {
        get { return PlayerPrefs.GetString("QuestActivePot", String.Empty); }
        set { PlayerPrefs.SetString("QuestActivePot", value); }
    }
    
    public static int QuestActiveCompleted
    {
        get { return PlayerPrefs.GetInt("QuestActiveCompleted", 0); }
        set { PlayerPrefs.SetInt("QuestActiveCompleted", value); }
    }
    
    public static int QuestReplyLos
    {
        get { return PlayerPrefs.GetInt("QuestReplyLos", 0); }
        set { PlayerPrefs.SetInt("QuestReplyLos", value); }
    }
    
    public static int QuestReward
    {
        get { return PlayerPrefs.GetInt("QuestReward", 0); }
        set { PlayerPrefs.SetInt("QuestReward", value); }
    }
    
    public static int DeleteEnabled
    {
        get { return PlayerPrefs.GetInt("DeleteEnabled", 0); }
        set { PlayerPrefs.SetInt("DeleteEnabled", value); }
    }

    public static int SoundONOFF
    {
        get { return PlayerPrefs.GetInt("SoundONOFF", 1); }
        // Notifies onSoundONOFF after every write, even if the value did not change.
        set { PlayerPrefs.SetInt("SoundONOFF", value);
            if(onSoundONOFF!=null) 
                onSoundONOFF();
            }
    }
    
    /// <summary>
    /// Ends with a slash so file names can be appended directly.
    /// </summary>
    public static String GetMasterPath()
    {
        return Application.persistentDataPath+"/";
    }
    
    /// <summary>
    /// Always returns a new texture. If the file is missing or reading throws, the blank 256x256
    /// texture comes back. LoadImage resizes it to the PNG's own size.
    /// </summary>
    public static Texture2D GetExternalPNG(String file_name)
    {
        Texture2D return_tex = new Texture2D(256, 256, TextureFormat.ARGB32, false);
        
        string path = GetMasterPath ()+file_name+".png";
        try
        {
            if (File.Exists(path))
            {
                FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                byte[] bFile = new Byte[fs.Length];
                fs.Read(bFile, 0, (int)fs.Length);
                fs.Close();
                return_tex.LoadImage(bFile);
                bFile = null;
            }
            else 
            {
                print ("File: "+path+" not found!");
            }
        }
        catch (System.Exception)
        {
        }
        
        return return_tex;
    }
    
    /// <summary>
    /// Replaces SaveIDs with ids counting up from 1000, one for each demo mail marked as a photo,
    /// and stores that mail's pot string under Dzban plus the id. Awake only scans ids below
    /// SaveID, so these entries come back after a restart only if SaveID is above them.
    /// </summary>
    public void DebugGiveAll()
    {
        SaveIDs.Clear();
        int id_counter = 1000;
        for (int i = 0; i != Inventory.instance.mailbox.DemoMails.Length; i++)
        {
            Email email = Inventory.instance.mailbox.DemoMails[i];
            
            if (email.isPhoto)
            {
                SaveIDs.Add(id_counter);
                PlayerPrefs.SetString("Dzban"+id_counter.ToString(), email.Dzbanek);
                id_counter++;
            }
        }
    }

	/// <summary>
	/// A missing key or an empty string returns null. Any failure in deserializing deletes the key
	/// and also returns null, so the same bad entry is not read twice.
	/// </summary>
	public static object GetObject(string name, Type type) {
        string serialized = PlayerPrefs.GetString(name, String.Empty);
        if (serialized == String.Empty) return null;
        try {
            XmlSerializer serializer = new XmlSerializer(type);
            object result = null;
            using(StringReader reader = new StringReader(serialized)) {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ProhibitDtd = true;
                settings.XmlResolver = null;
                using(XmlReader xmlReader = XmlReader.Create(reader, settings)) {
                    result = serializer.Deserialize(xmlReader);
                }
            }
            return result;
        } catch {
                //corrupted data
                PlayerPrefs.DeleteKey(name);
                return null;
        }
}
        
    //Serializes an object to xml and stores it under the given key.
    public static void SetObject(string name, object value) {
        // A null value stores an empty string, which GetObject reads back as null.
        string serialized = String.Empty;
        //Null object...
        if (value != null) {
            XmlSerializer serializer = new XmlSerializer(value.GetType());

            using(MemoryStream ms = new MemoryStream()) {                        
                serializer.Serialize(ms, value);
                // The serializer writes UTF-8 with a byte order mark; everything before the first
                // '<' is cut off.
                serialized = Encoding.UTF8.GetString(ms.ToArray());

                //deal with System.Text.EncoderFallbackException: Unable to translate Unicode character \uFEFF at index 0 to specified code page.
                int firstXmlCharacter = serialized.IndexOfAny(new char[] { '<' });
                if (firstXmlCharacter > 0) serialized = serialized.Remove(0, firstXmlCharacter);
            }
        }
        PlayerPrefs.SetString(name, serialized);
    }
	
	/// <summary>
	/// Returns 0 when the key was never set.
	/// </summary>
	public static int IsAllItems() {
		return PlayerPrefs.GetInt("AllItems", 0);
	}
	
    public static Action onSoundONOFF;
    
    /// <summary>
    /// Receives the clamped total after each changeKapucha call.
    /// </summary>
    public static Action<int> onKapuchaChanged;
}
