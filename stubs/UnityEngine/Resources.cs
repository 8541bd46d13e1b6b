// Stand-in for the Unity engine: Resources.Load from Assets/Resources of the working folder, TextAsset. Not Unity's code.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(byte[] data) { this.data = data; }
		public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
	}

	public class AsyncOperation : YieldInstruction { }

	public static class Resources
	{
		// The folder of the game's resources; Assets/Resources of the working folder unless the start says otherwise.
		public static string Root = Path.Combine("Assets", "Resources");
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// A .png gives a Texture2D, any other file a TextAsset, and a missing one null.
		public static Object Load(string path)
		{
			if (loaded.TryGetValue(path, out Object o) && o) return o;
			string full = Path.Combine(Root, path);
			string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
			if (file.Length == 0 || !Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir))
			{
				if (Path.GetFileNameWithoutExtension(f) != file) continue;
				byte[] bytes = File.ReadAllBytes(f);
				if (Path.GetExtension(f).ToLowerInvariant() == ".png")
				{
					Texture2D t = new Texture2D(2, 2);
					t.LoadImage(bytes);
					o = t;
				}
				else o = new TextAsset(bytes);
				o.name = file;
				loaded[path] = o;
				return o;
			}
			return null;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
