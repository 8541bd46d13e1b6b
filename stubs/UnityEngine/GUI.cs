// Stand-in for the Unity engine: the immediate GUI that the debug console draws. A button is true in the
// frame that the start clicks its label. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		static string click, typed;
		static int typeField = -1, field;
		static readonly List<string> drawn = new List<string>();
		public static List<string> Drawn = new List<string>();

		internal static void Reset() { click = null; typeField = -1; drawn.Clear(); Drawn = new List<string>(); }
		// The label clicked in the next frame.
		public static void Click(string label) { click = label; }
		// The text typed into the index-th text field (in drawing order) in the next frame.
		public static void Type(int index, string text) { typeField = index; typed = text; }
		internal static void BeginFrame() { drawn.Clear(); field = 0; }
		internal static void EndFrame() { Drawn = new List<string>(drawn); click = null; typeField = -1; }

		public static bool Button(Rect position, string text)
		{
			drawn.Add("[" + text + "]");
			return text == click;
		}
		public static void Label(Rect position, string text) { drawn.Add(text); }
		public static void Box(Rect position, string text) { drawn.Add(text); }
		public static string TextField(Rect position, string text, int maxLength)
		{
			if (field++ == typeField) text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
			drawn.Add("<" + text + ">");
			return text;
		}
	}
}
