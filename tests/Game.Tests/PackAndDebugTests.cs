/*
 * Drives the game through Session and checks what shows on screen, what is written to PlayerPrefs
 * and which static settings change, across the main menu, the level pack scene, the SaveChanger
 * scene, a level and the result screen. Most tests start from Menu, which seeds saved progress in
 * the before action and then taps past the start screen. Session runs that action after it clears
 * saved data and before it boots the scene. Debug sessions pass true so the debug buttons exist,
 * and one test builds a plain menu to check that the debug button is then absent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Level packs, the SaveChanger scene and the debug panels of the debug build.</summary>
public class PackAndDebugTests
{
	/// <summary>
	/// Returns an active object of type T, or null if there is none, so tests also use it to check
	/// that a panel has closed.
	/// </summary>
	static T Find<T> () where T : Object { return Object.FindObjectOfType<T>(); }

	const string ToPacks = "click LevelPacksButton";

	/// <summary>
	/// Progress(3) is one argument, so by default only the first campaign level is saved as
	/// cleared, with three stars.
	/// </summary>
	static Session Menu (bool debug = false, System.Action before = null)
	{
		Session s = new Session("MainMenu", debug, before != null ? before : Session.Progress(3));
		// The menu is only usable after the start button has been pressed, and the waits give each
		// screen time to appear before the next click.
		s.Do("wait 6", "click PressStartButton", "wait 3");
		return s;
	}

	[Fact]
	public void ThePackListShowsStarsAndAPaidPackOnlyShowsItsStoreFront ()
	{
		// Two default levels at 3 and 2 stars, plus the pack-suffixed key starListpack1 holding
		// three 1-star levels.
		using (Session s = Menu(before: () => { Session.Progress(3, 2)(); PlayerPrefs.SetString("starListpack1", "1,1,1"); }))
		{
			s.Do(ToPacks, "wait 1");
			// The default campaign row shows 3 + 2 = 5.
			Assert.Contains("text PackStars: <color=#ffdb58ff>5</color>/45", s.Screen);
			// The pack row reads its own key: 1 + 1 + 1 = 3.
			Assert.Contains("text PackStars: <color=#ffdb58ff>3</color>/45", s.Screen);
			s.Do("click Expert Pack", "wait 2");
			Assert.Contains("text DescriptionText: Fifteen harder levels.", s.Screen);
			// A paid pack only opens its store front: the scene stays MainMenu and the default
			// levels stay selected.
			Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
			Assert.True(LevelPackManager.isDefaultLevels);
		}
	}

	[Fact]
	public void AFreePackOpensItsPillarAndItsLevelsKeepTheirOwnProgress ()
	{
		using (Session s = Menu())
		{
			// A free pack loads its own LevelPackScene instead of staying in the menu.
			s.Do(ToPacks, "wait 1", "click Puzzle Pack", "wait 4");
			Assert.Equal("LevelPackScene", SceneManager.GetActiveScene().name);
			// Two NextLevel taps land the pillar on the pack's level, which the LevelName line
			// shows as Levels/Chapter2/Level01.
			s.Do("tap NextLevel", "wait 2", "tap NextLevel", "wait 4");
			Assert.Contains("text LevelName: Levels/Chapter2/Level01", s.Screen);
			// Slide and tap solve that level, and the long wait covers the walk and the result
			// screen.
			s.Slide(1, 0, 1, 0);
			s.Do("wait 1");
			s.TapRoom(2, 0);
			s.Do("wait 12");
			Assert.Contains("text CurrentLevel: 1", s.Screen);
			// Pack progress goes to a key suffixed with the pack id. The default key still holds
			// only the Level01 that Menu saved.
			Assert.Equal("Levels/Chapter2/Level01", PlayerPrefs.GetString("completedLevelspack1"));
			Assert.Equal("Levels/Chapter1/Level01", PlayerPrefs.GetString("completedLevels"));
			// From a pack level, MenuButton returns to the pack scene rather than to MainMenu.
			s.Do("click MenuButton", "wait 4");
			Assert.Equal("LevelPackScene", SceneManager.GetActiveScene().name);
			s.Do("key Escape", "wait 4");
			Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		}
	}

	[Fact]
	public void TheSaveChangerWritesProgressAndFlagsThatTheMenuShows ()
	{
		using (Session s = Menu(debug: true))
		{
			s.Do("click SettingsButton", "wait 1", "click DebugButton", "wait 1", "click SaveChangerButton", "wait 1");
			Assert.Equal("SaveChanger", SceneManager.GetActiveScene().name);
			// Four clicks here and three on StarsPerLevelUp produce four saved levels of 2 stars
			// each, as the next assertion shows.
			s.Do("click LevelsClearedUp", "click LevelsClearedUp", "click LevelsClearedUp", "click LevelsClearedUp");
			s.Do("click StarsPerLevelUp", "click StarsPerLevelUp", "click StarsPerLevelUp", "click HintsUp", "click MusicMuted", "click SaveButton");
			Assert.Equal("2,2,2,2", PlayerPrefs.GetString("starList"));
			Assert.Equal(1, PlayerPrefs.GetInt("musicMuted"));
			// After saving, the hints stepper shows the same count that HintManager reports.
			Assert.Equal(HintManager.GetHints(), (int)Find<SaveChangerManager>().hintStepper.currentValue);
			s.Do("click ResetAchievementsButton");
			// Resetting achievements reports 0 progress for the chapter 1 achievement.
			Assert.Equal(0.0, Social.reported[GPGSWSIds.achievement_complete_chapter_1]);
			s.Do("click BackButton", "wait 4");
			Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
			// The menu reads the saved list back: 4 levels × 2 stars = 8.
			Assert.Contains("text TotalStars: 8", s.Screen);
			s.Do("click SettingsButton", "wait 1", "click DebugButton", "wait 1", "click SaveChangerButton", "wait 1", "click ClearDataButton");
			// Unity's GetString returns an empty string for a deleted key, so this checks that
			// ClearDataButton removed starList.
			Assert.Equal(string.Empty, PlayerPrefs.GetString("starList"));
		}
	}

	[Fact]
	public void TheMenuDebugPanelTunesSwipesFrameRateAndDebugTexts ()
	{
		using (Session s = Menu())
		{
			s.Do("click SettingsButton", "wait 1");
			// Without the debug flag, the settings panel has no debug button.
			Assert.DoesNotContain("button DebugButton", s.Screen);
		}
		using (Session s = Menu(debug: true))
		{
			PillarManager pillar = Find<PillarManager>();
			s.Do("click SettingsButton", "wait 1", "click DebugButton", "wait 1");
			float offset = pillar.chapterOffsetX;
			s.Do("click SwipeOffsetXUp");
			// Each SwipeOffsetXUp click adds exactly 1 to the pillar's chapter offset.
			Assert.Equal(offset + 1, pillar.chapterOffsetX);
			int fps = Application.targetFrameRate;
			s.Do("click TargetFpsButton");
			Assert.NotEqual(fps, Application.targetFrameRate);
			// The language comes from Session, which sets English before boot.
			Assert.Contains(s.Screen, line => line.StartsWith("text LanguageInfo:") && line.Contains("English"));
			s.Do("click DebugTextsToggle");
			// Turning debug texts off clears the static flag and removes the ActiveBlockersLabel
			// object. Turning them on again recreates it.
			Assert.False(Defines.showDebugText);
			Assert.Null(Find<ActiveBlockersLabel>());
			s.Do("click DebugTextsToggle");
			Assert.NotNull(Find<ActiveBlockersLabel>());
		}
	}

	[Fact]
	public void AStepperDisabledWhileHeldStopsRepeating ()
	{
		using (Session s = Menu(debug: true))
		{
			PillarManager pillar = Find<PillarManager>();
			s.Do("click SettingsButton", "wait 1", "click DebugButton", "wait 1", "click PopupTesterButton");
			// Several Steppers exist, so the offset stepper is picked by name. Array.Find returns
			// null if no name matches.
			Stepper offset = System.Array.Find(Object.FindObjectsOfType<Stepper>(), stepper => stepper.name == "SwipeOffsetX");
			TextStepper language = Find<TextStepper>();
			float x = pillar.chapterOffsetX;
			offset.StartIncrement();
			language.StartIncrement();
			// Each stepper is disabled while its increment is held, and the wait gives a running
			// repeat time to act.
			offset.SetEnabled(false);
			language.SetEnabled(false);
			s.Do("wait 1");
			offset.StopIncrement();
			language.StopIncrement();
			offset.SetEnabled(true);
			language.SetEnabled(true);
			s.Do("wait 2");
			// Neither value changed, so disabling stopped the repeat and re-enabling did not
			// resume it.
			Assert.Equal(x, pillar.chapterOffsetX);
			Assert.Equal("English", Localization.Language);
		}
	}

	[Fact]
	public void ThePopupTesterOpensEachPopup ()
	{
		using (Session s = Menu(debug: true))
		{
			s.Do("click SettingsButton", "wait 1", "click DebugButton", "wait 1", "click PopupTesterButton");
			// Each popup must show a header, and its text line is kept so the last one can be
			// checked.
			string[] popups = { "RatePopup", "ResetPopup", "GameCenterPopup", "PlayGamesPopup", "NoStorePopup", "NoNetworkPopup", "NoInternetPopup", "PurchasePopup" };
			List<string> texts = new List<string>();
			foreach (string popup in popups)
			{
				s.Do("click " + popup, "wait 1");
				Assert.Contains(s.Screen, line => line.StartsWith("text PopupHeader"));
				texts.Add(s.Screen.Find(line => line.StartsWith("text PopupText")));
				// Popups with an OK button are closed with it; the others are closed with the
				// cancel button.
				s.Do(s.Screen.Contains("button ID_POPUP_OK \"OK\"") ? "click OK" : "click PopupCancel", "wait 1");
			}
			Assert.Equal("text PopupText: You unlocked 3 packs and 23 levels.", texts[texts.Count - 1]);
		}
	}

	[Fact]
	public void TheDebugHelperSimulatesProgress ()
	{
		// The simulated values are read when the scene boots. They are reset right after because
		// they are static and would carry into later sessions.
		using (Session s = Menu(debug: true, before: () => { MenuScene.simulatedLevels = 20; MenuScene.simulatedStars = 2; }))
		{
			MenuScene.simulatedLevels = MenuScene.simulatedStars = -1;
			// 20 simulated levels × 2 stars = 40.
			Assert.Contains("text TotalStars: 40", s.Screen);
			Assert.Equal(21, Object.FindObjectsOfType<PillarPart>().Length);
		}
		using (Session s = new Session("LevelPackScene", true, () => { MenuScene.simulatedLevels = 5; MenuScene.simulatedStars = 3; }))
		{
			MenuScene.simulatedLevels = MenuScene.simulatedStars = -1;
			s.Do("wait 6");
			// The pack scene uses the same simulation: 5 levels × 3 stars = 15.
			Assert.Contains("text TotalStars: 15", s.Screen);
		}
	}

	[Fact]
	public void TheLevelDebugMenuSetsQualityClearsDataAndTogglesObjectsAndTexts ()
	{
		// Boots the default Level scene on chapter 1, level 6, with one cleared level saved.
		using (Session s = new Session(debug: true, before: () => { Session.Progress(3)(); Session.Level(0, 5)(); }))
		{
			s.Do("wait 3", "click PauseButton", "wait 1", "click DebugButton", "wait 1");
			Assert.Contains("text QualityName: High", s.Screen);
			s.Do("click QualityDown", "click CloseDebug");
			// From High, one QualityDown leaves Unity's quality index at 1 once the menu is
			// closed.
			Assert.Equal(1, QualitySettings.GetQualityLevel());
			s.Do("click DebugButton", "wait 1");
			Assert.Contains("text ObjectName: Character Glow", s.Screen);
			s.Do("click ClearSavedDataButton");
			Assert.Equal(string.Empty, PlayerPrefs.GetString("completedLevels"));
			GameObject glow = Find<CharacterAnimation>().glow;
			bool shown = glow.activeSelf;
			s.Do("click Character Glow");
			// The Character Glow entry flips the glow object's active state, whatever it was.
			Assert.NotEqual(shown, glow.activeSelf);
			s.Do("click Debug Texts Enabled");
			Assert.False(Defines.showDebugText);
		}
	}

	[Fact]
	public void TheSoundTriggerLogShowsWhileDebugTextsAreOn ()
	{
		using (Session s = new Session(debug: true, before: Session.Level(0, 5)))
		{
			s.Do("wait 3");
			s.Slide(1, 2, -1, 0);
			// Sliding a row logs the Room Swish sound on the debug SFX line.
			Assert.Contains(s.Screen, line => line.StartsWith("text SFXTriggers:") && line.Contains("Room Swish"));
		}
	}

	[Fact]
	public void TheResultScreenDebugMenuOpensAndCloses ()
	{
		using (Session s = new Session(debug: true, before: Session.Level(0, 5)))
		{
			s.Do("wait 3");
			PlayTests.ToExit(s);
			// The wait covers the exit sequence so that the result screen and its debug button
			// exist.
			s.Do("wait 12", "click ResultDebugButton");
			Assert.NotNull(Find<ResultScreenDebugMenu>());
			s.Do("click CloseResultDebug");
			Assert.Null(Find<ResultScreenDebugMenu>());
		}
	}
}
