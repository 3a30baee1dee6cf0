using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Used when running from within a level scene.
/// 
/// </summary>
public class LevelDebugManager : MonoBehaviour
{
	public Text targetFpsLabel;
	public Text qualityLabel;

	/// <summary>
	/// Filled once in Start from QualitySettings.names; currentQuality always indexes into it.
	/// </summary>
	string[] qualityNames;

	int currentQuality;
	/// <summary>
	/// Set by the quality steppers so OnDisable applies the level only when the user actually
	/// changed it.
	/// </summary>
	bool qualityChanged;

	bool targetFPSLow = true;


	#region Init

	void OnEnable()
	{
		qualityChanged = false;
	}

	/// <summary>
	/// Quality is applied here, when the menu closes, rather than on every press, so stepping
	/// through several levels triggers one switch.
	/// </summary>
	void OnDisable()
	{
		if (qualityChanged)
		{
			QualitySettings.SetQualityLevel(currentQuality, true);
			qualityChanged = false;
		}
	}


	void Start()
	{
		qualityNames = QualitySettings.names;
		currentQuality = QualitySettings.GetQualityLevel();
		qualityLabel.text = qualityNames[currentQuality];

		// Any starting rate at or below 30, including Unity's default of -1, counts as low, so the
		// first toggle goes to 60.
		targetFPSLow = Application.targetFrameRate <= 30;
		targetFpsLabel.text = Application.targetFrameRate.ToString();
	}

	#endregion


	
	#region Controls

	/// <summary>
	/// Alternates strictly between 30 and 60; other starting rates are lost after the first press.
	/// </summary>
	public void ToggleTargetFPS()
	{
		targetFPSLow = !targetFPSLow;
		Application.targetFrameRate = targetFPSLow ? 30 : 60;
		targetFpsLabel.text = Application.targetFrameRate.ToString();
	}

	public void ClearSavedData ()
	{
		Debug.Log("Debug.ClearSavedData");
		PlayerPrefsManager.instance.ClearAll();
	}


	/// <summary>
	/// Increases to the next quality setting in the list.
	/// This doesn't immediately update the quality, but instead
	/// happens when this menu is disabled.
	/// </summary>
	public void IncreaseQuality()
	{
		// Clamps at the last level instead of wrapping around.
		currentQuality++;
		if (currentQuality >= qualityNames.Length)
		{
			currentQuality = qualityNames.Length-1;
		}
		qualityChanged = true;
		qualityLabel.text = qualityNames[currentQuality];
	}

	/// <summary>
	/// Decreases to the previous quality setting in the list.
	/// This doesn't immediately update the quality, but instead
	/// happens when this menu is disabled.
	/// </summary>
	public void DecreaseQuality()
	{
		// Clamps at level 0 instead of wrapping around.
		currentQuality--;
		if (currentQuality < 0)
		{
			currentQuality = 0;
		}
		qualityChanged = true;
		qualityLabel.text = qualityNames[currentQuality];
	}

	#endregion



	/// <summary>
	/// obj is unused; the signature matches ObjectEnableListEvent so it can be wired as a row
	/// callback.
	/// </summary>
	public void DisableDebugTexts (GameObject obj, bool debugTextsEnabled)
	{
		Defines.showDebugText = debugTextsEnabled;
		SystemEvents.DebugModeChangedEvent(Defines.debugTypes.debugText, debugTextsEnabled);
	}
}
