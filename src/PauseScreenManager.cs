/*
 * Runs the in-game pause menu. The pauseMenuShowing UI state freezes time, fills in the level
 * label and previous/next buttons, shows the panel and lets escape close it; any other state hides
 * the panel and removes that escape handler. The action buttons share one guard, reset each time
 * the menu opens, so only the first of them acts. Start loads toggle states and adjusts layout for
 * certain device models.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class PauseScreenManager : MonoBehaviour
{
	public GameObject pauseScreenHolder;
	public GameObject debugScreenHolder;
	public LoadingFader LoadingScreenFader;

	public Text CurrLevelLabel;
	public Text DeviceIDLabel;
	public ToggleIconButton musicToggleButton;
	public ToggleIconButton sfxToggleButton;
	public ToggleTextButton qualityToggleButton;

	public IconButton previouseLevelButton;
	public IconButton nextLevelButton;

	public UIHider[] hiders;
	public UIHider pauseHider;
	public UIPanel pauseMenuPanel;

	public AnalyticsManager analyticsManager;

	// List of extents extending to under iphone extents to match the position - if pause menu top extent is changed to fit iphone extents
	public RectTransform[] excludedExtents;

	private UIEvents.UIState currState;
	/// <summary>
	/// Reset on each opening; set by the first action button pressed so later presses in the same
	/// opening are ignored.
	/// </summary>
	private bool buttonPressed;

	private void OnEnable()
	{
		UIEvents.uiStateEvent += HandleUIStateEvent;
	}

	private void OnDisable()
	{
		UIEvents.uiStateEvent -= HandleUIStateEvent;
		// Removing the escape handler here covers the object being disabled while the menu is
		// open.
		GameEvents.escapePressedEvent -= GoBack;
	}

	private void Awake()
	{
		LoadingScreenFader.Initialize();

		// Activated here and switched off again in Start, so the debug screen starts hidden.
		debugScreenHolder.SetActive(true);
	}

	private void Start()
	{
		// A stored value of 0, also the default, means not muted, which shows as toggled on.
		musicToggleButton.DirtyToggled = (PlayerPrefs.GetInt("musicMuted", 0) == 0);
		sfxToggleButton.DirtyToggled = (PlayerPrefs.GetInt("sfxMuted", 0) == 0);

		// The quality toggle is on only when the quality level index is 2.
		qualityToggleButton.DirtyToggled = QualitySettings.GetQualityLevel() == 2;
		debugScreenHolder.SetActive(false);

		// The holder's top offset becomes -38 and its bottom 25. Each excluded extent is moved the
		// opposite way, e.g. an offsetMax.y of 0 becomes 38 and an offsetMin.y of 0 becomes -25,
		// so it keeps its place on screen.
		if (SystemInfo.deviceModel == "iPhone10,3" || SystemInfo.deviceModel == "iPhone10,6" || Defines.testIphoneX)
		{
			var trans = pauseScreenHolder.GetComponent<RectTransform>();
			float offsetMax = -38.0f;
			float offsetMin = 25;

			Vector2 tmpVec = trans.offsetMax;
			tmpVec.y = offsetMax;
			trans.offsetMax = tmpVec;

			tmpVec = trans.offsetMin;
			tmpVec.y = offsetMin;
			trans.offsetMin = tmpVec;

			int count = excludedExtents.Length;
			for(int i = 0; i < count; ++i)
			{
				tmpVec = excludedExtents[i].offsetMax;
				tmpVec.y -= offsetMax;
				excludedExtents[i].offsetMax = tmpVec;

				tmpVec = excludedExtents[i].offsetMin;
				tmpVec.y -= offsetMin;
				excludedExtents[i].offsetMin = tmpVec;
			}
		}
	}

	private void ShowMenuBackground()
	{

	}

	private void HandleUIStateEvent(UIEvents.UIState state)
	{
		currState = state;

		// Open pausemenu
		if (currState == UIEvents.UIState.pauseMenuShowing)
		{
			buttonPressed = false;

			// Time stays frozen until ResumeGame or LoadLoadingSceen sets the scale back to 1.
			Time.timeScale = 0.0f;

			bool prevLevelDisable = true;
			bool nextLevelDisable = true;

			// With default levels, previous is disabled only on chapter 0 level 0. In a level pack
			// it is enabled for any level after the first.
			if (LevelPackManager.isDefaultLevels)
			{
				prevLevelDisable = TrackingManager.tracker.currChapter == 0 && TrackingManager.tracker.currLevel == 0;
			}
			else
			{
				if (TrackingManager.tracker.currLevel > 0)
					prevLevelDisable = false;
			}

			nextLevelDisable = !PlayerPrefsManager.instance.IsNextLevelAvailable(TrackingManager.tracker.currChapter, TrackingManager.tracker.currLevel);

			string currLevelText = string.Empty;
			if (LevelPackManager.isDefaultLevels)
			{
				// Zero-based chapter 1, level 4 reads "2-5"; in a level pack the same level reads
				// "5".
				currLevelText = (TrackingManager.tracker.currChapter + 1).ToString() + "-" + (TrackingManager.tracker.currLevel + 1).ToString();
			}
			else
			{
				currLevelText = (TrackingManager.tracker.currLevel + 1).ToString();
			}

			CurrLevelLabel.text = currLevelText;
			DeviceIDLabel.text = SystemInfo.deviceModel + " " + SystemInfo.operatingSystem;

			previouseLevelButton.Disabled = prevLevelDisable;
			Debug.Log("Is Next level unlocked : " + PlayerPrefsManager.instance.IsNextLevelAvailable(TrackingManager.tracker.currChapter, TrackingManager.tracker.currLevel));
			nextLevelButton.Disabled = nextLevelDisable;

			pauseHider.Show();
			pauseMenuPanel.Show();

			GameEvents.escapePressedEvent += GoBack;
		}
		else // Close pausemenu
		{
			pauseHider.Hide();
			pauseMenuPanel.Hide();

			GameEvents.escapePressedEvent -= GoBack;
		}
	}

	private void GoBack()
	{
		Debug.Log("Pause menu go back");
		ClosePauseMenu();
	}

	public void ResetLevel()
	{
		if (buttonPressed)
			return;

		buttonPressed = true;

		ResumeGame();
		SystemEvents.LevelResetEvent();
	}

	public void LoadNextLevel()
	{
		if (buttonPressed)
			return;

		buttonPressed = true;

		ResumeGame();
		SystemEvents.NextLevelEvent();
	}

	public void LoadPreviouseLevel()
	{
		if (buttonPressed)
			return;

		buttonPressed = true;

		ResumeGame();
		SystemEvents.PreviouseLevelEvent();
	}

	public void BackToMainMenu()
	{
		if (buttonPressed)
			return;

		buttonPressed = true;

		SoundManager.BlendToSnapshot(SoundManager.AudioSnapshotTypes.defaultSnapshot, 0.5f);
		// Time is not resumed here; it stays frozen until the fade finishes and LoadLoadingSceen
		// runs.
		LoadingScreenFader.FadeIn(LoadLoadingSceen, true, 0.25f);
	}

	private void LoadLoadingSceen()
	{
		Time.timeScale = 1.0f;
		// The target scene goes through the static sceneToLoad, and the loading scene is opened
		// first.
		LoadingSceneManager.sceneToLoad = LevelPackManager.isDefaultLevels ? "MainMenu" : "LevelPackScene";
		SceneManager.LoadScene("LoadingScene");
	}

	public void ClosePauseMenu()
	{
		if (buttonPressed)
			return;

		buttonPressed = true;

		ResumeGame();
		GameEvents.GameStateEvent(GameEvents.GameState.Playing);
	}

	public void ResumeGame()
	{
		Time.timeScale = 1.0f;
	}

	public void MuteAudio()
	{
		// Passes the inverse of the current mute state, so each call flips it.
		SystemEvents.MuteEvent(!SoundManager.currentlyMuted, SoundManager.AudioType.all);
	}

	public void MuteMusic(bool mute)
	{
		// The flag is inverted before it is sent: MuteMusic(true) sends false.
		SystemEvents.MuteEvent(!mute, SoundManager.AudioType.music);
	}

	public void MuteSfx(bool mute)
	{
		SystemEvents.MuteEvent(!mute, SoundManager.AudioType.sfx);
	}

	public void ToggleQuality(bool highQuality)
	{
		QualityManager.SetQuality(highQuality);
	}

	public void OpenDebugMenu()
	{
		debugScreenHolder.SetActive(true);
	}

	public void CloseDebugMenu()
	{
		debugScreenHolder.SetActive(false);
	}
}
