/*
 * Static publish–subscribe hubs for game, UI and store notifications: each event pairs a delegate
 * type, a static event and a static raise method that invokes the handlers only when at least one
 * is subscribed, synchronously on the calling thread. GameStateEvent and UIStateEvent first store
 * the new state in Defines, so handlers and later readers see the current value. The classes
 * derive from MonoBehaviour, yet every event and raise method is static, so no instance is needed
 * to raise or subscribe. A static event keeps each subscriber referenced until it unsubscribes.
 */
using System;
using UnityEngine;

/// <summary>
/// Holds gameplay events; subscribers attach with += on the static event and detach with -= when
/// they are destroyed, or the event keeps calling them.
/// </summary>
public class GameEvents : MonoBehaviour
{
	/// <summary>
	/// Value passed through gameStateEvent and stored in Defines.gameState by GameStateEvent.
	/// </summary>
	public enum GameState
	{
		Playing,
		Paused,
		Cinematic,
		InResultScreen,
		EditMode,
		PuzzleMode,
		Solved
	}
	public delegate void GameStateEventHandler (GameState gameState);
	/// <summary>
	/// A multicast event: handlers run in the order they subscribed, and an exception in one stops
	/// the rest from running.
	/// </summary>
	public static event GameStateEventHandler gameStateEvent;
	public static void GameStateEvent (GameState gameState)
	{
		// The state is written before notifying, so a handler that reads Defines.gameState already
		// sees the new value.
		Defines.gameState = gameState;
		
		// The null check means raising with no subscribers does nothing instead of throwing.
		if (GameEvents.gameStateEvent != null) {
			GameEvents.gameStateEvent (gameState);
		}
	}
	
	/// <summary>
	/// uniqueId defaults to -1 when a caller omits it; the raise method always passes the value
	/// explicitly, so handlers get the caller's value or -1.
	/// </summary>
	public delegate void ProximityTriggerEventHandler (ItemData.Type type,int itemId,int uniqueId=-1);
	public static event ProximityTriggerEventHandler proximityTriggerEvent;
	public static void ProximityTriggerEvent (ItemData.Type type,int itemId,int uniqueId=-1)
	{
		if (GameEvents.proximityTriggerEvent != null) {
			GameEvents.proximityTriggerEvent (type,itemId,uniqueId);
		}
	}
	
	/// <summary>
	/// Carries the button id together with a WallData.State for the door.
	/// </summary>
	public delegate void ButtonTriggerEventHandler (int buttonId,WallData.State doorState);
	public static event ButtonTriggerEventHandler buttonTriggerEvent;
	public static void ButtonTriggerEvent (int buttonId,WallData.State doorState)
	{
		if (GameEvents.buttonTriggerEvent != null) {
			GameEvents.buttonTriggerEvent (buttonId,doorState);
		}
	}
	
	/// <summary>
	/// Takes no arguments; subscribers react only to the fact that it was raised.
	/// </summary>
	public delegate void ClearConnectionsEventHandler ();
	public static event ClearConnectionsEventHandler clearConnectionsEvent;
	public static void ClearConnectionsEvent ()
	{
		if (GameEvents.clearConnectionsEvent != null) {
			GameEvents.clearConnectionsEvent ();
		}
	}
	
	/// <summary>
	/// Raised independently of clearConnectionsEvent; raising one does not raise the other.
	/// </summary>
	public delegate void RebuildConnectionsEventHandler ();
	public static event RebuildConnectionsEventHandler rebuildConnectionsEvent;
	public static void RebuildConnectionsEvent ()
	{
		if (GameEvents.rebuildConnectionsEvent != null) {
			GameEvents.rebuildConnectionsEvent ();
		}
	}
	
	public delegate void ExitReachedEventHandler ();
	public static event ExitReachedEventHandler exitReachedEvent;
	public static void ExitReachedEvent ()
	{
		if (GameEvents.exitReachedEvent != null) {
			GameEvents.exitReachedEvent ();
		}
	}
	
	public delegate void ExitSwirlAddedEventHandler ();
	public static event ExitSwirlAddedEventHandler exitSwirlAddedEvent;
	public static void ExitSwirlAddedEvent ()
	{
		if (GameEvents.exitSwirlAddedEvent != null) {
			GameEvents.exitSwirlAddedEvent ();
		}
	}
	
	public delegate void LevelCompleteEventHandler ();
	public static event LevelCompleteEventHandler levelCompleteEvent;
	public static void LevelCompleteEvent ()
	{
		if (GameEvents.levelCompleteEvent != null) {
			GameEvents.levelCompleteEvent ();
		}
	}

