using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved progress and settings. Completed levels are kept per pack as a comma-separated list of
/// level paths under "completedLevels" + packID, and their stars as a comma-separated list of ints
/// under "starList" + packID, in the same order; the default levels have an empty pack ID.
/// </summary>
public class PlayerPrefsManager
{
	private const string completedLevelsKey = "completedLevels";
	private const string starListKey = "starList";
	private const string languageKey = "language";
	private const string ratePopupKey = "hasSeenRatePopup";
	private const string clearStreakKey = "clearStreak";

	private static PlayerPrefsManager _instance;

	public static PlayerPrefsManager instance {
		get
		{
			if(_instance == null)
				_instance = new PlayerPrefsManager();
			return _instance;
		}
	}

	private static string CurrentPackID
	{
		get { return LevelPackManager.isDefaultLevels ? string.Empty : LevelPackManager.currPackData.packID; }
	}

	/// <summary>
	/// The stars of every completed level of a pack, in the order the levels were completed. The
	/// flag that its callers pass (always false) is not read.
	/// </summary>
	public int[] GetStarList(bool unused, string packID)
	{
		string saved = PlayerPrefs.GetString(starListKey + packID, string.Empty);
		if (saved == string.Empty)
		{
			return new int[0];
		}
		string[] parts = saved.Split(',');
		int[] stars = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			int.TryParse(parts[i], out stars[i]);
		}
		return stars;
	}

	public int[] GetStarList()
	{
		return GetStarList(false, CurrentPackID);
	}

	private List<string> GetCompletedLevels(string packID)
	{
		string saved = PlayerPrefs.GetString(completedLevelsKey + packID, string.Empty);
		return saved == string.Empty ? new List<string>() : new List<string>(saved.Split(','));
	}

	/// <summary>
	/// Adds a level of the current pack to the completed list, or keeps the better star count when it
	/// was completed before.
	/// </summary>
	public void AddCompletedLevel(string levelPath, int stars, int moves, int tries, float time)
	{
		string packID = CurrentPackID;
		List<string> levels = GetCompletedLevels(packID);
		List<int> starList = new List<int>(GetStarList(false, packID));
		int index = levels.IndexOf(levelPath);
		if (index < 0)
		{
			levels.Add(levelPath);
			starList.Add(stars);
		}
		else if (index < starList.Count)
		{
			starList[index] = Mathf.Max(starList[index], stars);
		}

		PlayerPrefs.SetString(completedLevelsKey + packID, string.Join(",", levels.ToArray()));
		PlayerPrefs.SetString(starListKey + packID, string.Join(",", starList.ConvertAll(s => s.ToString()).ToArray()));
		PlayerPrefs.Save();
	}

	public bool IsLevelCleared(int chapter, int level)
	{
		LevelManifestData.ChapterInfo chapterInfo = ChapterManager.instance.GetChapter(chapter);
		return level < chapterInfo.levels.Length && GetCompletedLevels(CurrentPackID).Contains(chapterInfo.levels[level].path);
	}

	/// <summary>
	/// The next level in a chapter opens when this one is cleared. The first level of the next
	/// chapter is available only once it was reached from the menu, that is, once it was completed.
	/// </summary>
	public bool IsNextLevelAvailable(int chapter, int level)
	{
		if (level + 1 < ChapterManager.instance.GetLevelCountInChapter(chapter))
		{
			return IsLevelCleared(chapter, level);
		}
		return chapter + 1 < ChapterManager.instance.Chapters
			&& ChapterManager.instance.GetLevelCountInChapter(chapter + 1) > 0
			&& IsLevelCleared(chapter + 1, 0);
	}

	public string GetLanguage()
	{
		return PlayerPrefs.GetString(languageKey, string.Empty);
	}

	public void SetLanguage(string language)
	{
		PlayerPrefs.SetString(languageKey, language);
		PlayerPrefs.Save();
	}

	public bool GetHasSeenRatePopup()
	{
		return PlayerPrefs.GetInt(ratePopupKey, 0) == 1;
	}

	public void SetHasSeenRatePopup(bool seen)
	{
		PlayerPrefs.SetInt(ratePopupKey, seen ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void ResetClearStreak()
	{
		PlayerPrefs.SetInt(clearStreakKey, 0);
		PlayerPrefs.Save();
	}

	public void ClearAll()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}
}
