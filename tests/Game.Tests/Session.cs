using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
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
		Defines.showDebugMenu = Defines.showDebugText = Defines.showGenericDebugObjects = Defines.editMode = false;
		LoadingSceneManager.sceneToLoad = string.Empty;
		ChapterManager.instance.overridenChapter = ChapterManager.instance.overridenLevel = -1;
		TrackingManager.tracker.fromGame = TrackingManager.tracker.runChapterAnimation = false;
		TrackingManager.tracker.lastCompletedChapter = TrackingManager.tracker.lastUnlockedChapter = 0;
		GameServicesManager.isConnected = false;
		// Config.cfg is read again from the new working folder, as at a program start.
		typeof(ConfigurationManager).GetField("fileExists", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
		typeof(ConfigurationManager).GetField("fileLoaded", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		foreach (string key in new List<string>(ConfigurationManager.properties.Keys))
		{
			ConfigurationManager.ConfigurationValue value = ConfigurationManager.properties[key];
			value.value = value.defaultValue;
			ConfigurationManager.properties[key] = value;
		}
		// A first lookup loads the localization data that the language setter needs.
		Localization.GetLocalizedString("ID_TOUCH_TO_START");
		Localization.Language = "English";
		PlayerPrefs.DeleteAll();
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

	/// <summary>The editor's gates: Config.cfg with editorEnabled, read at the start.</summary>
	public static Action EditorConfig (Action then = null)
	{
		return () =>
		{
			File.WriteAllText("Config.cfg", "editorEnabled = true\n");
			if (then != null)
			{
				then();
			}
		};
	}

	/// <summary>Saved progress as the game keeps it: the first levels of the campaign with these stars.</summary>
	public static Action Progress (params int[] stars)
	{
		return () =>
		{
			List<string> levels = new List<string>();
			for (int i = 0; i < stars.Length; i++)
			{
				levels.Add(ChapterManager.instance.GetChapter(i / 15).levels[i % 15].path);
			}
			PlayerPrefs.SetString("completedLevels", string.Join(",", levels));
			PlayerPrefs.SetString("starList", string.Join(",", stars));
			PlayerPrefs.SetInt("VideoShown", 1);
		};
	}

	public static int[] Stars (int count, int each)
	{
		int[] stars = new int[count];
		for (int i = 0; i < count; i++)
		{
			stars[i] = each;
		}
		return stars;
	}

	/// <summary>Opens the Level scene on this level (chapter and level from 0), as the menu does.</summary>
	public static Action Level (int chapter, int level)
	{
		return () =>
		{
			ChapterManager.instance.overridenChapter = chapter;
			ChapterManager.instance.overridenLevel = level;
		};
	}

	public static RoomManager Rooms { get { return UnityEngine.Object.FindObjectOfType<RoomManager>(); } }

	/// <summary>Where the room now at this cell shows on screen.</summary>
	public static Vector3 At (int col, int row)
	{
		return Camera.main.WorldToScreenPoint(Rooms.GetRoom(col, row).transform.position);
	}

	static string Text (float f) { return f.ToString(CultureInfo.InvariantCulture); }

	public void TapRoom (int col, int row)
	{
		Vector3 p = At(col, row);
		Do("tap " + Text(p.x) + " " + Text(p.y));
	}

	/// <summary>Drags the room at this cell by a number of cells across and up.</summary>
	public void Slide (int col, int row, float cellsX, float cellsY, float seconds = 0.5f)
	{
		Vector3 p = At(col, row);
		float cell = At(1, 0).x - At(0, 0).x;
		Do("drag " + Text(p.x) + " " + Text(p.y) + " " + Text(p.x + cellsX * cell) + " " + Text(p.y + cellsY * cell) + " " + Text(seconds));
	}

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
