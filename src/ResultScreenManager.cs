/*
 * Runs the level result screen. A level-complete event is turned into the InResultScreen game
 * state, and UIManager answers that with the resultScreenShowing UI state handled here. On
 * showing, it animates stars and counts them for the character, chooses where the next button
 * leads (next level, cutscene or main menu), fills the level label, and saves level data. It also
 * enables Escape to go back. The button handlers share buttonPressed, so only the first press acts
 * per showing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResultScreenManager : MonoBehaviour {

	public GameObject resultScreenHolder;
	public BigStarDisplay[] stars;

	public GameObject saveReplayDataButton;
    public GameObject saveReplayWarningLabel;
	public ResultScreenDebugMenu debugMenu;

    public IconButton nextLevelButton;
    public Text CurrLevelLabel;

    public CubeCharResultScreenAnim cubeChar;
    public LoadingFader LoadingScreenFader;
    
    public LorviroFPSCounter fpsCounter;

    public UIHider[] hiders;

	public int adLevelFrequency = 4;

	/// <summary>
	/// nextGoesToMainMenu and nextGoesToCutscene are decided when the screen shows and read by
	/// LoadNextLevel; buttonPressed is reset on each showing.
	/// </summary>
	bool resultScreenShowing;
    bool nextGoesToMainMenu;
    bool nextGoesToCutscene;
    bool longOutroShown;
    bool buttonPressed;

    void OnEnable () {
		UIEvents.uiStateEvent += HandleUIStateEvent;
		GameEvents.levelCompleteEvent += HandleLevelCompleteEvent;
	}

	void OnDisable () {
		UIEvents.uiStateEvent -= HandleUIStateEvent;
		GameEvents.levelCompleteEvent -= HandleLevelCompleteEvent;
		// GoBack is only added while the screen shows, so it is also removed here in case the
		// object is disabled mid-showing.
		GameEvents.escapePressedEvent -= GoBack;
	}
 
	void Awake () {
        // Read once at Awake; nothing in this class updates it.
        longOutroShown = PlayerPrefs.GetInt("LongOutroShown", 0) == 1;

        HideDebugMenu();

        LoadingScreenFader.Initialize();
    }

    void HandleUIStateEvent (UIEvents.UIState state) {

		resultScreenShowing = state == UIEvents.UIState.resultScreenShowing;

		// Counts stars earned this run; passed to cubeChar after the holder is activated.
		int holder = 0;

		if(resultScreenShowing) {

            buttonPressed = false;
            nextGoesToCutscene = nextGoesToMainMenu = false;

            foreach(BigStarDisplay s in stars) {
				if(s.UpdateDisplay()) {
					holder++;
				}
			}

			// The replay save button needs the debug menu, the editor and a move count within the
			// first star's threshold.
			if(Defines.showDebugMenu && ConfigurationManager.EditorEnabled && TrackingManager.tracker.moves <= TrackingManager.tracker.stars[0]) {
				saveReplayDataButton.SetActive(true);
                if (TrackingManager.tracker.haveReplayData)
                {
                    saveReplayWarningLabel.SetActive(true);
                }
                else
                {
                    saveReplayWarningLabel.SetActive(false);
                }
			} else {
				saveReplayDataButton.SetActive(false);
                saveReplayWarningLabel.SetActive(false);
            }

			if(TrackingManager.tracker.currLevel == 14) {
                // This check runs before level data is saved below. A level not yet cleared leads
                // to the cutscene; otherwise, a locked next level leads to the main menu.
                if (!PlayerPrefsManager.instance.IsLevelCleared(TrackingManager.tracker.currChapter, TrackingManager.tracker.currLevel))
                {
                    TrackingManager.tracker.runChapterAnimation = true;
                    nextGoesToCutscene = true;
                    nextLevelButton.UpdateIcon(0);

					if (LevelPackManager.isDefaultLevels) {
						// The chapter index is cast straight to the achievement enum, and only for
						// default levels.
						GameServicesManager.instance.UnlockAchievement ((GameServicesManager.WSAchievements)TrackingManager.tracker.currChapter);
					}

					Debug.Log ("Last level in chapter");
                }
                else if (!PlayerPrefsManager.instance.IsNextLevelAvailable(TrackingManager.tracker.currChapter, TrackingManager.tracker.currLevel))
                {
                    TrackingManager.tracker.runChapterAnimation = true;
                    nextGoesToMainMenu = true;
                    nextLevelButton.UpdateIcon(0);

                    Debug.Log("Last level in chapter again after locked chapter");
                }
            }

            string levelString = string.Empty;

			if (LevelPackManager.isDefaultLevels) {
				// Chapter 0, level 2 shows "1-3"; a custom pack shows just "3".
				levelString = (TrackingManager.tracker.currChapter + 1).ToString () + "-" + (TrackingManager.tracker.currLevel + 1).ToString ();
			} else {
				levelString = (TrackingManager.tracker.currLevel + 1).ToString ();
			}
				
            CurrLevelLabel.text = levelString;

            SystemEvents.SaveLevelDataEvent();

            int totalStars = TrackingManager.tracker.totalStars;

            // Collecting every star sends the player to the main menu, unless the cutscene was
            // already chosen.
            if (!longOutroShown && totalStars >= (Defines.totalLevels * Defines.maxStarsPerLevel))
            {
                TrackingManager.tracker.runChapterAnimation = true;
                nextGoesToMainMenu = !nextGoesToCutscene;
                nextLevelButton.UpdateIcon(0);

                Debug.Log("Got all the stars in the game");
            }

            // Fallback for the last level of the last chapter: go to the main menu when no other
            // target was chosen.
            if (!Defines.showGenericDebugObjects && TrackingManager.tracker.currLevel == Defines.levelsPerChapters - 1 && 
                TrackingManager.tracker.currChapter == Defines.totalChapters - 1 && !nextGoesToCutscene && !nextGoesToMainMenu)
            {
                Debug.Log("Last level in the last chapter with not all stars");

                TrackingManager.tracker.runChapterAnimation = true;
                nextGoesToMainMenu = true;
                nextLevelButton.UpdateIcon(0);
            }

            nextLevelButton.Disabled = false;

            foreach (UIHider h in hiders)
            {
                if(h != null)
                    h.Show(-1, -1);
            }

			GameEvents.escapePressedEvent += GoBack;

		} else {

			// When hiding, the character's stars are cleared while the holder is still active,
			// before it is deactivated below.
			if (resultScreenHolder.activeInHierarchy)
			{
				cubeChar.SetStars(0);
			}

			foreach(UIHider h in hiders) {
                if (h != null)
                {
                    h.Hide(0, -1);
                }
			}

			GameEvents.escapePressedEvent -= GoBack;
		}

        resultScreenHolder.SetActive(resultScreenShowing);

        if(resultScreenShowing) {
			cubeChar.Showing = true;
			cubeChar.SetStars(holder);
		}
	}

	void GoBack () {

		Debug.Log ("Result screen menu go back");

		// Not forced, so a press already taken this showing makes this do nothing.
		BackToMainMenu ();
	}

	void HandleLevelCompleteEvent () {
		GameEvents.GameStateEvent (GameEvents.GameState.InResultScreen);
	}

	/// <summary>
	/// Records the average FPS and sends analytics before leaving; the buttonPressed guard keeps
	/// repeated clicks from running this twice.
	/// </summary>
	public void LoadNextLevel () {

        if(buttonPressed)
            return;

        buttonPressed = true;

		TrackingManager.tracker.averageFPS = fpsCounter.GetAverageFPS ();
		fpsCounter.ResetAverageFPS ();

		SystemEvents.SendAnalyticsDataEvent ();

		if (!nextGoesToMainMenu && !nextGoesToCutscene) {
			cubeChar.Showing = false;
			// Restores normal time before the next level starts in this scene.
			Time.timeScale = 1;
			SystemEvents.NextLevelEvent ();
			resultScreenHolder.SetActive (false);

		} else {
			if (nextGoesToMainMenu) {
				// forceLoad is needed because buttonPressed was already set above, and an unforced
				// call would return at once.
				BackToMainMenu (true);
			} else if (nextGoesToCutscene) {
				if (LevelPackManager.isDefaultLevels) {
					StartLoadingCutScene ();
				} else {
					// Custom packs have no cutscene, so the chapter animation flag is cleared and
					// the player returns to the pack menu.
					TrackingManager.tracker.runChapterAnimation = false;
					BackToMainMenu(true);
				}
			}
		}
	}

	public void ResetLevel () {
		
        if (buttonPressed)
            return;

        buttonPressed = true;

        fpsCounter.ResetAverageFPS ();
		Time.timeScale = 1;
		SystemEvents.LevelResetEvent ();
	}

	/// <summary>
	/// forceLoad skips the buttonPressed guard, for callers that have already set it.
	/// </summary>
	public void BackToMainMenu (bool forceLoad = false) {

        if (!forceLoad)
        {
            if (buttonPressed)
                return;

            buttonPressed = true;
        }

        // The scene loads only once the fade-in finishes, through the callback.
        LoadingScreenFader.FadeIn(LoadLoadingScene, true, 0.25f);
	}

	void LoadLoadingScene () {

		Time.timeScale = 1;
		// The loading scene then opens MainMenu for default levels or LevelPackScene for custom
		// packs.
		LoadingSceneManager.sceneToLoad = LevelPackManager.isDefaultLevels ? "MainMenu" : "LevelPackScene";

		SceneManager.LoadScene("LoadingScene");
	}

	public void StartLoadingCutScene () {

		LoadingScreenFader.FadeIn(LoadCutScene, true, 0.25f);
    }

    void LoadCutScene () {

        Time.timeScale = 1;
        SceneManager.LoadScene("CutscenePlayer");
    }

	public void SaveReplayData () {

		SystemEvents.SaveReplayDataEvent ();
		saveReplayDataButton.SetActive (false);
	}

	public void ShowDebugMenu () {
		debugMenu.Show ();
	}

	public void HideDebugMenu () {
        debugMenu.Hide ();
	}

    public bool ShouldWatchAd () {
        
        return false;
    }

    /// <summary>
    /// On a successful ad, the clear streak is reset; either way, the player is sent to the main
    /// menu through the guarded path.
    /// </summary>
    void BackToMenuAdWatched (bool success) {
        
        if(success)
        {
            PlayerPrefsManager.instance.ResetClearStreak();
        }

        BackToMainMenu();
    }

    void NextLevelAdWatched (bool success) {
        
        if(success)
        {
            PlayerPrefsManager.instance.ResetClearStreak();
        }

        LoadNextLevel();
    }
}
