// The host's part that Unity plays: it registers a builder per scene name, loads the first scene,
// runs the frame loop, and turns typed commands into what a player does (taps, drags, button
// clicks, keys, typing), printing what the screen shows when asked.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
	public const string Help =
		"commands: tap X Y | tap NAME | drag X1 Y1 X2 Y2 [SECONDS] | drag NAME DX DY [SECONDS] | click NAME | " +
		"key KEY | type NAME TEXT | wait SECONDS | screen | quit";

	/// <summary>The scenes that the start builds, by name.</summary>
	public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
	{
		{ "LoadingScene", LoadingScene.Build },
		{ "Level", LevelScene.Build },
		{ "MainMenu", MenuScene.Build },
		{ "LevelPackScene", MenuScene.BuildPack },
		{ "SaveChanger", SaveChangerScene.Build },
		{ "CutscenePlayer", CutsceneScene }
	};

	public static void Boot (string scene, bool debug)
	{
		if (debug)
		{
			Defines.showDebugMenu = true;
			Defines.showDebugText = true;
			Defines.showGenericDebugObjects = true;
		}
		foreach (KeyValuePair<string, Action> pair in Scenes)
		{
			SceneManager.Register(pair.Key, pair.Value);
		}
		SceneManager.LoadNow(scene);
		EngineLoop.Step();
	}

	/// <summary>The CutscenePlayer scene: the player plays the chapter's movie, then returns to the menu.</summary>
	static void CutsceneScene ()
	{
		Kit.Begin();
		GameObject root = Kit.Root("CutscenePlayer");
		Kit.Camera("Main Camera", root.transform, true);
		root.AddComponent<CutscenePlayer>();
		Kit.Activate();
	}

	/// <summary>Runs one typed command; false when the program should end.</summary>
	public static bool Execute (string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		string rest = line.Trim().Substring(words[0].Length).Trim();
		switch (words[0])
		{
			case "tap":
				Tap(Point(words, 1, rest));
				break;
			case "drag":
				Drag(words, rest);
				break;
			case "click":
				Click(rest);
				break;
			case "key":
				Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
				break;
			case "type":
				TypeInto(words[1], rest.Substring(words[1].Length).Trim());
				break;
			case "wait":
				EngineLoop.Run(Number(words[1]));
				break;
			case "screen":
				foreach (string shown in Screen())
				{
					Console.WriteLine(shown);
				}
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine(Help);
				break;
		}
		return !Application.isQuitting;
	}

	static float Number (string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static bool IsNumber (string word)
	{
		float f;
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
	}

	/// <summary>A screen point from two numbers, or the screen point of a named world object.</summary>
	static Vector3 Point (string[] words, int index, string name)
	{
		if (words.Length > index + 1 && IsNumber(words[index]) && IsNumber(words[index + 1]))
		{
			return new Vector3(Number(words[index]), Number(words[index + 1]), 0);
		}
		GameObject target = Find(name);
		if (target == null)
		{
			throw new ArgumentException("nothing named '" + name + "' is on screen");
		}
		return UnityEngine.Camera.main.WorldToScreenPoint(target.transform.position);
	}

	static GameObject Find (string name)
	{
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			if (t.name == name)
			{
				return t.gameObject;
			}
		}
		return null;
	}

	static void Press (Vector3 at, bool down, bool overUI = false)
	{
		EventSystem.pointerOverUI = overUI;
		Input.mousePosition = at;
		Input.SetMouseButton(0, down);
		EngineLoop.Step();
	}

	public static void Tap (Vector3 at)
	{
		Press(at, true);
		Press(at, false);
	}

	static void Drag (string[] words, string rest)
	{
		Vector3 from, to;
		int next;
		EventTrigger trigger = null;
		if (IsNumber(words[1]))
		{
			from = new Vector3(Number(words[1]), Number(words[2]), 0);
			to = new Vector3(Number(words[3]), Number(words[4]), 0);
			next = 5;
		}
		else
		{
			// drag NAME DX DY [SECONDS]: the name may hold spaces, the numbers come last.
			int count = words.Length;
			bool timed = count >= 5 && IsNumber(words[count - 3]);
			next = timed ? count - 1 : count;
			int dx = timed ? count - 3 : count - 2;
			string name = string.Join(" ", words, 1, dx - 1);
			from = Point(words, words.Length, name);
			// A drag on UI that takes pointer presses, such as a position stepper, goes to it.
			trigger = Find(name).GetComponent<EventTrigger>();
			to = from + new Vector3(Number(words[dx]), Number(words[dx + 1]), 0);
		}
		float seconds = next < words.Length ? Number(words[next]) : 0.5f;
		int frames = Mathf.Max(1, Mathf.CeilToInt(seconds / Time.step));
		bool overUI = trigger != null;
		// The finger lifts as it reaches the end, still moving, as on a touch screen.
		Press(from, true, overUI);
		if (overUI)
		{
			trigger.OnPointerDown(new PointerEventData(EventSystem.current));
		}
		for (int i = 1; i < frames; i++)
		{
			Press(Vector3.Lerp(from, to, i / (float)frames), true, overUI);
		}
		Press(to, false, overUI);
		if (overUI)
		{
			trigger.OnPointerUp(new PointerEventData(EventSystem.current));
		}
	}

	static void Key (KeyCode key)
	{
		Input.SetKey(key, true);
		EngineLoop.Step();
		Input.SetKey(key, false);
		EngineLoop.Step();
	}

	/// <summary>Clicks the visible button with this object name, or with this label.</summary>
	static void Click (string name)
	{
		foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
		{
			Text label = button.GetComponentInChildren<Text>();
			bool named = button.name == name || (label != null && label.text == name);
			if (named && Clickable(button.gameObject) && button.interactable)
			{
				EventSystem.pointerOverUI = true;
				button.Press();
				EngineLoop.Step();
				return;
			}
		}
		Console.WriteLine("no button '" + name + "' can be clicked");
	}

	static void TypeInto (string name, string text)
	{
		foreach (InputField field in UnityEngine.Object.FindObjectsOfType<InputField>())
		{
			if (field.name == name)
			{
				field.text = text;
				field.onEndEdit.Invoke(text);
				EngineLoop.Step();
				return;
			}
		}
		Console.WriteLine("no field '" + name + "'");
	}

	static float Alpha (Transform t)
	{
		float alpha = 1;
		for (; t != null; t = t.parent)
		{
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			if (group != null)
			{
				alpha *= group.alpha;
			}
		}
		return alpha;
	}

	static bool Clickable (GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			if (group != null && (!group.interactable || !group.blocksRaycasts))
			{
				return false;
			}
		}
		return Alpha(go.transform) > 0.01f;
	}

	/// <summary>What the screen shows: the visible texts, and the buttons that can be clicked.</summary>
	public static List<string> Screen ()
	{
		List<string> lines = new List<string>();
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
		{
			if (!string.IsNullOrEmpty(text.text) && text.enabled && Alpha(text.transform) > 0.01f)
			{
				lines.Add("text " + text.name + ": " + text.text.Replace("\n", " / "));
			}
		}
		foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
		{
			if (Clickable(button.gameObject))
			{
				Text label = button.GetComponentInChildren<Text>();
				string shown = label != null && !string.IsNullOrEmpty(label.text) && label.text != button.name ? " \"" + label.text + "\"" : string.Empty;
				lines.Add("button " + button.name + shown + (button.interactable ? string.Empty : " (disabled)"));
			}
		}
		UnityEngine.Camera cam = UnityEngine.Camera.main;
		foreach (BoxCollider box in UnityEngine.Object.FindObjectsOfType<BoxCollider>())
		{
			if (cam != null && box.enabled)
			{
				Vector3 at = cam.WorldToScreenPoint(box.transform.position);
				lines.Add("object " + box.name + " at " + Mathf.RoundToInt(at.x) + " " + Mathf.RoundToInt(at.y));
			}
		}
		return lines;
	}
}
