// The start: plays the part of the engine's player. It builds the scene "Pottery", runs the frame loop at
// 1/30 s and reads typed commands (one a line) from standard input or a script file.
//   dotnet run --project host -- [--data DIR] [--online] [--language English] [--seed N] [--root DIR] [SCRIPT]
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		string data = "data", root = ".", script = null, language = "English";
		bool online = false;
		int seed = 1;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--data": data = args[++i]; break;
				case "--online": online = true; break;
				case "--offline": online = false; break;
				case "--language": language = args[++i]; break;
				case "--seed": seed = int.Parse(args[++i]); break;
				case "--root": root = args[++i]; break;
				default: script = args[i]; break;
			}
		}
		if (script != null) script = Path.GetFullPath(script);
		Player player = new Player(data, online, (SystemLanguage)Enum.Parse(typeof(SystemLanguage), language), seed, root);
		TextReader input = script != null ? new StreamReader(script) : System.Console.In;
		string line;
		while (!player.Finished && (line = input.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			System.Console.WriteLine("> " + line.Trim());
			try
			{
				if (!player.Do(line)) System.Console.WriteLine("unknown command: " + line.Trim());
			}
			catch (InvalidOperationException e)
			{
				System.Console.WriteLine(e.Message);
			}
		}
		return 0;
	}
}
