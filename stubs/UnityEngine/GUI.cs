// Stand-in for the Unity engine: the immediate GUI that the debug console draws. A button is true in the
// frame that the start clicks its label. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		static string click;
		static readonly List<string> drawn = new List<string>();
		public static List<string> Drawn = new List<string>();

		internal static void Reset() { click = null; drawn.Clear(); Drawn = new List<string>(); }
		// The label clicked in the next frame.
		public static void Click(string label) { click = label; }
		internal static void BeginFrame() { drawn.Clear(); }
		internal static void EndFrame() { Drawn = new List<string>(drawn); click = null; }

		public static bool Button(Rect position, string text)
		{
			drawn.Add("[" + text + "]");
			return text == click;
		}
		public static void Label(Rect position, string text) { drawn.Add(text); }
		public static void Box(Rect position, string text) { drawn.Add(text); }
		public static string TextField(Rect position, string text, int maxLength)
		{
			drawn.Add("<" + text + ">");
			return text;
		}
	}
}
