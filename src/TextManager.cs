/*
 * Loads localized strings from a JSON resource per language into the Hashtable l. The language
 * comes from PlayerPrefs or, by default, the system language, and any unknown language falls back
 * to English. LoadLanguage also sets selected_language_id and MaxLineLength. GetStringByID
 * initialises on first use. SelectLanguage stores the choice and refreshes the text components.
 * SaveLanguage writes l back into the matching file under Assets/Resources.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class TextManager
{
	public static void Init()
	{
		if (PlayerPrefs.HasKey("SelectedLanguage"))
		{
			TextManager.selected_language = PlayerPrefs.GetString("SelectedLanguage", string.Empty);
		}
		else
		{
			TextManager.selected_language = Application.systemLanguage.ToString();
		}
		TextManager.LoadLanguage();
		TextManager.initialized = true;
	}

	public static string getSelectedLanguage()
	{
		return TextManager.selected_language;
	}

	public static string GetStringByID(string aTextID)
	{
		if (!TextManager.initialized)
		{
			TextManager.Init();
		}
		if (TextManager.l != null && TextManager.l.ContainsKey(aTextID))
		{
			return (string)TextManager.l[aTextID];
		}
		// Returns null for an unknown id, and also when no table was decoded.
		return null;
	}

	public static bool isAsian()
	{
		// True only for the ids that LoadLanguage gives Japanese (5) and Chinese (6).
		if (TextManager.selected_language_id == 5 || TextManager.selected_language_id == 6)
		{
			return true;
		}
		return false;
	}

	public static void LoadLanguage()
	{
		TextAsset textAsset = null;
		// Every load resets the line length to 43, and the branches below override it. The field's
		// initial 44 applies only before the first load.
		TextManager.MaxLineLength = 43;
		if (TextManager.selected_language == SystemLanguage.English.ToString())
		{
			textAsset = (TextAsset)Resources.Load("_localization/loc_EN");
			TextManager.selected_language_id = 0;
		}
		if (TextManager.selected_language == SystemLanguage.French.ToString())
		{
			textAsset = (TextAsset)Resources.Load("_localization/loc_FR");
			TextManager.selected_language_id = 1;
		}
		if (TextManager.selected_language == SystemLanguage.Spanish.ToString())
		{
			textAsset = (TextAsset)Resources.Load("_localization/loc_ES");
			TextManager.selected_language_id = 7;
		}
		if (TextManager.selected_language == SystemLanguage.German.ToString())
		{
			textAsset = (TextAsset)Resources.Load("_localization/loc_DE");
			TextManager.MaxLineLength = 41;
			TextManager.selected_language_id = 4;
		}
		if (TextManager.selected_language == SystemLanguage.Italian.ToString())
		{
			textAsset = (TextAsset)Resources.Load("_localization/loc_IT");
			TextManager.selected_language_id = 2;
		}
		if (TextManager.selected_language == SystemLanguage.Japanese.ToString())
		{
			textAsset = (TextAsset)Resources.Load("_localization/loc_JP");
			TextManager.MaxLineLength = 24;
			TextManager.selected_language_id = 5;
		}
		if (TextManager.selected_language == SystemLanguage.Chinese.ToString())
		{
			textAsset = (TextAsset)Resources.Load("_localization/loc_CS");
			TextManager.MaxLineLength = 21;
			TextManager.selected_language_id = 6;
		}
		if (TextManager.selected_language == SystemLanguage.Polish.ToString())
		{
			textAsset = (TextAsset)Resources.Load("_localization/loc_PL");
			TextManager.MaxLineLength = 42;
			TextManager.selected_language_id = 3;
		}
		if (TextManager.selected_language == SystemLanguage.Russian.ToString())
		{
			textAsset = (TextAsset)Resources.Load("_localization/loc_RU");
			TextManager.MaxLineLength = 42;
			TextManager.selected_language_id = 8;
		}
		if (TextManager.selected_language == SystemLanguage.Korean.ToString())
		{
			textAsset = (TextAsset)Resources.Load("_localization/loc_KR");
			TextManager.MaxLineLength = 24;
			TextManager.selected_language_id = 9;
		}
		if (TextManager.selected_language == SystemLanguage.Portuguese.ToString())
		{
			textAsset = (TextAsset)Resources.Load("_localization/loc_PT");
			TextManager.selected_language_id = 10;
		}
		if (textAsset == null)
		{
			textAsset = (TextAsset)Resources.Load("_localization/loc_EN");
			TextManager.selected_language_id = 0;
		}
		// A decode failure is swallowed and leaves l as it was before.
		if (textAsset != null && !string.IsNullOrEmpty(textAsset.text))
		{
			try
			{
				TextManager.l = (Hashtable)MiniJSON.jsonDecode(textAsset.text);
			}
			catch (Exception)
			{
			}
		}
		// Refreshes the mail font characters for the new language.
		if (MailBox.instance)
		{
			MailBox.instance.GetAllMailsString();
		}
	}

	public static void SaveLanguage()
	{
		// Does nothing before any language has loaded. If the language fell back to English from
		// an unknown language, no branch matches and nothing is written.
		if (TextManager.selected_language_id == -1)
		{
			return;
		}
		string text = MiniJsonExtensions.toJson(TextManager.l);
		if (TextManager.selected_language == SystemLanguage.English.ToString())
		{
			File.WriteAllText("Assets/Resources/_localization/loc_EN.txt", text);
		}
		if (TextManager.selected_language == SystemLanguage.French.ToString())
		{
			File.WriteAllText("Assets/Resources/_localization/loc_FR.txt", text);
		}
		if (TextManager.selected_language == SystemLanguage.Spanish.ToString())
		{
			File.WriteAllText("Assets/Resources/_localization/loc_ES.txt", text);
		}
		if (TextManager.selected_language == SystemLanguage.German.ToString())
		{
			File.WriteAllText("Assets/Resources/_localization/loc_DE.txt", text);
		}
		if (TextManager.selected_language == SystemLanguage.Italian.ToString())
		{
			File.WriteAllText("Assets/Resources/_localization/loc_IT.txt", text);
		}
		if (TextManager.selected_language == SystemLanguage.Japanese.ToString())
		{
			File.WriteAllText("Assets/Resources/_localization/loc_JP.txt", text);
		}
		if (TextManager.selected_language == SystemLanguage.Chinese.ToString())
		{
			File.WriteAllText("Assets/Resources/_localization/loc_CS.txt", text);
		}
		if (TextManager.selected_language == SystemLanguage.Polish.ToString())
		{
			File.WriteAllText("Assets/Resources/_localization/loc_PL.txt", text);
		}
		if (TextManager.selected_language == SystemLanguage.Russian.ToString())
		{
			File.WriteAllText("Assets/Resources/_localization/loc_RU.txt", text);
		}
		if (TextManager.selected_language == SystemLanguage.Korean.ToString())
		{
			File.WriteAllText("Assets/Resources/_localization/loc_KR.txt", text);
		}
		if (TextManager.selected_language == SystemLanguage.Portuguese.ToString())
		{
			File.WriteAllText("Assets/Resources/_localization/loc_PT.txt", text);
		}
	}

	public static void SelectLanguage(SystemLanguage lang)
	{
		TextManager.selected_language = lang.ToString();
		PlayerPrefs.SetString("SelectedLanguage", TextManager.selected_language);
		TextManager.LoadLanguage();
		// FindObjectsOfType returns only active objects. Inactive ones refresh in their OnEnable.
		foreach (TextSettings textSettings in UnityEngine.Object.FindObjectsOfType(typeof(TextSettings)) as TextSettings[])
		{
			textSettings.UpdateLanguage();
		}
	}

	public static Hashtable l;

	private static bool initialized = false;

	private static string selected_language = string.Empty;

	public static int selected_language_id = -1;

	public static int MaxLineLength = 44;
}
