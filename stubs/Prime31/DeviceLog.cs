// Helper shared by the stand-ins for the outside device, store, analytics and ad plugins.
// Not any plugin's code: it only writes one readable line to standard output.
using System;

internal static class DeviceLog
{
	/// <summary>Writes one line; line breaks inside the text are shown as \n and \r.</summary>
	internal static void Line(string text)
	{
		System.Console.WriteLine(OneLine(text));
	}

	internal static string OneLine(string text)
	{
		if (text == null)
		{
			return string.Empty;
		}
		return text.Replace("\r", "\\r").Replace("\n", "\\n");
	}
}
