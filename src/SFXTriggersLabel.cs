using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Logs sound effects being triggered in the level to the debug label in the inside level menu.
/// </summary>
public class SFXTriggersLabel : MonoBehaviour
{
	public static SFXTriggersLabel instance;

	private Text label;

	[HideInInspector]
	public bool showing = true;

	private GameObject _GO;
	private Coroutine resetIdentifiersRoutine;
	private List<string> identifiers = new List<string>();

	void Awake ()
	{
		// The last instance to wake becomes the target of LogSoundEffect.
		instance = this;

		if (label == null)
		{
			label = GetComponent<Text>();
		}

		// Hide the text at the start if debugText isn't enabled.
		gameObject.SetActive(Defines.showDebugText);

		SystemEvents.debugModeChangedEvent += UpdateVisibility;
	}

	#region Public methods

	/// <summary>
	/// Static entry point; ignored when debug text is off or no label exists.
	/// </summary>
	public static void LogSoundEffect (string triggerIdentifier)
	{
		if (!Defines.showDebugText || instance == null)
		{
			return;
		}

		instance.LogSFXTrigger(triggerIdentifier);
	}

	#endregion Public methods


	#region Private methods


	protected void LogSFXTrigger (string triggerIdentifier)
	{
		if (!Defines.showDebugText) 
		{
			return;
		}

		identifiers.Add(triggerIdentifier);

		UpdateLabel();

		if (resetIdentifiersRoutine != null)
		{
			StopCoroutine(resetIdentifiersRoutine);
		}

		// Restarting the timer means a steady stream of triggers keeps the list until 2 seconds of
		// silence.
		resetIdentifiersRoutine = StartCoroutine(ClearIdentifiers(2.0f));
	}

	void UpdateLabel ()
	{
		string text = string.Empty;
		int count = identifiers.Count;
		if (count > 0)
		{
			// Walks backwards so the newest trigger is on top with no trailing newline, e.g. [a,
			// b, c] gives "c\nb\na".
			for (int i=count-1; i>= 0; i--)
			{
				string identifier = identifiers[i];
				string spacer = "\n";
				if (i == 0)
				{
					spacer = string.Empty;
				}
				text += identifier + spacer;
			}
		}
		label.text = text;
	}

	IEnumerator ClearIdentifiers (float delay)
	{
		yield return new WaitForSeconds(delay);

		identifiers.Clear();
		UpdateLabel();
	}


	// Hide or show the label based on the setting for those
	void UpdateVisibility (Defines.debugTypes type, bool debugEnabled)
	{
		if (type != Defines.debugTypes.debugText)
		{
			return;
		}

		// Deactivating stops running coroutines, so the list is cleared here rather than left
		// stale.
		gameObject.SetActive(Defines.showDebugText);

		if (!Defines.showDebugText)
		{
			// In case the coroutine was still active and didn't get a chance to complete, we should reset things
			if (resetIdentifiersRoutine != null)
			{
				StopCoroutine(resetIdentifiersRoutine);

				identifiers.Clear();
				label.text = string.Empty;
			}
		}
	}


	void OnDestroy () 
	{
		SystemEvents.debugModeChangedEvent -= UpdateVisibility;
		instance = null;
	}

	#endregion
}
