/*
 * Exercises the main menu through Session in the MainMenu scene. Session.Progress seeds the played
 * levels and their stars before the scene starts, and ToChapters taps past the title screen after
 * the six seconds of notices. Parts lists the pillar pieces present, and Find picks single
 * objects. The assertions read the Screen lines, PlayerPrefs and static recorders such as
 * Handheld.moviesPlayed, Social.reported and Application.openedURLs. Counts from those recorders
 * are taken before acting, so entries from earlier sessions don't matter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The main menu: the pillar of chapters and levels, its screens and settings.</summary>
public class MenuTests
{
	static T Find<T> () where T : Object { return Object.FindObjectOfType<T>(); }

	/// <summary>
	/// Names are sorted so the result does not depend on the order FindObjectsOfType returns.
	/// </summary>
	static List<string> Parts ()
	{
		List<string> names = new List<string>();
		foreach (PillarPart part in Object.FindObjectsOfType<PillarPart>())
		{
			names.Add(part.name);
		}
		names.Sort();
		return names;
	}

	// A returning player: the headphones notice closes by itself, then the title screen.
	const string ToChapters = "click PressStartButton";

	[Fact]
	public void ThePillarHoldsThePlayedLevelsAndTheNextOne ()
	{
		using (Session s = new Session("MainMenu", before: Session.Progress(3, 2, 1)))
		{
			s.Do("wait 6", ToChapters, "wait 3");
			// Three played levels with 3, 2 and 1 stars give three pillar parts plus NextLevel,
			// and a total of 6 stars.
			Assert.Equal(new[] { "NextLevel", "PillarPart_0", "PillarPart_1", "PillarPart_2" }, Parts().ToArray());
			Assert.Contains("text TotalStars: 6", s.Screen);
		}
	}

	[Fact]
	public void TheFirstRunShowsHeadphonesThenTheIntroAndGivesThreeHintsOnce ()
	{
		using (Session s = new Session("MainMenu"))
		{
			// The intro is looked up at the index after the movies already recorded.
			int movies = Handheld.moviesPlayed.Count;
			s.Do("wait 1");
			Assert.True(Find<MainMenuHeadPhonesPanel>() != null);
			s.Do("wait 5");
			Assert.Equal("Intro.mp4", Handheld.moviesPlayed[movies]);
			Assert.Contains("text TouchToStart: Touch to start", s.Screen);
			Assert.Equal(3, HintManager.GetHints());
			// After a restart the intro is not played again and the hint count stays at 3, so the
			// three hints are given once.
			s.Restart("MainMenu");
			s.Do("wait 6");
			Assert.Equal(movies + 1, Handheld.moviesPlayed.Count);
			Assert.Equal(3, HintManager.GetHints());
		}
	}

	[Fact]
	public void TouchToStartOpensTheChapters ()
	{
		using (Session s = new Session("MainMenu", before: Session.Progress(3)))
		{
			s.Do("wait 6");
			Assert.DoesNotContain("button SettingsButton", s.Screen);
			s.Do(ToChapters, "wait 3");
			Assert.Contains("button SettingsButton", s.Screen);
		}
	}

	[Fact]
	public void DraggingSpinsBetweenChaptersAndLevels ()
	{
		using (Session s = new Session("MainMenu", before: Session.Progress(Session.Stars(20, 3))))
		{
			s.Do("wait 6", ToChapters, "wait 3");
			PillarManager pillar = Find<PillarManager>();
			// Compared to three decimals: y goes from 1 to 0 after the vertical drag, and tapping
			// PillarPart_3 sets x to 3.
			Assert.Equal(1, pillar.yPercentage, 3);
			s.Do("drag 540 900 540 1500 0.8", "wait 1");
			Assert.Equal(0, pillar.yPercentage, 3);
			s.Do("tap PillarPart_3", "wait 2");
			Assert.Equal(3, pillar.xPercentage, 3);
			s.Do("drag 300 900 900 900 0.8", "wait 1");
			Assert.True(pillar.xPercentage < 3);
			// After the horizontal drag, x ends lower and settles on a whole number.
			Assert.Equal(System.Math.Round(pillar.xPercentage), pillar.xPercentage, 3);
		}
	}

	[Fact]
	public void PickingAChapterThenALevelStartsThatLevel ()
	{
		using (Session s = new Session("MainMenu", before: Session.Progress(Session.Stars(17, 3))))
		{
			// PillarPart_16 is tapped twice, once after the chapters show and once after the
			// levels show, which starts Chapter2 Level02.
			s.Do("wait 6", ToChapters, "wait 3", "tap PillarPart_16", "wait 2", "tap PillarPart_16", "wait 4");
			Assert.Equal("Level", SceneManager.GetActiveScene().name);
			Assert.Contains("text LevelName: Levels/Chapter2/Level02", s.Screen);
		}
	}

	[Fact]
	public void ChaptersOpenByStars ()
	{
		// 15 levels with one star each stay under the second chapter's 30.
		using (Session s = new Session("MainMenu", before: Session.Progress(Session.Stars(15, 1))))
		{
			s.Do("wait 6", ToChapters, "wait 3");
			Assert.DoesNotContain("NextLevel", Parts());
			// Passing true includes inactive plates, and index 1 is the second chapter.
			ChapterUIPlate locked = Find<PillarManager>().levelHolder.GetComponentsInChildren<ChapterUIPlate>(true)[1];
			Assert.True(locked.lockedChapterPanel.activeSelf);
		}
		// With 30 stars, coming back from the game, the second chapter plays its unlock once.
		using (Session s = new Session("MainMenu", before: () => { Session.Progress(Session.Stars(15, 2))(); TrackingManager.tracker.fromGame = TrackingManager.tracker.runChapterAnimation = true; }))
		{
			s.Do("wait 1");
			ChapterUIPlate plate = Find<PillarManager>().levelHolder.GetComponentsInChildren<ChapterUIPlate>(true)[1];
			// At one second the second chapter is still locked. By seven seconds it shows
			// unlocked, and runChapterAnimation is cleared so the unlock does not play again.
			Assert.True(plate.lockedChapterPanel.activeSelf);
			s.Do("wait 6");
			Assert.False(plate.lockedChapterPanel.activeSelf);
			Assert.True(plate.unlockedChapterPanel.activeSelf);
			Assert.False(TrackingManager.tracker.runChapterAnimation);
		}
	}

	[Fact]
	public void BackLeavesTheLevelsThenAsksToQuit ()
	{
		using (Session s = new Session("MainMenu", before: Session.Progress(3, 3)))
		{
			s.Do("wait 6", ToChapters, "wait 3", "tap PillarPart_1", "wait 2", "key Escape", "wait 2");
			Assert.Equal(0, Find<PillarManager>().yPercentage, 3);
			// A tap at (40, 960) returns to the view with SettingsButton. Escape there asks to
			// quit, and Yes sets Application.isQuitting.
			s.Do("tap PillarPart_1", "wait 2", "tap 40 960", "wait 2");
			Assert.Contains("button SettingsButton", s.Screen);
			s.Do("key Escape", "wait 1");
			Assert.Contains("text PopupText: Do you want to quit?", s.Screen);
			s.Do("click Yes", "wait 1");
			Assert.True(Application.isQuitting);
		}
	}

	[Fact]
	public void SettingsMuteSetQualityOpenSupportResetAndReplayTheIntro ()
	{
		using (Session s = new Session("MainMenu", before: Session.Progress(3, 3)))
		{
			s.Do("wait 6", ToChapters, "wait 3", "click SettingsButton", "wait 1", "click MusicToggle", "click SfxToggle", "click High quality", "click Support");
			Assert.Equal(1, PlayerPrefs.GetInt("musicMuted"));
			Assert.Equal(1, PlayerPrefs.GetInt("sfxMuted"));
			Assert.Equal(0, QualitySettings.GetQualityLevel());
			Assert.StartsWith("https://support.", Application.openedURLs[Application.openedURLs.Count - 1]);
			// Confirming the reset clears completedLevels, leaving only NextLevel on the pillar.
			s.Do("click Reset progress", "wait 1", "click Yes", "wait 7");
			Assert.Equal(new[] { "NextLevel" }, Parts().ToArray());
			Assert.Equal(string.Empty, PlayerPrefs.GetString("completedLevels"));
			int movies = Handheld.moviesPlayed.Count;
			s.Do(ToChapters, "wait 3", "click SettingsButton", "wait 1", "click Show intro", "wait 7");
			Assert.Equal("Intro.mp4", Handheld.moviesPlayed[movies]);
		}
	}

	[Fact]
	public void AfterTheLastChapterTheOutroPlaysTheEndingsAreReportedAndTheCreditsRoll ()
	{
		// Seventy-five levels at 3 stars, coming from the game, play Outro and OutroExtension,
		// report both endings at 100 and set LongOutroShown.
		using (Session s = new Session("MainMenu", before: () => { Session.Progress(Session.Stars(75, 3))(); TrackingManager.tracker.fromGame = true; }))
		{
			s.Do("wait 9");
			Assert.Contains("Outro.mp4", Handheld.moviesPlayed);
			Assert.Contains("OutroExtension.mp4", Handheld.moviesPlayed);
			Assert.Equal(100.0, Social.reported[GPGSWSIds.achievement_complete_the_game_with_normal_ending]);
			Assert.Equal(100.0, Social.reported[GPGSWSIds.achievement_complete_the_game_with_alternate_ending]);
			Assert.Equal(1, PlayerPrefs.GetInt("LongOutroShown"));
			Assert.Contains("text Copyright: All rights reserved.", s.Screen);
			// Closed, since only Hide takes the credits' Escape handler off the static event.
			s.Do("tap 540 900", "wait 1");
		}
	}

	[Fact]
	public void ChoosingALanguageChangesTheLabelsAndIsKept ()
	{
		using (Session s = new Session("MainMenu", before: Session.Progress(3)))
		{
			s.Do("wait 6", ToChapters, "wait 3", "click SettingsButton", "wait 1", "click Language", "wait 1", "click French", "wait 1", "key Escape", "wait 1");
			Assert.Contains("text Label: Langue", s.Screen);
			// The language outlives a restart, so the title text is in French.
			s.Restart("MainMenu");
			s.Do("wait 6");
			Assert.Contains("text TouchToStart: Touchez pour commencer", s.Screen);
		}
	}

	[Fact]
	public void TheCreditsRollCanBeDraggedAndATapClosesThem ()
	{
		using (Session s = new Session("MainMenu", before: Session.Progress(3)))
		{
			s.Do("wait 6", ToChapters, "wait 3", "click SettingsButton", "wait 1", "click Credits", "wait 1");
			RectTransform roll = Find<MainMenuCreditsScreen>().holder;
			float rolled = roll.anchoredPosition.y;
			// After a second the roll has moved up. Dragging down lowers it, and a tap destroys
			// the screen and shows the Credits label again.
			Assert.True(rolled > 0);
			s.Do("drag 540 900 540 600 0.5");
			Assert.True(roll.anchoredPosition.y < rolled);
			s.Do("tap 540 900", "wait 1");
			Assert.Null(Find<MainMenuCreditsScreen>());
			Assert.Contains("text Label: Credits", s.Screen);
		}
	}

	[Fact]
	public void CinematicsPlayWhatProgressHasUnlocked ()
	{
		using (Session s = new Session("MainMenu", before: Session.Progress(Session.Stars(16, 3))))
		{
			s.Do("wait 6", ToChapters, "wait 3", "click CinematicsButton", "wait 1");
			// With 16 levels played, the intro and fragment 1 are enabled while the outro and
			// fragment 2 are disabled. Fragment 1 plays Cutscene_1.mp4, and Escape closes the
			// list.
			Assert.Contains("button ID_INTRO \"Intro\"", s.Screen);
			Assert.Contains("button ID_OUTRO \"Outro\" (disabled)", s.Screen);
			Assert.Contains("button Fragment1 \"1\"", s.Screen);
			Assert.Contains("button Fragment2 \"2\" (disabled)", s.Screen);
			s.Do("click Fragment1", "wait 2");
			Assert.Equal("Cutscene_1.mp4", Handheld.moviesPlayed[Handheld.moviesPlayed.Count - 1]);
			s.Do("key Escape", "wait 1");
			Assert.DoesNotContain("button CloseCinematics", s.Screen);
		}
	}

	[Fact]
	public void TheRatePopupAfterAChapterUnlockOpensTheStoreOnYes ()
	{
		// Thirty levels at 3 stars, returning from the game with the chapter animation pending,
		// lead to the rate popup. Rate now opens androidAppURL and records that the popup was
		// seen.
		using (Session s = new Session("MainMenu", before: () => { Session.Progress(Session.Stars(30, 3))(); TrackingManager.tracker.fromGame = TrackingManager.tracker.runChapterAnimation = true; }))
		{
			s.Do("wait 8");
			Assert.Contains("text PopupText: Would you like to rate it?", s.Screen);
			s.Do("click Rate now", "wait 1");
			Assert.Equal(Defines.androidAppURL, Application.openedURLs[Application.openedURLs.Count - 1]);
			Assert.True(PlayerPrefsManager.instance.GetHasSeenRatePopup());
		}
	}

	[Fact]
	public void TheGameServiceButtonSignsInAndShowsTheAchievements ()
	{
		using (Session s = new Session("MainMenu", before: Session.Progress(3)))
		{
			// The shown count is read first, and the click must raise it by exactly one after
			// signing in.
			int shown = Social.achievementsShown;
			s.Do("wait 6", ToChapters, "wait 3", "click GameServiceButton");
			Assert.True(GameServicesManager.isConnected);
			Assert.Equal(shown + 1, Social.achievementsShown);
		}
	}

	[Fact]
	public void PopupsCallTheCallbackOfTheButtonPressed ()
	{
		using (Session s = new Session("MainMenu", before: Session.Progress(3)))
		{
			s.Do("wait 6", ToChapters, "wait 3");
			List<string> called = new List<string>();
			// The popups have one, two and three buttons. Each press must run only its own
			// callback, so the list comes out as ok, no, later.
			UIEvents.ShowPopupEvent(new PopupData { header = "ID_POPUP_HEADER_INFORMATION", text = "ID_POPUP_NO_INTERNET", okButtonText = "ID_POPUP_OK", okCallback = () => called.Add("ok") });
			s.Do("wait 1", "click OK", "wait 1");
			UIEvents.ShowPopupEvent(new PopupData { header = "ID_POPUP_HEADER_WARNING", text = "ID_QUIT_POPUP", okButtonText = "ID_POPUP_YES", cancelButtonText = "ID_POPUP_NO", cancelCallback = () => called.Add("no") });
			s.Do("wait 1", "click No", "wait 1");
			UIEvents.ShowPopupEvent(new PopupData { header = "ID_POPUP_RATE_GAME_HEADER", text = "ID_POPUP_RATE_GAME_MESSAGE", okButtonText = "ID_POPUP_RATE_GAME_YES", cancelButtonText = "ID_POPUP_RATE_GAME_NO", thirdButtonText = "ID_POPUP_RATE_GAME_LATER", thirdCallback = () => called.Add("later") });
			s.Do("wait 1", "click Later", "wait 1");
			Assert.Equal(new[] { "ok", "no", "later" }, called.ToArray());
		}
	}

	[Fact]
	public void WithoutICloudThePillarStillBuilds ()
	{
		using (Session s = new Session("MainMenu", before: Session.Progress(3)))
		{
			s.Do("wait 1");
			// The cloud manager reports itself initialized, and the pillar is built without
			// iCloud.
			Assert.True(CloudServiceManager.instance.cloudInitialized);
			Assert.Contains("PillarPart_0", Parts());
		}
	}
}
