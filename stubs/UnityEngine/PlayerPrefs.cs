// Stand-in for the Unity engine: PlayerPrefs, kept in a readable JSON file in the data folder. Not Unity's code.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(System.StringComparer.Ordinal);

		/// <summary>
		/// Unity keeps these values in a platform store, such as the Windows registry or a plist
		/// file, not in a JSON file.
		/// </summary>
		public static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		// Reads the file that the last Save wrote: {"ints": {...}, "strings": {...}}.
		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
			{
				foreach (JsonProperty section in doc.RootElement.EnumerateObject())
					foreach (JsonProperty p in section.Value.EnumerateObject())
					{
						if (section.Name == "ints") values[p.Name] = p.Value.GetInt32();
						else values[p.Name] = p.Value.GetString();
					}
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			var sections = new SortedDictionary<string, SortedDictionary<string, object>>
			{
				{ "ints", new SortedDictionary<string, object>(System.StringComparer.Ordinal) },
				{ "strings", new SortedDictionary<string, object>(System.StringComparer.Ordinal) },
			};
			foreach (KeyValuePair<string, object> kv in values)
				sections[kv.Value is int ? "ints" : "strings"][kv.Key] = kv.Value;
			JsonSerializerOptions o = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
			File.WriteAllText(FilePath, JsonSerializer.Serialize(sections, o));
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
	}
}
