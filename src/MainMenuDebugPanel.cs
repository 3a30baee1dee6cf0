/*
 * Debug panel that edits the pillar managers' offset and release speed tuning while the menu runs,
 * and offers test tools: a frame rate toggle, a save editing scene, a popup tester and a language
 * readout. It follows the main menu state through MainMenuEvents. On chapter or level select it
 * loads the four current values into the steppers, and it routes stepper changes back to the
 * matching fields. Every read and write uses pillarManager and falls back to
 * levelPackPillarManager when that is null. Init and WillBeDestroyed must be paired, because they
 * add and remove the state handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System.Collections;

public class MainMenuDebugPanel : MonoBehaviour
{
	public PillarManager pillarManager;
	public LevelPackPillarManager levelPackPillarManager;
	public Stepper OffsetStepperX;
	public Stepper OffsetStepperY;

	public Stepper releaseSpeedStepperX;
	public Stepper releaseSpeedStepperY;

	public Text targetFpsLabel;

	public MainMenuPopupTester popupTester;

	public Text languageLabel;

	public ObjectEnableList obejctEnableList;

	/// <summary>
	/// The last state received; the Set methods use it to choose between the chapter and level
	/// fields.
	/// </summary>
	private MainMenuEvents.MainMenuState menuState;
	private float currXOffset;
	private float currXReleaseSpeed;
	private float currYOffset;
	private float currYReleaseSpeed;

	/// <summary>
	/// Set again from the real frame rate each time the panel is shown.
	/// </summary>
	private bool targetFPSLow = true;

	void Awake()
	{
	}

	public void Init()
	{
		MainMenuEvents.mainMenuStateEvent += HandleMainMenuState;

		if(obejctEnableList) {
			obejctEnableList.Init();
		}

		popupTester.Hide();
	}

	void Start()
	{
	}

	public void Show()
	{
		gameObject.SetActive(true);

		targetFPSLow = Application.targetFrameRate <= 30;
		targetFpsLabel.text = Application.targetFrameRate.ToString();

		UpdateLocaleDebugLabel();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void WillBeDestroyed()
	{
		MainMenuEvents.mainMenuStateEvent -= HandleMainMenuState;
		if(obejctEnableList) {
			obejctEnableList.WillBeDestroyed();
		}
	}

	void HandleMainMenuState(MainMenuEvents.MainMenuState state, float time, Hashtable data)
	{
		menuState = state;

		bool enable = false;
		// PressStart disables all four steppers and returns; any state other than the three
		// checked leaves the steppers and their values as they were.
		if(menuState == MainMenuEvents.MainMenuState.PressStart) {
			OffsetStepperX.SetEnabled(false);
			releaseSpeedStepperX.SetEnabled(false);

			OffsetStepperY.SetEnabled(false);
			releaseSpeedStepperY.SetEnabled(false);
			return;
		}
		else if(menuState == MainMenuEvents.MainMenuState.ChapterSelect) {
			enable = true;

			// Values are read only when a state arrives, so changes made elsewhere later appear
			// only after the next state change.
			currXOffset = pillarManager != null ? pillarManager.chapterOffsetX : levelPackPillarManager.chapterOffsetX;
			currXReleaseSpeed = pillarManager != null ? pillarManager.releaseSpeedChapterX : levelPackPillarManager.releaseSpeedChapterX;

			currYOffset = pillarManager != null ? pillarManager.chapterOffsetY : levelPackPillarManager.chapterOffsetY;
			currYReleaseSpeed = pillarManager != null ? pillarManager.releaseSpeedChapterY : levelPackPillarManager.releaseSpeedChapterY;

			OffsetStepperX.SetEnabled(true);
			releaseSpeedStepperX.SetEnabled(true);

			OffsetStepperY.SetEnabled(true);
			releaseSpeedStepperY.SetEnabled(true);
		}
		else if(menuState == MainMenuEvents.MainMenuState.LevelSelect) {
			enable = true;

			currXOffset = pillarManager != null ? pillarManager.levelOffsetX : levelPackPillarManager.levelOffsetX;
			currXReleaseSpeed = pillarManager != null ? pillarManager.releaseSpeedLevelX : levelPackPillarManager.releaseSpeedLevelX;

			currYOffset = pillarManager != null ? pillarManager.levelOffsetY : levelPackPillarManager.levelOffsetY;
			currYReleaseSpeed = pillarManager != null ? pillarManager.releaseSpeedLevelY : levelPackPillarManager.releaseSpeedLevelY;

			OffsetStepperX.SetEnabled(true);
			releaseSpeedStepperX.SetEnabled(true);

			OffsetStepperY.SetEnabled(true);
			releaseSpeedStepperY.SetEnabled(true);
		}

		if(enable) {
			OffsetStepperX.SetValue(currXOffset);
			releaseSpeedStepperX.SetValue(currXReleaseSpeed);

			OffsetStepperY.SetValue(currYOffset);
			releaseSpeedStepperY.SetValue(currYReleaseSpeed);
		}
	}

	void UpdateLocaleDebugLabel()
	{
		string gameCenterString = string.Empty;

		string savedLanguageString = string.Empty;
		// The saved-language line is added only when a non-empty language is stored.
		if(PlayerPrefsManager.instance.GetLanguage() != string.Empty) {
			savedLanguageString = "\nSaved Language : " + PlayerPrefsManager.instance.GetLanguage();
		}

		languageLabel.text =
			"Current language : " + Localization.Language +
			"\nSystem Language (from Unity) : " + Application.systemLanguage.ToString() +
			gameCenterString + savedLanguageString;
	}

	/// <summary>
	/// Writes to the chapter or level field that matches the current state, and drops the value in
	/// PressStart or any other state; the other three setters follow the same pattern.
	/// </summary>
	public void SetOffsetValueX(float value)
	{
		if(menuState == MainMenuEvents.MainMenuState.PressStart) {
			return;
		}

		if(menuState == MainMenuEvents.MainMenuState.ChapterSelect) {
			if(pillarManager != null) {
				pillarManager.chapterOffsetX = value;
			}
			else {
				levelPackPillarManager.chapterOffsetX = value;
			}
		}
		else if(menuState == MainMenuEvents.MainMenuState.LevelSelect) {
			if(pillarManager != null) {
				pillarManager.levelOffsetX = value;
			}
			else {
				levelPackPillarManager.levelOffsetX = value;
			}
		}
	}

	public void SetReleaseSpeedValueX(float Value)
	{
		if(menuState == MainMenuEvents.MainMenuState.PressStart) {
			return;
		}

		if(menuState == MainMenuEvents.MainMenuState.ChapterSelect) {
			if(pillarManager != null) {
				pillarManager.releaseSpeedChapterX = Value;
			}
			else {
				levelPackPillarManager.releaseSpeedChapterX = Value;
			}
		}
		else if(menuState == MainMenuEvents.MainMenuState.LevelSelect) {
			if(pillarManager != null) {
				pillarManager.releaseSpeedLevelX = Value;
			}
			else {
				levelPackPillarManager.releaseSpeedLevelX = Value;
			}
		}
	}

	public void SetOffsetValueY(float value)
	{
		if(menuState == MainMenuEvents.MainMenuState.PressStart) {
			return;
		}

		if(menuState == MainMenuEvents.MainMenuState.ChapterSelect) {
			if(pillarManager != null) {
				pillarManager.chapterOffsetY = value;
			}
			else {
				levelPackPillarManager.chapterOffsetY = value;
			}
		}
		else if(menuState == MainMenuEvents.MainMenuState.LevelSelect) {
			if(pillarManager != null) {
				pillarManager.levelOffsetY = value;
			}
			else {
				levelPackPillarManager.levelOffsetY = value;
			}
		}
	}

	public void SetReleaseSpeedValueY(float Value)
	{
		if(menuState == MainMenuEvents.MainMenuState.PressStart) {
			return;
		}

		if(menuState == MainMenuEvents.MainMenuState.ChapterSelect) {
			if(pillarManager != null) {
				pillarManager.releaseSpeedChapterY = Value;
			}
			else {
				levelPackPillarManager.releaseSpeedChapterY = Value;
			}
		}
		else if(menuState == MainMenuEvents.MainMenuState.LevelSelect) {
			if(pillarManager != null) {
				pillarManager.releaseSpeedLevelY = Value;
			}
			else {
				levelPackPillarManager.releaseSpeedLevelY = Value;
			}
		}
	}

	public void ToggleTargetFPS()
	{
		targetFPSLow = !targetFPSLow;
		// Switches between 30 and 60. Show treats any rate of 30 or less as low, so with Unity's
		// default of -1 the first toggle sets 60.
		Application.targetFrameRate = targetFPSLow ? 30 : 60;

		targetFpsLabel.text = Application.targetFrameRate.ToString();
	}

	public void OpenSaveManager()
	{
		// Time.timeScale carries over across scene loads, so it is set back to normal speed before
		// the save editing scene loads.
		Time.timeScale = 1.0f;
		SceneManager.LoadScene("SaveChanger");
	}

	public void ShowPopupTester()
	{
		popupTester.Show();
	}

	public void ButtonDown()
	{
		// Only raises the UI interaction event; nothing in this panel changes.
		MainMenuEvents.UiInteractionEvent();
	}

	public void DisableDebugTexts(GameObject obj, bool debugTextsEnabled)
	{
		Defines.showDebugText = debugTextsEnabled;

		// Sets the global flag, then raises the debug-mode event for debugText so that listeners
		// can react.
		SystemEvents.DebugModeChangedEvent(Defines.debugTypes.debugText, debugTextsEnabled);
	}
}
