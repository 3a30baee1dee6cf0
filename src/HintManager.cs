using UnityEngine;

/// <summary>
/// The player's hint count, kept in PlayerPrefs.
/// </summary>
public static class HintManager
{
	private const string hintsKey = "hints";

	public static int GetHints()
	{
		return PlayerPrefs.GetInt(hintsKey, 0);
	}

	/// <summary>
	/// The amount may be negative, to take hints away.
	/// </summary>
	public static void AddHints(int amount)
	{
		int hints = GetHints() + amount;
		PlayerPrefs.SetInt(hintsKey, hints);
		PlayerPrefs.Save();
		GameEvents.HintUpdateEvent(hints);
	}
}
