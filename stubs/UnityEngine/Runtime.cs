// Engine stand-in (not Unity): time, logging, input, settings storage, resources and platform
// values. Time moves by a fixed step each frame, so runs repeat.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Time, input and most platform calls record what they are given or return fixed values
	/// instead of touching a device. Each Advance moves time by exactly one sixtieth of a second,
	/// scaled by timeScale. Input keeps the previous state so that EndFrame turns the held keys and
	/// buttons into down and up edges.
	/// </summary>
	public static class Time
	{
		public const float step = 1f / 60f;
		public static float timeScale = 1f;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		/// <summary>
		/// Unlike Unity's real clock, this value follows the fixed unscaled step.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; internal set; }
		internal static float levelLoadTime;

		internal static void Advance ()
		{
			frameCount++;
			unscaledDeltaTime = step;
			unscaledTime += step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine(message); }
		public static void LogWarning (object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning (object message, Object context) { LogWarning(message); }
		public static void LogError (object message) { Console.WriteLine("Error: " + message); }
		public static void LogError (object message, Object context) { LogError(message); }
		public static void LogException (Exception e) { Console.WriteLine("Exception: " + e); }
		public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
	}

	public enum KeyCode
	{
		Tab, Return, Escape, A, D, E, J, Q, S, W, LeftShift, RightShift
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>Pointer and key state. The host sets what is held each frame; down and up follow from it.
	/// The primary button is also the one finger of a touch screen, as on the phone the game is for.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3];
		static readonly bool[] buttonsBefore = new bool[3];
		static Vector3 positionBefore;

		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get { return buttons[0] || buttonsBefore[0] ? 1 : 0; } }

		public static Touch GetTouch (int index)
		{
			if (index >= touchCount)
			{
				throw new ArgumentException("Index out of bounds.");
			}
			Vector2 delta = mousePosition - positionBefore;
			TouchPhase phase = !buttonsBefore[0] ? TouchPhase.Began : !buttons[0] ? TouchPhase.Ended : delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
			return new Touch { fingerId = 0, position = mousePosition, deltaPosition = delta, phase = phase };
		}

		public static void SetMouseButton (int button, bool down) { buttons[button] = down; }
		public static void SetKey (KeyCode key, bool down)
		{
			if (down)
			{
				held.Add(key);
			}
			else
			{
				held.Remove(key);
			}
		}

		public static bool GetMouseButtonDown (int button) { return buttons[button] && !buttonsBefore[button]; }
		public static bool GetMouseButtonUp (int button) { return !buttons[button] && buttonsBefore[button]; }
		public static bool GetKey (KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown (KeyCode key) { return held.Contains(key) && !heldBefore.Contains(key); }
		public static bool GetKeyUp (KeyCode key) { return !held.Contains(key) && heldBefore.Contains(key); }

		internal static void EndFrame ()
		{
			heldBefore.Clear();
			heldBefore.UnionWith(held);
			Array.Copy(buttons, buttonsBefore, buttons.Length);
			positionBefore = mousePosition;
		}
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
	}
	public enum DeviceOrientation { }

	public enum SystemLanguage
	{
		English
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static bool isShowingSplashScreen { get { return false; } }
		public static bool isQuitting { get; private set; }

		public static readonly List<string> openedURLs = new List<string>();

		public static void OpenURL (string url)
		{
			openedURLs.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		/// <summary>
		/// Only sets the flag. Unlike in a Unity build, the program keeps running.
		/// </summary>
		public static void Quit ()
		{
			Debug.Log("Application.Quit");
			isQuitting = true;
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel = "PC";
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public static class QualitySettings
	{
		static int level = 2;
		public static string[] names { get { return new[] { "Low", "Medium", "High" }; } }
		public static int GetQualityLevel () { return level; }
		public static void SetQualityLevel (int index) { level = index; Debug.Log("QualitySettings.SetQualityLevel: " + index); }
		public static void SetQualityLevel (int index, bool applyExpensiveChanges) { SetQualityLevel(index); }
	}

	public enum FullScreenMovieControlMode { CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { AspectFill }

	public static class Handheld
	{
		public static readonly List<string> moviesPlayed = new List<string>();

		public static bool PlayFullScreenMovie (string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			moviesPlayed.Add(path);
			Debug.Log("Handheld.PlayFullScreenMovie: " + path);
			return true;
		}
	}

	/// <summary>Settings kept in a plain file (PlayerPrefs.txt) in the working folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		public static string filePath { get { return Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(filePath))
					{
						foreach (string line in File.ReadAllLines(filePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
							{
								values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
							}
						}
					}
				}
				return values;
			}
		}

		/// <summary>Forgets what was read, so the next call reads the file again (a restart of the program).</summary>
		public static void Reload () { values = null; }

		public static int GetInt (string key, int defaultValue = 0)
		{
			string v;
			int i;
			return Values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
		}
		public static string GetString (string key, string defaultValue = "")
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}
		/// <summary>
		/// Each set writes the whole file at once, where Unity writes prefs to disk only on Save or
		/// on quit.
		/// </summary>
		public static void SetInt (string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); Save(); }
		public static void SetString (string key, string value) { Values[key] = value ?? string.Empty; Save(); }
		public static void DeleteAll () { Values.Clear(); Save(); }

		public static void Save ()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
			{
				lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(pair.Value));
			}
			File.WriteAllLines(filePath, lines);
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset (byte[] data) { this.data = data; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	/// <summary>Loads TextAssets from the data folder: a path without extension names a .txt, .csv or .bytes file.</summary>
	public static class Resources
	{
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>
		/// Only files come back, each as a TextAsset. Other asset types that Unity loads from
		/// Resources are never found here.
		/// </summary>
		public static Object Load (string path)
		{
			foreach (string ext in new[] { ".txt", ".csv", ".bytes", ".json", "" })
			{
				string file = Path.Combine(folder, path + ext);
				if (File.Exists(file))
				{
					return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				}
			}
			return null;
		}
	}
}