	/// <summary>
	/// Both flags default to false, so a bare RegisterMoveEvent() passes reset=false and
	/// atExit=false.
	/// </summary>
	public delegate void RegisterMoveEventHandler (bool reset = false, bool atExit = false);
	public static event RegisterMoveEventHandler registerMoveEvent;
	public static void RegisterMoveEvent (bool reset = false,bool atExit = false)
	{
		if (GameEvents.registerMoveEvent != null) {
			GameEvents.registerMoveEvent (reset,atExit);
		}
	}
	
	public delegate void UndoMoveEventHandler ();
	public static event UndoMoveEventHandler undoMoveEvent;
	public static void UndoMoveEvent ()
	{
		if (GameEvents.undoMoveEvent != null) {
			GameEvents.undoMoveEvent ();
		}
	}
	
	/// <summary>
	/// Passes a move count as a plain int, with no range check here.
	/// </summary>
	public delegate void AddMovesEventHandler (int moves);
	public static event AddMovesEventHandler addMovesEvent;
	public static void AddMovesEvent (int moves)
	{
		if (GameEvents.addMovesEvent != null) {
			GameEvents.addMovesEvent (moves);
		}
	}
	
	/// <summary>
	/// Argument order here is itemId then type, the reverse of ProximityTriggerEvent.
	/// </summary>
	public delegate void ItemAddedEventHandler (int itemId, ItemData.Type type);
	public static event ItemAddedEventHandler itemAddedEvent;
	public static void ItemAddedEvent (int itemId, ItemData.Type type)
	{
		if (GameEvents.itemAddedEvent != null) {
			GameEvents.itemAddedEvent (itemId, type);
		}
	}

	public delegate void AllItemsAddedEventHandler ();
	public static event AllItemsAddedEventHandler allItemsAddedEvent;
	public static void AllItemsAddedEvent ()
	{
		if (GameEvents.allItemsAddedEvent != null) {
			GameEvents.allItemsAddedEvent ();
		}
	}
	
	/// <summary>
	/// canceled defaults to false, so callers must pass true explicitly to report a cancelled
	/// pickup.
	/// </summary>
	public delegate void ItemPickupEventHandler (int itemId, ItemData.Type type, bool canceled = false);
	public static event ItemPickupEventHandler itemPickupEvent;
	public static void ItemPickupEvent (int itemId, ItemData.Type type, bool canceled = false)
	{
		if (GameEvents.itemPickupEvent != null) {
			GameEvents.itemPickupEvent (itemId, type, canceled);
		}
	}
	
	public delegate void CharacterSpawnEventHandler (Room room);
	public static event CharacterSpawnEventHandler characterSpawnEvent;
	public static void CharacterSpawnEvent (Room room)
	{	
		if (GameEvents.characterSpawnEvent != null) {
			GameEvents.characterSpawnEvent (room);
		}
	}
	
	public delegate void OnCharacterMoveEventHandler (Room room);
	public static event OnCharacterMoveEventHandler onCharacterMoveEvent;
	public static void OnCharacterMoveEvent (Room room)
	{
		if (GameEvents.onCharacterMoveEvent != null) {
			GameEvents.onCharacterMoveEvent (room);
		}
	}

	public delegate void OnCharacterMoveCompleteEventHandler (Room room);
	public static event OnCharacterMoveCompleteEventHandler onCharacterMoveCompleteEvent;
	public static void OnCharacterMoveCompleteEvent (Room room)
	{	
		if (GameEvents.onCharacterMoveCompleteEvent != null) {
			GameEvents.onCharacterMoveCompleteEvent (room);
		}
	}
	
	/// <summary>
	/// Passes two rooms in order, fromRoom first and toRoom second.
	/// </summary>
	public delegate void OnPathFoundEventHandler (Room fromRoom, Room toRoom);
	public static event OnPathFoundEventHandler onPathFoundEvent;
	public static void OnPathFoundEvent (Room fromRoom, Room toRoom)
	{
		if (GameEvents.onPathFoundEvent != null) {
			GameEvents.onPathFoundEvent (fromRoom, toRoom);
		}
	}
	
	/// <summary>
	/// wrap defaults to false when omitted.
	/// </summary>
	public delegate void OnRoomMoveEventHandler (Room room,bool wrap = false);
	public static event OnRoomMoveEventHandler onRoomMoveEvent;
	public static void OnRoomMoveEvent (Room room,bool wrap = false)
	{
		if (GameEvents.onRoomMoveEvent != null) {
			GameEvents.onRoomMoveEvent (room,wrap);
		}
	}
	
