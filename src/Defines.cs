/*
 * Holds static global settings and state read across the game: debug flags, reference screen size,
 * level and chapter counts, frame rate, and the current game and UI states.
 */
using UnityEngine;

public class Defines
{
	public enum debugTypes
	{
		none,
		debugText,
		debugMenu,
		genericDebugObject
	}

	public static int version = 15;
	public static bool showDebugText;
	public static bool showDebugMenu;
	public static bool showGenericDebugObjects;
	public static bool testIphoneX;
	public static bool showCharacterGlow;

	public static string iOSAppID = "YOUR_IOS_APP_ID";
	public static string androidAppURL = "market://details?id=YOUR_ANDROID_PACKAGE_ID";

	/// <summary>
	/// Reference resolution 750 × 1334.
	/// </summary>
	public static float originalScreenWidth = 750f;
	public static float originalScreenHeight = 1334f;

	/// <summary>
	/// These counts are set independently; as given, totalLevels equals 5 chapters × 15 levels.
	/// </summary>
	public static int totalLevels = 75;
	public static int totalChapters = 5;
	public static int levelsPerChapters = 15;
	public static int maxStarsPerLevel = 3;

	public static float bgScrollSpeedMultiplier = 1f;

	public static int targetFrameRate = 60;

	/// <summary>
	/// Mutable global state shared by every class that reads it.
	/// </summary>
	public static GameEvents.GameState gameState;
	public static UIEvents.UIState uiState;

	public static bool editMode;

	public static bool showCharacterGlowPlane = true;

	public static bool upsightInitialized;

	public static bool deleteObsoleteRoomParts = true;

    public static bool combineDetails = true;

    public static bool playFirstLevelIntro;

    public static float firstLevelIntroUIDelay = 9.7f;

}
