/*
 * Static hub for application-level events such as level loading, saving, audio, quality, language
 * and service connectivity. Each raise method checks for subscribers and invokes them
 * synchronously with the arguments it received, filling in declared defaults for omitted ones.
 * Nothing is stored here; the hub only relays values between whoever raises and whoever
 * subscribes.
 */
using UnityEngine;

public class SystemEvents : MonoBehaviour
{
	/// <summary>
	/// Stage reported by levelLoadEvent along with an optional level name.
	/// </summary>
	public enum LevelLoadEventType
	{
		Started,
		Completed,
		Failed,
		Created
	}

	/// <summary>
	/// name defaults to an empty string when the caller omits it.
	/// </summary>
	public delegate void LevelLoadEventHandler (LevelLoadEventType type,string name = "");
	public static event LevelLoadEventHandler levelLoadEvent;
	public static void LevelLoadEvent (LevelLoadEventType type,string name = "")
	{
		if (SystemEvents.levelLoadEvent != null) {
			SystemEvents.levelLoadEvent (type, name);
		}
	}
	
	public delegate void LevelUnloadEventHandler ();
	public static event LevelUnloadEventHandler levelUnloadEvent;
	public static void LevelUnloadEvent ()
	{
		if (SystemEvents.levelUnloadEvent != null) {
			SystemEvents.levelUnloadEvent ();
		}
	}
	
	
	public delegate void LevelResetEventHandler ();
	public static event LevelResetEventHandler levelResetEvent;
	public static void LevelResetEvent ()
	{
		if (SystemEvents.levelResetEvent != null) {
			SystemEvents.levelResetEvent ();
		}
	}
	
	/// <summary>
	/// Carries no level data; handlers decide which level counts as next.
	/// </summary>
	public delegate void NextLevelEventHandler ();
	public static event NextLevelEventHandler nextLevelEvent;
	public static void NextLevelEvent ()
	{
		if (SystemEvents.nextLevelEvent != null) {
			SystemEvents.nextLevelEvent ();
		}
	}
	
	public delegate void PreviouseLevelEventHandler ();
	/// <summary>
	/// The event name is spelled previouseLevelEvent; subscribers must use that spelling.
	/// </summary>
	public static event PreviouseLevelEventHandler previouseLevelEvent;
	public static void PreviouseLevelEvent ()
	{
		if (SystemEvents.previouseLevelEvent != null) {
			SystemEvents.previouseLevelEvent ();
		}
	}
	
	public delegate void LoadLevelEventHandler (int chapter, int level);
	public static event LoadLevelEventHandler loadLevelEvent;
	/// <summary>
	/// Passes chapter first and level second; neither is checked here.
	/// </summary>
	public static void LoadLevelEvent (int chapter, int level)
	{
		if (SystemEvents.loadLevelEvent != null) {
			SystemEvents.loadLevelEvent (chapter, level);
		}
	}
	
	public delegate void SendAnalyticsDataEventHandler ();
	public static event SendAnalyticsDataEventHandler sendAnalyticsDataEvent;
	public static void SendAnalyticsDataEvent ()
	{
		if (SystemEvents.sendAnalyticsDataEvent != null) {
			SystemEvents.sendAnalyticsDataEvent ();
		}
	}
	
	
	public delegate void SaveLevelDataEventHandler ();
	public static event SaveLevelDataEventHandler saveLevelDataEvent;
	public static void SaveLevelDataEvent ()
	{
		if (SystemEvents.saveLevelDataEvent != null) {
			SystemEvents.saveLevelDataEvent ();
		}
	}
	
	public delegate void SaveReplayDataEventHandler ();
	public static event SaveReplayDataEventHandler saveReplayDataEvent;
	/// <summary>
	/// No arguments; handlers obtain whatever replay data they save themselves.
	/// </summary>
	public static void SaveReplayDataEvent ()
	{
		if (SystemEvents.saveReplayDataEvent != null) {
			SystemEvents.saveReplayDataEvent ();
		}
	}
	
	/// <summary>
	/// Uses Unity's DeviceOrientation value as given by the caller.
	/// </summary>
	public delegate void OrientationChangeEventHandler (DeviceOrientation orientation);
	public static event OrientationChangeEventHandler orientationChangeEvent;
	public static void OrientationChangeEvent (DeviceOrientation orientation)
	{
		if (SystemEvents.orientationChangeEvent != null) {
			SystemEvents.orientationChangeEvent (orientation);
		}
	}
	