	public delegate void OnRoomWillWrapEventHandler ();
	public static event OnRoomWillWrapEventHandler onRoomWillWrapEvent;
	public static void OnRoomWillWrapEvent ()
	{
		if (GameEvents.onRoomWillWrapEvent != null) {
			GameEvents.onRoomWillWrapEvent ();
		}
	}
	
	public delegate void OnRoomGotNewPosEventHandler (Room room, RoomPos pos);
	public static event OnRoomGotNewPosEventHandler onRoomGotNewPosEvent;
	public static void OnRoomGotNewPosEvent (Room room, RoomPos pos)
	{
		if (GameEvents.onRoomGotNewPosEvent != null) {
			GameEvents.onRoomGotNewPosEvent (room, pos);
		}
	}
	
	/// <summary>
	/// Carries a column index and an InputManager.Direction; the index is not checked here.
	/// </summary>
	public delegate void OnColMovedEventHandler (int col,InputManager.Direction direction);
	public static event OnColMovedEventHandler onColMovedEvent;
	public static void OnColMovedEvent (int col,InputManager.Direction direction)
	{
		if (GameEvents.onColMovedEvent != null) {
			GameEvents.onColMovedEvent (col, direction);
		}
	}
	
	public delegate void OnRowMovedEventHandler (int row,InputManager.Direction direction);
	public static event OnRowMovedEventHandler onRowMovedEvent;
	public static void OnRowMovedEvent (int row,InputManager.Direction direction)
	{
		if (GameEvents.onRowMovedEvent != null) {
			GameEvents.onRowMovedEvent (row, direction);
		}
	}
	
	/// <summary>
	/// Parameter order is moves, atExit, reset, which differs from RegisterMoveEvent's reset,
	/// atExit; positional callers must match this order.
	/// </summary>
	public delegate void OnMovesUpdatedEventHandler (int moves,bool atExit = false, bool reset = false);
	public static event OnMovesUpdatedEventHandler onMovesUpdatedEvent;
	public static void OnMovesUpdatedEvent (int moves,bool atExit = false, bool reset = false)
	{
		if (GameEvents.onMovesUpdatedEvent != null) {
			GameEvents.onMovesUpdatedEvent (moves,atExit,reset);
		}
	}
	
	public delegate void CharacterAtExitEventHandler ();
	public static event CharacterAtExitEventHandler characterAtExitEvent;
	public static void CharacterAtExitEvent ()
	{
		if (GameEvents.characterAtExitEvent != null) {
			GameEvents.characterAtExitEvent ();
		}
	}
	

	public delegate void OnAllRoomsShownEventHandler();
	public static event OnAllRoomsShownEventHandler onAllRoomsShownEvent;
	public static void OnAllRoomsShownEvent()
	{
		if (GameEvents.onAllRoomsShownEvent != null) {
			GameEvents.onAllRoomsShownEvent();
		}
	}
	
	// EditMode Events

	public delegate void EditorPropertyEventHandler(bool show);
	/// <summary>
	/// Edit-mode event; show is passed straight through to handlers.
	/// </summary>
	public static event EditorPropertyEventHandler editorPropertyEvent;
	public static void EditorPropertyEvent(bool show)
	{
		if (GameEvents.editorPropertyEvent != null) {
			GameEvents.editorPropertyEvent(show);
		}
	}

	public delegate void SaveLevelEventHandler();
	/// <summary>
	/// The event field is named saveLevelEventHandler, so subscribers attach to that name while
	/// raising goes through SaveLevelEvent.
	/// </summary>
	public static event SaveLevelEventHandler saveLevelEventHandler;
	public static void SaveLevelEvent()
	{
		if(GameEvents.saveLevelEventHandler != null)
		{
			GameEvents.saveLevelEventHandler();
		}
	}

	public delegate void TriggerCharacterSwayEventHandler(Vector2 offset);
	/// <summary>
	/// Passes a Vector2 offset through unchanged to each handler.
	/// </summary>
	public static event TriggerCharacterSwayEventHandler triggerCharacterSwayEventHandler;
	public static void TriggerCharacterSwayEvent(Vector2 offset)
	{
		if(GameEvents.triggerCharacterSwayEventHandler != null)
		{
			GameEvents.triggerCharacterSwayEventHandler(offset);
		}
	}

	public delegate void TriggerCharacterWrapEventHandler();
	/// <summary>
	/// The event name ends in EventHandler, as with the sway and ponytail events; subscribe to the
	/// field, raise via the method.
	/// </summary>
	public static event TriggerCharacterWrapEventHandler triggerCharacterWrapEventHandler;
	public static void TriggerCharacterWrapEvent()
	{
		if(GameEvents.triggerCharacterWrapEventHandler != null)
		{
			GameEvents.triggerCharacterWrapEventHandler();
		}
	}

