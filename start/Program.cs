// The start program: `dotnet run --project start -- [SCENE] [--debug] [--simulate LEVELS STARS
// [from-level] [chapter-animation] [create-data]]`, then typed commands on standard input (see
// Host.Help). End of input quits.
using System;
using UnityEngine;

public static class Program
{
	public static int Main (string[] args)
	{
		if (args.Length == 2 && args[0] == "--make-levels")
		{
			LevelMaker.Make(args[1]);
			return 0;
		}
		string scene = "MainMenu";
		bool debug = false;
		for (int i = 0; i < args.Length; i++)
		{
			string arg = args[i];
			if (arg == "--debug")
			{
				debug = true;
			}
			else if (arg == "--simulate")
			{
				// The pillar debug helpers' inspector values: level count and stars per level.
				MenuScene.simulatedLevels = int.Parse(args[++i]);
				MenuScene.simulatedStars = int.Parse(args[++i]);
			}
			else if (arg == "from-level")
			{
				MenuScene.simulateComingFromLevel = true;
			}
			else if (arg == "chapter-animation")
			{
				MenuScene.simulateChapterAnimation = true;
			}
			else if (arg == "create-data")
			{
				MenuScene.createPackData = true;
			}
			else
			{
				scene = arg;
			}
		}
		if (!Host.Scenes.ContainsKey(scene))
		{
			Console.WriteLine("no scene '" + scene + "'; the scenes are: " + string.Join(", ", Host.Scenes.Keys));
			return 1;
		}
		Host.Boot(scene, debug);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			try
			{
				if (!Host.Execute(line))
				{
					break;
				}
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine(e.Message);
				Console.WriteLine(Host.Help);
			}
		}
		return 0;
	}
}