	public delegate void MusicVolumeChangeEventHandler (float volume);
	public static event MusicVolumeChangeEventHandler musicVolumeChangeEvent;
	/// <summary>
	/// Passes the volume float unchanged, with no clamping here.
	/// </summary>
	public static void MusicVolumeChangeEvent (float volume)
	{
		if (SystemEvents.musicVolumeChangeEvent != null) {
			SystemEvents.musicVolumeChangeEvent (volume);
		}
	}
	
	public delegate void EffectsVolumeChangeEventHandler (float volume);
	public static event EffectsVolumeChangeEventHandler effectsVolumeChangeEvent;
	/// <summary>
	/// Separate from musicVolumeChangeEvent, so effects and music volume reach different
	/// subscribers.
	/// </summary>
	public static void EffectsVolumeChangeEvent (float volume)
	{
		if (SystemEvents.effectsVolumeChangeEvent != null) {
			SystemEvents.effectsVolumeChangeEvent (volume);
		}
	}

	/// <summary>
	/// With no arguments this raises mute=false for SoundManager.AudioType.all, so a bare call
	/// means unmute everything.
	/// </summary>
	public delegate void MuteEventHandler (bool mute = false, SoundManager.AudioType audioType = SoundManager.AudioType.all);
	public static event MuteEventHandler muteEvent;
	public static void MuteEvent (bool mute = false, SoundManager.AudioType audioType = SoundManager.AudioType.all)
	{
		if (SystemEvents.muteEvent != null) {
			SystemEvents.muteEvent (mute,audioType);
		}
	}

	/// <summary>
	/// highQuality defaults to false, so a bare QualityEvent() requests the lower setting.
	/// </summary>
	public delegate void QualityEventHandler (bool highQuality = false);
	public static event QualityEventHandler qualityEvent;
	public static void QualityEvent (bool highQuality = false)
	{
		if (SystemEvents.qualityEvent != null) {
			SystemEvents.qualityEvent (highQuality);
		}
	}
	
	public delegate void DebugModeChangedEventHandler (Defines.debugTypes type,bool enabled);
	public static event DebugModeChangedEventHandler debugModeChangedEvent;
	/// <summary>
	/// Passes a Defines.debugTypes value and whether it is now enabled.
	/// </summary>
	public static void DebugModeChangedEvent (Defines.debugTypes type,bool enabled)
	{
		if (SystemEvents.debugModeChangedEvent != null) {
			SystemEvents.debugModeChangedEvent (type, enabled);
		}
	}
	
	public delegate void ChangeLanguageEventHandler (string language);
	public static event ChangeLanguageEventHandler changeLanguageEvent;
	/// <summary>
	/// Raising this does not raise languageChangedEvent; that one must be raised on its own.
	/// </summary>
	public static void ChangeLanguageEvent (string language)
	{
		if (SystemEvents.changeLanguageEvent != null) {
			SystemEvents.changeLanguageEvent (language);
		}
	}
	
	public delegate void LanguageChangedEventHandler ();
	public static event LanguageChangedEventHandler languageChangedEvent;
	/// <summary>
	/// No arguments, so handlers read the current language from elsewhere.
	/// </summary>
	public static void LanguageChangedEvent ()
	{
		if (SystemEvents.languageChangedEvent != null) {
			SystemEvents.languageChangedEvent ();
		}
	}
	
	public delegate void PurchaseSystemEventHandler (bool ready);
	public static event PurchaseSystemEventHandler purchaseSystemEvent;
	/// <summary>
	/// ready is passed through as given, true or false.
	/// </summary>
	public static void PurchaseSystemEvent (bool ready)
	{
		if (SystemEvents.purchaseSystemEvent != null) {
			SystemEvents.purchaseSystemEvent (ready);
		}
	}

	public delegate void CloudServiceConnectionEventHandler (bool connected);
	public static event CloudServiceConnectionEventHandler cloudServiceConnectionEvent;
	/// <summary>
	/// Distinct from GameEvents.gameServiceConnectionEvent; each event reaches only its own
	/// subscribers.
	/// </summary>
	public static void CloudServiceConnectionEvent (bool connected)
	{
		if (SystemEvents.cloudServiceConnectionEvent != null) {
			SystemEvents.cloudServiceConnectionEvent (connected);
		}
	}
}
