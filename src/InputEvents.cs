/*
 * Static input event hub: each raise method null-checks its event and invokes subscribers
 * synchronously with the room and flags it was given. Default arguments supply the omitted flags
 * and strings.
 */
using UnityEngine;

public class InputEvents : MonoBehaviour
{
	/// <summary>
	/// Both flags default to false, so DragEvent(room) reports neither dragging nor flicked.
	/// </summary>
	public delegate void DragEventHandler (Room target, bool isDragging = false, bool flicked = false);
	public static event DragEventHandler dragEvent;
	public static void DragEvent (Room target, bool isDragging = false, bool flicked = false)
	{
		if (InputEvents.dragEvent != null) {
			InputEvents.dragEvent (target, isDragging, flicked);
		}
	}

	public delegate void UndoDragEventHandler ();
	public static event UndoDragEventHandler undoDragEvent;
	public static void UndoDragEvent ()
	{
		if (InputEvents.undoDragEvent != null) {
			InputEvents.undoDragEvent ();
		}
	}
	
	public delegate void RoomClickedEventHandler (Room room);
	public static event RoomClickedEventHandler roomClickedEvent;
	/// <summary>
	/// Passes the clicked room as given, null included.
	/// </summary>
	public static void RoomClickedEvent (Room room)
	{
		if (InputEvents.roomClickedEvent != null) {
			InputEvents.roomClickedEvent (room);
		}
	}
	
	public delegate void UndoCharacterMoveEventHandler (Room room);
	public static event UndoCharacterMoveEventHandler undoCharacterMoveEvent;
	public static void UndoCharacterMoveEvent (Room room)
	{
		if (InputEvents.undoCharacterMoveEvent != null) {
			InputEvents.undoCharacterMoveEvent (room);
		}
	}
	
	/// <summary>
	/// The delegate's identifier has no default, but the raise method supplies "none", so omitted
	/// identifiers reach handlers as "none".
	/// </summary>
	public delegate void BlockInputEventHandler (bool isBlocked,string identifier, string message = "none");
	public static event BlockInputEventHandler blockInputEvent;
	public static void BlockInputEvent (bool isBlocked,string identifier = "none", string message = "none")
	{
		if (InputEvents.blockInputEvent != null) {
			InputEvents.blockInputEvent (isBlocked, identifier, message);
		}
	}
}