	public delegate void EnablePonyTailEventHandler(bool enabled = true);
	/// <summary>
	/// enabled defaults to true, so a bare call enables and disabling needs an explicit false.
	/// </summary>
	public static event EnablePonyTailEventHandler enablePonyTailEventHandler;
	public static void EnablePonyTailEvent(bool enabled = true)
	{
		if(GameEvents.enablePonyTailEventHandler != null)
		{
			GameEvents.enablePonyTailEventHandler(enabled);
		}
	}

	/// <summary>
	/// Passes the total hint count, not a change in the count.
	/// </summary>
	public delegate void HintUpdateEventHandler(int totalHints);
	public static event HintUpdateEventHandler hintUpdateEvent;
	public static void HintUpdateEvent(int totalHints)
	{
		if(GameEvents.hintUpdateEvent != null)
		{
			GameEvents.hintUpdateEvent(totalHints);
		}
	}

	public delegate void CancelActionEventHandler();
	public static event CancelActionEventHandler cancelActionEvent;
	public static void CancelActionEvent()
	{
		if(GameEvents.cancelActionEvent != null)
		{
			GameEvents.cancelActionEvent();
		}
	}

	public delegate void EscapePressedEventHandler();
	public static event EscapePressedEventHandler escapePressedEvent;
	public static void EscapePressedEvent()
	{
		if(GameEvents.escapePressedEvent != null)
		{
			GameEvents.escapePressedEvent();
		}
	}

	public delegate void MenuPressedEventHandler();
	public static event MenuPressedEventHandler menuPressedEvent;
	public static void MenuPressedEvent()
	{
		if(GameEvents.menuPressedEvent != null)
		{
			GameEvents.menuPressedEvent();
		}
	}

	/// <summary>
	/// Passes a single connected flag to each handler.
	/// </summary>
	public delegate void GameServiceConnectionEventHandler(bool connected);
	public static event GameServiceConnectionEventHandler gameServiceConnectionEvent;
	public static void GameServiceConnectionEvent(bool connected)
	{
		if(GameEvents.gameServiceConnectionEvent != null)
		{
			GameEvents.gameServiceConnectionEvent(connected);
		}
	}
}


/// <summary>
/// Holds UI events; UIStateEvent stores the state in Defines before notifying.
/// </summary>
public class UIEvents : MonoBehaviour
{
	/// <summary>
	/// Lowercase values are used as they stand; none is the value for no UI showing.
	/// </summary>
	public enum UIState
	{
		hudShowing,
		editModeShowing,
		pauseMenuShowing,
		resultScreenShowing,
		hintShowing,
		none
	}
	
	
	public delegate void UIStateEventHandler (UIState uiState);
	public static event UIStateEventHandler uiStateEvent;
	public static void UIStateEvent (UIState uiState)
	{
		// Written before handlers run, so Defines.uiState already holds the new state inside them.
		Defines.uiState = uiState;
		
		if (UIEvents.uiStateEvent != null) {
			UIEvents.uiStateEvent (uiState);
		}
	}

	public delegate void ShowPopupEventHandler (PopupData data);
	public static event ShowPopupEventHandler showPopupEvent;
	/// <summary>
	/// Hands the same PopupData reference to every handler.
	/// </summary>
	public static void ShowPopupEvent (PopupData data)
	{
		if (UIEvents.showPopupEvent != null) {
			UIEvents.showPopupEvent (data);
		}
	}
}

/// <summary>
/// Purchase lifecycle events with no arguments; handlers learn only which stage was reached.
/// </summary>
public class StoreEvents : MonoBehaviour
{
	public delegate void StartPurchaseEventHandler ();
	public static event StartPurchaseEventHandler startPurchaseEvent;
	public static void StartPurchaseEvent ()
	{
		if (StoreEvents.startPurchaseEvent != null) {
			StoreEvents.startPurchaseEvent ();
		}
	}
	
	public delegate void PurchaseCompleteEventHandler ();
	public static event PurchaseCompleteEventHandler purchaseCompleteEvent;
	public static void PurchaseCompleteEvent ()
	{
		if (StoreEvents.purchaseCompleteEvent != null) {
			StoreEvents.purchaseCompleteEvent ();
		}
	}
	
	public delegate void PurchaseEndedEventHandler ();
	public static event PurchaseEndedEventHandler purchaseEndedEvent;
	public static void PurchaseEndedEvent ()
	{
		if (StoreEvents.purchaseEndedEvent != null) {
			StoreEvents.purchaseEndedEvent ();
		}
	}
}
