// Stand-in for Prime31's Etcetera device plugin: only what the game calls. Not Prime31's code.
// Nothing is shown: each call writes one line to standard output saying what it was asked. The photo
// album is the "Album" folder of the data folder: each save adds a photo to it, as a device's album does.
using System;
using System.IO;

public static class EtceteraBinding
{
	/// <summary>Prints: [device] alert "title": message [button] [button]...</summary>
	public static void showAlertWithTitleMessageAndButtons(string title, string message, string[] buttons)
	{
		string line = "[device] alert \"" + title + "\": " + message;
		if (buttons != null)
		{
			foreach (string button in buttons)
			{
				line += " [" + button + "]";
			}
		}
		DeviceLog.Line(line);
	}

	/// <summary>Prints: [device] web page url</summary>
	public static void showWebPage(string url, bool showControls)
	{
		DeviceLog.Line("[device] web page " + url);
	}

	/// <summary>
	/// Copies the file into the "Album" folder inside Application.persistentDataPath (made if
	/// missing; where its name is taken, the copy is numbered: "name (2).png") and prints
	/// "[device] saved to photo album: path". A file that can't be copied prints
	/// "[device] could not save to photo album: path (reason)" and throws nothing, as the device
	/// would only report the failure.
	/// </summary>
	public static void saveImageToPhotoAlbum(string path)
	{
		try
		{
			string album = Path.Combine(UnityEngine.Application.persistentDataPath, "Album");
			Directory.CreateDirectory(album);
			string copy = Path.Combine(album, Path.GetFileName(path));
			for (int n = 2; File.Exists(copy); n++)
				copy = Path.Combine(album, Path.GetFileNameWithoutExtension(path) + " (" + n + ")" + Path.GetExtension(path));
			File.Copy(path, copy);
		}
		catch (Exception e) when (e is IOException || e is UnauthorizedAccessException
			|| e is ArgumentException || e is NotSupportedException)
		{
			DeviceLog.Line("[device] could not save to photo album: " + path + " (" + e.Message + ")");
			return;
		}
		DeviceLog.Line("[device] saved to photo album: " + path);
	}

	/// <summary>Prints: [device] review prompt "title": message. Every call prompts.</summary>
	public static void askForReview(int launchesUntilPrompt, float hoursUntilFirstPrompt, string title, string message, string appId)
	{
		DeviceLog.Line("[device] review prompt \"" + title + "\": " + message);
	}
}

public static class EtceteraManager
{
	/// <summary>The push token; null or empty means the device is not registered for push.</summary>
	public static string deviceToken;
}
