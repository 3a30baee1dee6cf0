/*
 * Debug screen that edits saved progress and settings in PlayerPrefs. Start and ClearData load
 * each stored flag into its toggle button and the hint count into the stepper. The Change and
 * Toggle handlers only record new values and mark them dirty, except ChangeHints, which applies to
 * HintManager at once. Save builds a completion record from the level manifest and writes only the
 * dirty values before calling PlayerPrefs.Save.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveChangerManager : MonoBehaviour {

    public ToggleIconButton musicButton;
    public ToggleIconButton sfxButton;
    public ToggleIconButton introButton;
    public ToggleIconButton outroButton;
    public ToggleIconButton longOutroButton;
    public Stepper hintStepper;

    private bool musicMuted;
    private bool sfxMuted;
    private bool introShown;
    private bool outroShown;
    private bool longOutroShown;

    private int levelsCleared;
    private LevelManifestData levelManifest;

    /// <summary>
    /// Dirty flags: Save writes a setting only after its handler has been called, so untouched
    /// settings keep whatever PlayerPrefs already holds.
    /// </summary>
    private bool updateLevels;
    private bool updateMusicMuted;
    private bool updateSfxMuted;
    private bool updateIntroShown;
    private bool updateOutroShown;
    private bool updateLongOutroShown;

    /// <summary>
    /// -1 means no star count was chosen, and Save then gives each level a random rating from 0 to
    /// 3.
    /// </summary>
    private int starsPerLevel = -1;
    // Use this for initialization
    void Start () {
        musicMuted = PlayerPrefs.GetInt("musicMuted", 0) == 1;
        musicButton.DirtyToggled = musicMuted;
        sfxMuted = PlayerPrefs.GetInt("sfxMuted", 0) == 1;
        sfxButton.DirtyToggled = sfxMuted;
        introShown = PlayerPrefs.GetInt("VideoShown", 0) == 1;
        introButton.DirtyToggled = introShown;
        outroShown = PlayerPrefs.GetInt("OutroShown", 0) == 1;
        outroButton.DirtyToggled = outroShown;
        longOutroShown = PlayerPrefs.GetInt("LongOutroShown", 0) == 1;
        longOutroButton.DirtyToggled = longOutroShown;
        hintStepper.SetValue(HintManager.GetHints());
    }

    public void ChangeLevel(float level) {
        // The float argument is truncated, so 2.9 marks 2 levels.
        levelsCleared = (int)level;
        updateLevels = true;
    }

    public void ChangeStars(float stars) {
        starsPerLevel = (int)stars;
    }

    public void ChangeHints(float hints) {
        // Passes AddHints the difference between the requested and the current hint count; with 5
        // held and 3 requested, it passes -2.
        int hintsBefore = HintManager.GetHints();
        HintManager.AddHints((int)hints - hintsBefore);
    }

    public void ToggleMusicMuted(bool shown) {
        musicMuted = shown;
        updateMusicMuted = true;
    }

    public void ToggleSfxMuted(bool shown) {
        sfxMuted = shown;
        updateSfxMuted = true;
    }

    public void ToggleIntroShown(bool shown) {
        introShown = shown;
        updateIntroShown = true;
    }

    public void ToggleOutroShown(bool shown) {
        outroShown = shown;
        updateOutroShown = true;
    }

    public void ToggleLongOutroShown(bool shown) {
        longOutroShown = shown;
        updateLongOutroShown = true;
    }

    public void Save() {
        bool sameCompleted = true;
        // The manifest is loaded once and reused, but an empty one is loaded again.
        if (levelManifest == null || levelManifest.chapters.Length == 0) {
            levelManifest = FileManager.LoadFile(ConfigurationManager.LevelDirectory + "manifest") as LevelManifestData;
        }
        if (levelManifest == null) {
            Debug.LogError("Uh oh, couldn't find a level manifest");
            return;
        }
        string completedLevels = string.Empty;
        string starList = string.Empty;
        int gridSize = 0;
        int comSize = levelManifest.chapters.Length;
        bool breakFlag = false;
        // Walks the levels in manifest order across chapters and takes the first levelsCleared
        // paths. For example, with chapters of 2 and 3 levels and levelsCleared = 3, two levels
        // come from chapter 0 and one from chapter 1; the next level sets breakFlag, which stops
        // both loops.
        for (int i = 0; i < comSize; ++i) {
            int subSize = levelManifest.chapters[i].levels.Length;
            for (int j = 0; j < subSize; ++j) {
                if (gridSize < levelsCleared) {
                    LevelManifestData.LevelInfo levelInfo = levelManifest.chapters[i].levels[j];
                    // No comma follows the last level taken, giving lists like 'a,b,c' with stars
                    // '3,1,2'.
                    string sep = gridSize == levelsCleared - 1 ? string.Empty : ",";
                    completedLevels += levelInfo.path + sep;
                    starList += (starsPerLevel == -1 ? Random.Range(0, 4).ToString() : starsPerLevel.ToString()) + sep;
                }
                else {
                    breakFlag = true;
                    break;
                }
                ++gridSize;
            }
            if (breakFlag) {
                break;
            }
        }

        if (sameCompleted) {
            // The level lists are written only when a level count was set and is above zero, so a
            // count of 0 leaves stored progress as it was.
            if (updateLevels && levelsCleared > 0) {
                PlayerPrefs.SetString("completedLevels", completedLevels);
                PlayerPrefs.SetString("starList", starList);
            }
            if (updateMusicMuted) {
                PlayerPrefs.SetInt("musicMuted", musicMuted ? 1 : 0);
            }
            if (updateSfxMuted) {
                PlayerPrefs.SetInt("sfxMuted", sfxMuted ? 1 : 0);
            }
            if (updateIntroShown) {
                PlayerPrefs.SetInt("VideoShown", introShown ? 1 : 0);
            }
            if (updateOutroShown) {
                PlayerPrefs.SetInt("OutroShown", outroShown ? 1 : 0);
            }
            if (updateLongOutroShown) {
                PlayerPrefs.SetInt("LongOutroShown", longOutroShown ? 1 : 0);
            }
            PlayerPrefs.Save();
            Debug.Log("Data Saved");
        }
        else {
            Debug.Log("New Data :: Will overwrite the old data below if the Save button is clicked");
            Debug.Log("Levels : " + completedLevels);
            Debug.Log("Stars : " + starList);
            Debug.Log("Music Muted : " + musicMuted);
            Debug.Log("SFX Muted : " + sfxMuted);
            Debug.Log("Video Shown : " + introShown);
            Debug.Log("Outro Shown : " + outroShown);
            Debug.Log("Long Outro Shown : " + longOutroShown);
            Debug.Log(string.Empty);
            Debug.Log("Old Data :: This data will be overwriten if the save button is clicked");
            Debug.Log("Levels : " + PlayerPrefs.GetString("completedLevels", string.Empty));
            Debug.Log("Stars : " + PlayerPrefs.GetString("starList", string.Empty));
            Debug.Log("Music Muted : " + (PlayerPrefs.GetInt("musicMuted") == 1));
            Debug.Log("SFX Muted : " + (PlayerPrefs.GetInt("sfxMuted") == 1));
            Debug.Log("Video Shown : " + (PlayerPrefs.GetInt("VideoShown", 0) == 1));
            Debug.Log("Outro Shown : " + (PlayerPrefs.GetInt("OutroShown", 0) == 1));
            Debug.Log("Long Outro Shown : " + (PlayerPrefs.GetInt("LongOutroShown", 0) == 1));
        }
    }

    public void ClearData() {
        // DeleteAll wipes every key, so the version is read first and written back afterwards.
        int version = PlayerPrefs.GetInt("version", 0);
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("version", version);
        PlayerPrefs.Save();
        Debug.Log("Data Cleared");

        // Reading from the emptied prefs gives each flag its default of 0, and the toggles and
        // hint stepper are updated to match storage.
        musicMuted = PlayerPrefs.GetInt("musicMuted", 0) == 1;
        musicButton.DirtyToggled = musicMuted;
        sfxMuted = PlayerPrefs.GetInt("sfxMuted", 0) == 1;
        sfxButton.DirtyToggled = sfxMuted;
        introShown = PlayerPrefs.GetInt("VideoShown", 0) == 1;
        introButton.DirtyToggled = introShown;
        outroShown = PlayerPrefs.GetInt("OutroShown", 0) == 1;
        outroButton.DirtyToggled = outroShown;
        longOutroShown = PlayerPrefs.GetInt("LongOutroShown", 0) == 1;
        longOutroButton.DirtyToggled = longOutroShown;
        hintStepper.SetValue(HintManager.GetHints());
    }

    public void ClearGameServiceData() {
        Debug.Log("Clear Game Service Data");
        GameServicesManager.ResetAllAchievements();
    }

    public void BackToMainMenu() {
        // The time scale is reset before leaving, and the target scene name goes to
        // LoadingSceneManager through a static field before the loading scene is loaded.
        TrackingManager.tracker.fromGame = true;
        Time.timeScale = 1;
        LoadingSceneManager.sceneToLoad = "MainMenu";
        SceneManager.LoadScene("LoadingScene");
    }
}
