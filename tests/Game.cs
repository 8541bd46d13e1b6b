using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the start (Player) in a data folder of its own, runs typed commands and
// keeps what the game printed.
public sealed class Game : IDisposable
{
	public static readonly string Root = FindRoot();
	public readonly string Data;
	public Player Player { get; private set; }
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = System.Console.Out;

	public Game(string data = null, bool online = false, SystemLanguage language = SystemLanguage.English, string root = null)
	{
		Data = data ?? Path.Combine(Path.GetTempPath(), "pottery-test-" + Guid.NewGuid().ToString("N"));
		System.Console.SetOut(output);
		Player = new Player(Data, online, language, 7, root ?? Root);
	}

	static string FindRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "Assets", "Resources"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	// Runs the commands, one a line; returns what the game printed meanwhile.
	public string Run(string commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string line in commands.Split('\n'))
			Assert.True(Player.Do(line), "unknown command: " + line);
		return output.ToString().Substring(from);
	}

	// A new start with the same data folder, as after the app was closed.
	public Game Restart(bool online = false)
	{
		Dispose();
		return new Game(Data, online);
	}

	public string Output { get { return output.ToString(); } }
	public string Show() { return Player.Show(); }

	public void Dispose()
	{
		System.Console.SetOut(console);
	}

	// The first mail is read, so that Create shows on the main menu.
	public const string ReadFirstMail = "wait 1\ntap EmailBox\nwait 2\ntap MainMenu\nwait 1";
	// A new pot shaped a little, fired, saved to the collection and photographed in the gallery.
	public const string FirstPot = ReadFirstMail + "\ntap Create\nwait 1\ndrag Punkt3 150 0 1\ntap Burn\nwait 9\ntap TakePhoto\nwait 4";
}
