using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Debug label listing the active input blockers (identifier: message). Shown only while debug
/// text is enabled.
/// </summary>
public class ActiveBlockersLabel : MonoBehaviour
{
	private Text label;

	void Awake ()
	{
		if (label == null)
		{
			label = GetComponent<Text>();
		}

		// Hide the text at the start if debugText isn't enabled.
		gameObject.SetActive(Defines.showDebugText);

		SystemEvents.debugModeChangedEvent += UpdateVisibility;
	}

	/// <summary>
	/// Called on every block and unblock, so it works even while the label is hidden.
	/// </summary>
	public void UpdateLabel (Hashtable blockers)
	{
		if (label == null)
		{
			label = GetComponent<Text>();
		}

		string text = string.Empty;
		foreach (DictionaryEntry blocker in blockers)
		{
			text += blocker.Key + ": " + blocker.Value + "\n";
		}
		label.text = text.TrimEnd('\n');
	}

	// Hide or show the label based on the setting for those
	void UpdateVisibility (Defines.debugTypes type, bool debugEnabled)
	{
		if (type != Defines.debugTypes.debugText)
		{
			return;
		}

		gameObject.SetActive(Defines.showDebugText);
	}

	void OnDestroy ()
	{
		SystemEvents.debugModeChangedEvent -= UpdateVisibility;
	}
}
