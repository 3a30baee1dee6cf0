// The start program: `dotnet run --project start -- [SCENE] [--debug]`, then typed commands on
// standard input (see Host.Help). End of input quits.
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
		foreach (string arg in args)
		{
			if (arg == "--debug")
			{
				debug = true;
			}
			else
			{
				scene = arg;
			}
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
