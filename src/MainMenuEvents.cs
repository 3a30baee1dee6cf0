/*
 * Static hub for main-menu events: each event pairs a delegate, a static event and a raise method
 * that invokes subscribers synchronously only when any exist. MainMenuStateEvent carries an
 * optional duration and a Hashtable of extra data, which is why System.Collections is imported.
 * Several events mirror ones in other hubs, such as BlockInputEvent and the mute events, but they
 * are separate events, so raising one here reaches only subscribers of this class.
 */
using System.Collections;
using UnityEngine;

public class MainMenuEvents : MonoBehaviour
{
	/// <summary>
	/// Menu screens passed through mainMenuStateEvent; None is the value for no screen.
	/// </summary>
	public enum MainMenuState
	{
		headPhonesScreen,
		PressStart,
		ChapterSelect,
		LevelSelect,
		None
	}

	/// <summary>
	/// time defaults to 0 and data to null, so handlers must accept a null Hashtable.
	/// </summary>
	public delegate void MainMenuStateEventHandler (MainMenuState gameState,float time = 0f, Hashtable data = null);
	public static event MainMenuStateEventHandler mainMenuStateEvent;
	public static void MainMenuStateEvent(MainMenuState gameState,float time = 0f, Hashtable data = null)
	{
		if (MainMenuEvents.mainMenuStateEvent != null) {
			MainMenuEvents.mainMenuStateEvent(gameState,time,data);
		}
	}

	public delegate void AllLevelsBuiltEventHandler ();
	public static event AllLevelsBuiltEventHandler allLevelsBuiltEvent;
	public static void AllLevelsBuiltEvent()
	{
		if (MainMenuEvents.allLevelsBuiltEvent != null) {
			MainMenuEvents.allLevelsBuiltEvent();
		}
	}

	public delegate void ClearPlateCollidersEventHandler ();
	public static event ClearPlateCollidersEventHandler clearPlateCollidersEvent;
	public static void ClearPlateCollidersEvent()
	{
		if (MainMenuEvents.clearPlateCollidersEvent != null) {
			MainMenuEvents.clearPlateCollidersEvent();
		}
	}

	public delegate void MergeMeshesEventHandler ();
	public static event MergeMeshesEventHandler mergeMeshesEvent;
	public static void MergeMeshesEvent()
	{
		if (MainMenuEvents.mergeMeshesEvent != null) {
			MainMenuEvents.mergeMeshesEvent();
		}
	}

	public delegate void UpdateWorldScalePlaneEventHandler ();
	public static event UpdateWorldScalePlaneEventHandler updateWorldScalePlaneEvent;
	public static void UpdateWorldScalePlaneEvent()
	{
		if (MainMenuEvents.updateWorldScalePlaneEvent != null) {
			MainMenuEvents.updateWorldScalePlaneEvent();
		}
	}

	/// <summary>
	/// Raised through UpdateFadeCameraEvent, whose name differs in word order from this event
	/// field; time defaults to 0.8.
	/// </summary>
	public delegate void UpdateCameraFadeEventHandler (float targetValue, float time = 0.8f);
	public static event UpdateCameraFadeEventHandler updateCameraFadeEvent;
	public static void UpdateFadeCameraEvent (float targetValue, float time = 0.8f)
	{
		if (MainMenuEvents.updateCameraFadeEvent != null) {
			MainMenuEvents.updateCameraFadeEvent (targetValue, time);
		}
	}

	/// <summary>
	/// Passes both colours and a duration, 0.8 unless given.
	/// </summary>
	public delegate void UpdateCameraSolidFadeEventHandler (Color startColor,Color endColor, float time = 0.8f);
	public static event UpdateCameraSolidFadeEventHandler updateCameraSolidFadeEvent;
	public static void UpdateCameraSolidFadeEvent (Color startColor,Color endColor, float time = 0.8f)
	{
		if (MainMenuEvents.updateCameraSolidFadeEvent != null) {
			MainMenuEvents.updateCameraSolidFadeEvent (startColor, endColor,time);
		}
	}

