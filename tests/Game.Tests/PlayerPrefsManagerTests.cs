/*
 * Calls PlayerPrefsManager directly in a LoadingScene session, with the default pack set as the
 * current pack. It checks the comma-separated completedLevels and starList strings and the queries
 * for cleared and available levels.
 */
using UnityEngine;
using Xunit;

/// <summary>Saved progress, kept in the keys and formats that the menu and SaveChanger also write.</summary>
public class PlayerPrefsManagerTests
{
	[Fact]
	public void ALevelPlayedAgainKeepsItsBestStars ()
	{
		using (new Session("LoadingScene"))
		{
			LevelPackManager.currPackData = LevelScene.DefaultPack();
			PlayerPrefsManager prefs = PlayerPrefsManager.instance;
			// Level01 is saved at 2 stars, then Level02 at 1. Replays of Level01 at 3 and at 1 add
			// no second entry, and its stars rise to 3 and stay there, giving "3,1".
			prefs.AddCompletedLevel("Levels/Chapter1/Level01", 2, 3, 1, 5f);
			prefs.AddCompletedLevel("Levels/Chapter1/Level02", 1, 3, 1, 5f);
			prefs.AddCompletedLevel("Levels/Chapter1/Level01", 3, 2, 2, 5f);
			prefs.AddCompletedLevel("Levels/Chapter1/Level01", 1, 9, 3, 5f);
			Assert.Equal("Levels/Chapter1/Level01,Levels/Chapter1/Level02", PlayerPrefs.GetString("completedLevels"));
			Assert.Equal("3,1", PlayerPrefs.GetString("starList"));
		}
	}

	[Fact]
	public void TheNextLevelOpensWithinAChapterButTheNextChapterOnlyOnceReached ()
	{
		// Fifteen 3-star entries clear the whole first chapter.
		using (new Session("LoadingScene", before: Session.Progress(Session.Stars(15, 3))))
		{
			LevelPackManager.currPackData = LevelScene.DefaultPack();
			PlayerPrefsManager prefs = PlayerPrefsManager.instance;
			Assert.True(prefs.IsLevelCleared(0, 14));
			Assert.True(prefs.IsNextLevelAvailable(0, 13));
			// The level after the last of chapter 1 opens only once the first level of chapter 2
			// is in the completed list.
			Assert.False(prefs.IsNextLevelAvailable(0, 14));
			Assert.False(prefs.IsLevelCleared(1, 0));
			prefs.AddCompletedLevel(ChapterManager.instance.GetChapter(1).levels[0].path, 1, 3, 1, 5f);
			Assert.True(prefs.IsNextLevelAvailable(0, 14));
		}
	}
}
