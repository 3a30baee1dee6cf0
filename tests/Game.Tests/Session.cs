using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the program as the start does (its scene builders and frame loop) in a fresh working
/// folder, so saved settings begin empty; typed commands drive it as a player would.
/// </summary>
public sealed class Session : IDisposable
{
	readonly string folder = Path.Combine(Path.GetTempPath(), "session-" + Guid.NewGuid().ToString("N"));
	readonly string previous = Directory.GetCurrentDirectory();

	public Session (string scene = "Level", bool debug = false, Action before = null)
	{
		Directory.CreateDirectory(folder);
		Directory.SetCurrentDirectory(folder);
		PlayerPrefs.Reload();
		Time.timeScale = 1;
		Defines.showDebugMenu = Defines.showDebugText = Defines.showGenericDebugObjects = false;
		LoadingSceneManager.sceneToLoad = string.Empty;
		if (before != null)
		{
			before();
		}
		Host.Boot(scene, debug);
	}

	public void Do (params string[] commands)
	{
		foreach (string command in commands)
		{
			Host.Execute(command);
		}
	}

	public List<string> Screen { get { return Host.Screen(); } }

	/// <summary>Quits and starts again in the same folder, as a player restarting the program.</summary>
	public void Restart (string scene = "Level")
	{
		PlayerPrefs.Reload();
		Host.Boot(scene, false);
	}

	public void Dispose ()
	{
		Directory.SetCurrentDirectory(previous);
		PlayerPrefs.Reload();
		Directory.Delete(folder, true);
	}
}