	/// <summary>
	/// Defaults to a duration of 10 when omitted.
	/// </summary>
	public delegate void ZoomCameraInStartScreenEventHandler (float time = 10f);
	public static event ZoomCameraInStartScreenEventHandler zoomCameraInStartScreenEvent;
	public static void ZoomCameraInStartScreenEvent (float time = 10f)
	{
		if (MainMenuEvents.zoomCameraInStartScreenEvent != null) {
			MainMenuEvents.zoomCameraInStartScreenEvent (time);
		}
	}
	
	/// <summary>
	/// Same 0.8 default duration as the fade events.
	/// </summary>
	public delegate void TransitionToLoadingScreenEventHandler (float time = 0.8f);
	public static event TransitionToLoadingScreenEventHandler transitionToLoadingScreenEvent;
	public static void TransitionToLoadingScreenEvent (float time = 0.8f)
	{
		if (MainMenuEvents.transitionToLoadingScreenEvent != null) {
			MainMenuEvents.transitionToLoadingScreenEvent (time);
		}
	}
	
	/// <summary>
	/// Passes three indices in the order index, indexInChapter, chapter; none is range-checked
	/// here.
	/// </summary>
	public delegate void LevelClickedEventHandler (int index,int indexInChapter,int chapter);
	public static event LevelClickedEventHandler levelClickedEvent;
	public static void LevelClickedEvent (int index,int indexInChapter,int chapter)
	{
		if (MainMenuEvents.levelClickedEvent != null) {
			MainMenuEvents.levelClickedEvent (index,indexInChapter, chapter);
		}
	}
	
	public delegate void NavigationMovedEventHandler ();
	public static event NavigationMovedEventHandler navigationMovedEvent;
	public static void NavigationMovedEvent ()
	{
		if (MainMenuEvents.navigationMovedEvent != null) {
			MainMenuEvents.navigationMovedEvent ();
		}
	}

	public delegate void UiInteractionEventHandler ();
	public static event UiInteractionEventHandler uiInteractionEvent;
	public static void UiInteractionEvent()
	{
		if (MainMenuEvents.uiInteractionEvent != null) {
			MainMenuEvents.uiInteractionEvent();
		}
	}
	
	/// <summary>
	/// Distinct from InputEvents.blockInputEvent: handlers subscribed there are not called when
	/// this one is raised.
	/// </summary>
	public delegate void BlockInputEventHandler (bool isBlocked,string identifier, string message = "none");
	public static event BlockInputEventHandler blockInputEvent;
	/// <summary>
	/// identifier and message both fall back to "none" when omitted.
	/// </summary>
	public static void BlockInputEvent (bool isBlocked,string identifier = "none", string message = "none")
	{
		if (MainMenuEvents.blockInputEvent != null) {
			MainMenuEvents.blockInputEvent (isBlocked, identifier, message);
		}
	}
	
	/// <summary>
	/// Passes the enabled flag straight to handlers.
	/// </summary>
	public delegate void NavigationEnabledEventHandler (bool enabled);
	public static event NavigationEnabledEventHandler navigationEnabledEvent;
	public static void NavigationEnabledEvent (bool enabled)
	{
		if (MainMenuEvents.navigationEnabledEvent != null) {
			MainMenuEvents.navigationEnabledEvent (enabled);
		}
	}
	
	public delegate void MuteMusicEventHandler(bool mute);
	public static event MuteMusicEventHandler muteMusicEvent;
	/// <summary>
	/// Separate from SystemEvents.MuteEvent; raising this does not notify that event's subscribers.
	/// </summary>
	public static void MuteMusicEvent(bool mute)
	{
		if (MainMenuEvents.muteMusicEvent != null) {
			MainMenuEvents.muteMusicEvent(mute);
		}
	}
	
	public delegate void MuteSFXEventHandler(bool mute);
	public static event MuteSFXEventHandler muteSFXEvent;
	/// <summary>
	/// Independent of muteMusicEvent, so music and effects mute flags travel on different events.
	/// </summary>
	public static void MuteSFXEvent(bool mute)
	{
		if (MainMenuEvents.muteSFXEvent != null) {
			MainMenuEvents.muteSFXEvent(mute);
		}
	}
}
