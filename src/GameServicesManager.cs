/*
 * Wraps Unity's Social API in one lazily created instance. Connect authenticates the local user
 * and stores the result in the static isConnected flag. UnlockAchievement and ShowGameService read
 * that flag, calling Connect first when it is false. Achievements are reported at full progress by
 * id, and ResetAllAchievements reports zero for every id.
 */
using UnityEngine;

/// <summary>
/// Sign-in and achievements through the platform's social API. Each WSAchievements value maps to
/// its id in GPGSWSIds; the chapter achievements are numbered by chapter index.
/// </summary>
public class GameServicesManager
{
	public enum WSAchievements
	{
		chapter1,
		chapter2,
		chapter3,
		chapter4,
		chapter5,
		normalEnding,
		alternateEnding
	}

	/// <summary>
	/// Indexed by the WSAchievements value cast to int, so entries must stay in the enum's order;
	/// for example normalEnding is 5 and picks the sixth id.
	/// </summary>
	private static readonly string[] achievementIds = {
		GPGSWSIds.achievement_complete_chapter_1,
		GPGSWSIds.achievement_complete_chapter_2,
		GPGSWSIds.achievement_complete_chapter_3,
		GPGSWSIds.achievement_complete_chapter_4,
		GPGSWSIds.achievement_complete_chapter_5,
		GPGSWSIds.achievement_complete_the_game_with_normal_ending,
		GPGSWSIds.achievement_complete_the_game_with_alternate_ending
	};

	public static bool isConnected;

	private static GameServicesManager _instance;

	public static GameServicesManager instance {
		get
		{
			if(_instance == null)
				_instance = new GameServicesManager();
			return _instance;
		}
	}

	public void Connect()
	{
		Social.localUser.Authenticate(success => {
			isConnected = success;
			Debug.Log("GameServicesManager :: Connect : " + success);
			// Listeners receive the sign-in result whether it succeeded or failed.
			GameEvents.GameServiceConnectionEvent(success);
		});
	}

	public void UnlockAchievement(WSAchievements achievement)
	{
		if (!isConnected)
		{
			Connect();
		}
		if (!isConnected)
		{
			Debug.Log("GameServicesManager :: not connected, " + achievement + " not reported");
			return;
		}
		string id = achievementIds[(int)achievement];
		Social.ReportProgress(id, 100.0, success => Debug.Log("GameServicesManager :: " + id + " reported : " + success));
	}

	public void ShowGameService()
	{
		if (!isConnected)
		{
			Connect();
		}
		Social.ShowAchievementsUI();
	}

	/// <summary>
	/// Sets the progress of every achievement back to 0.
	/// </summary>
	public static void ResetAllAchievements()
	{
		foreach (string id in achievementIds)
		{
			Social.ReportProgress(id, 0.0, success => Debug.Log("GameServicesManager :: " + id + " reset : " + success));
		}
	}
}
