/*
 * Settings menu controller that shows and hides the main settings panel and swaps it with sub
 * panels for debug, cinematics, credits and language. It also handles the music, sound effects and
 * quality toggles and a progress reset. Each ShowX method hides the main panel and each HideX
 * method restores it, so the calls must be paired. Awake hides most sub panels before any Show.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class MainMenuSettings : MonoBehaviour
{
	public UIPanel mainPanel;
	public MainMenuDebugPanel debugMenu;
	public UIPanel supportPanel;
	public MainMenuCinematicsScreen cinematicsPanel;
	public UIPanel creditsPanel;
	public UIPanel languagePanel;

	public MainMenuAnalyticsManager analyticsManager;

	public LevelPackPanel levelPackPanel;

	public ToggleIconButton musicToggleButton;
	public ToggleIconButton sfxToggleButton;
	public ToggleTextButton qualityToggleButton;

	public UIHider[] hiders;
	public UIHider settingsHider;

	private GameObject GO;

	private bool haveBeenOpened = false;

	void Awake()
	{
		GO = gameObject;
		debugMenu.Hide();
		supportPanel.Hide(0);
		cinematicsPanel.Hide(0);
		creditsPanel.Hide(0);
	}

	void Start()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so on first run both toggles start on; a
		// toggle is on when its stored muted flag is 0.
		musicToggleButton.DirtyToggled = PlayerPrefs.GetInt("musicMuted") == 0;
		sfxToggleButton.DirtyToggled = PlayerPrefs.GetInt("sfxMuted") == 0;
		// Only quality level 2 counts as the high setting.
		qualityToggleButton.DirtyToggled = QualitySettings.GetQualityLevel() == 2;
	}

	public void Show()
	{
		haveBeenOpened = true;
		if(analyticsManager != null) {
			analyticsManager.StartMainMenuSettingsTracking();
		}

		GO.SetActive(true);

		settingsHider.fadeImage = true;

		settingsHider.Show();

		ShowMainMenu();
	}

	public void Hide()
	{
		if(GO == null) {
			GO = gameObject;
		}
		settingsHider.fadeImage = false;
		settingsHider.Hide();

		HideMainMenu();

		// The analytics leave event is sent only after at least one Show; for a non-default pack
		// the value is "_" followed by the pack ID.
		if(haveBeenOpened && analyticsManager != null) {
			analyticsManager.LeaveMainMenuSettings(LevelPackManager.isDefaultLevels ? string.Empty : "_" + LevelPackManager.currPackData.packID);
		}
	}

	public void ShowMainMenu()
	{
		mainPanel.Show();
	}

	public void HideMainMenu()
	{
		mainPanel.Hide();
	}

	public void ShowDebugMenu()
	{
		debugMenu.Show();

		HideMainMenu();
	}

	public void HideDebugMenu()
	{
		debugMenu.Hide();

		ShowMainMenu();
	}

	public void ResetProgress()
	{
		UIEvents.ShowPopupEvent(new PopupData {
			header = "ID_POPUP_HEADER_WARNING",
			text = "ID_CLEAR_DATA_WARNING",
			okButtonText = "ID_POPUP_YES",
			cancelButtonText = "ID_POPUP_NO",
			okCallback = ClearData
		});

	}

	public void ClearData()
	{
		// Clears progress for the default levels and for each level pack; a pack key is the base
		// name plus the pack ID, so "starList" and "p1" give "starListp1". Saving and then
		// reloading the active scene rebuilds the menus from the cleared data.
		PlayerPrefs.SetString("completedLevels", string.Empty);
		PlayerPrefs.SetString("starList", string.Empty);
		PlayerPrefs.SetInt("currentlevel", 0);
		PlayerPrefs.SetInt("VideoShown", 0);
		PlayerPrefs.SetInt("OutroShown", 0);
		PlayerPrefs.SetInt("LongOutroShown", 0);

		string[] levelPackIDs = levelPackPanel.GetLevelPackIDs();
		for(int i = 0, cnt = levelPackIDs.Length; i < cnt; ++i) {
			string packID = levelPackIDs[i];

			PlayerPrefs.SetString("completedLevels" + packID, string.Empty);
			PlayerPrefs.SetString("starList" + packID, string.Empty);
		}

		PlayerPrefs.Save();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void PlayVideo()
	{
		// Resets the same VideoShown key that ClearData resets, then reloads the active scene.
		PlayerPrefs.SetInt("VideoShown", 0);
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void ShowSupport()
	{
		Application.OpenURL("https://support.studio.example/warpshift/");
	}

	public void HideSupport()
	{
		supportPanel.Hide(0);

		ShowMainMenu();
	}

	public void ShowCinematics()
	{
		cinematicsPanel.Show(HideCinematics, false);

		HideMainMenu();
	}

	public void HideCinematics()
	{
		cinematicsPanel.Hide(0);

		ShowMainMenu();
	}

	public void ShowCredits()
	{
		creditsPanel.Show();

		HideMainMenu();
	}

	public void HideCredits()
	{
		creditsPanel.Hide(0);

		ShowMainMenu();
	}

	public void ShowLanguage()
	{
		languagePanel.Show();

		HideMainMenu();
	}

	public void HideLanguage()
	{
		languagePanel.Hide(0);

		ShowMainMenu();
	}

	public void MuteMusic(bool mute)
	{
		// Negates the toggle value before MuteEvent, matching Start, where a toggle is on when the
		// stored muted flag is 0.
		SystemEvents.MuteEvent(!mute, SoundManager.AudioType.music);
	}

	public void MuteSFX(bool mute)
	{
		SystemEvents.MuteEvent(!mute, SoundManager.AudioType.sfx);
	}

	public void ToggleQuality(bool highQuality)
	{
		QualityManager.SetQuality(highQuality);
	}
}
