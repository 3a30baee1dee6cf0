using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

/// <summary>
/// Turns touch or mouse input in a level into room taps and row or column drags, and keeps a named
/// set of input blockers that stop room input while any remain. Direction is the edge a room
/// wrapped past when a row or column was slid; it is saved in replays, so its members keep their
/// order.
/// </summary>
public class InputManager : MonoBehaviour
{
	public enum Direction
	{
		None,
		Left,
		Right,
		Up,
		Down
	}

	public RoomManager roomManager;

	// Pixels the pointer must travel before a press becomes a drag, as in the menu.
	public float dragThreshold = 20f;

	// A drag released within this many seconds is a flick, which pushes the row or column on by a
	// cell even when it moved less than half of one.
	public float flickTime = 0.25f;

	Hashtable blockers = new Hashtable();

	bool mouseIsDown;
	bool moved;
	bool movedX;
	float pressTime;
	float cellPixels;
	Vector3 startMousePos;
	Room pressedRoom;
	Room[] dragRooms;

	private void OnEnable()
	{
		InputEvents.blockInputEvent += HandleBlockInputEvent;
	}

	private void OnDisable()
	{
		InputEvents.blockInputEvent -= HandleBlockInputEvent;
	}

	void HandleBlockInputEvent(bool isBlocked, string identifier, string message)
	{
		if (isBlocked)
		{
			blockers[identifier] = message;
		}
		else if (identifier.ToLower() == "all")
		{
			// "all" in any case clears every blocker at once.
			blockers.Clear();
		}
		else
		{
			blockers.Remove(identifier);
		}
	}

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GameEvents.EscapePressedEvent();
		}

		int touches = Input.touchCount;
		Vector3 mousePos = touches > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
		bool pressed = touches > 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetMouseButtonDown(0);
		bool released = touches > 0 && Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetMouseButtonUp(0);

		// A tap while an exit or cube animation may be skipped skips it.
		if (pressed && blockers["CancelableBlocker"] != null)
		{
			GameEvents.CancelActionEvent();
			return;
		}

		// A blocker arriving mid-drag ends the drag without a release, as in the menu. UIManager's
		// blocker keeps taps and drags off the rooms in the editor, the pause menu and the result
		// screen.
		if (blockers.Count > 0)
		{
			mouseIsDown = false;
			return;
		}

		if (pressed && !EventSystem.current.IsPointerOverGameObject())
		{
			pressedRoom = RoomAt(mousePos);
			mouseIsDown = pressedRoom != null;
			moved = false;
			startMousePos = mousePos;
			pressTime = Time.unscaledTime;
		}

		if (!mouseIsDown)
		{
			return;
		}

		Vector3 drag = mousePos - startMousePos;
		if (!moved && (Mathf.Abs(drag.x) > dragThreshold || Mathf.Abs(drag.y) > dragThreshold))
		{
			// The dominant axis picks the row or the column, and stays fixed for the drag.
			moved = true;
			movedX = Mathf.Abs(drag.x) > Mathf.Abs(drag.y);
			dragRooms = movedX ? roomManager.GetRow(pressedRoom.Position.row) : roomManager.GetColumn(pressedRoom.Position.col);
			cellPixels = CellPixels(pressedRoom);
		}

		if (moved)
		{
			float offset = (movedX ? drag.x : drag.y) / cellPixels;
			foreach (Room room in dragRooms)
			{
				room.Move(movedX ? new Vector2(offset, 0f) : new Vector2(0f, offset));
			}
			InputEvents.DragEvent(pressedRoom, true);
		}

		if (released)
		{
			mouseIsDown = false;
			if (moved)
			{
				InputEvents.DragEvent(pressedRoom, false, Time.unscaledTime - pressTime <= flickTime);
			}
			else if (RoomAt(mousePos) == pressedRoom)
			{
				InputEvents.RoomClickedEvent(pressedRoom);
			}
		}
	}

	Room RoomAt(Vector3 screenPos)
	{
		RaycastHit hit;
		if (Physics.Raycast(Camera.main.ScreenPointToRay(screenPos), out hit))
		{
			return hit.collider.GetComponent<Room>();
		}
		return null;
	}

	/// <summary>
	/// How many screen pixels one grid step spans, so a drag is measured in cells.
	/// </summary>
	float CellPixels(Room room)
	{
		Vector3 origin = room.transform.position;
		float step = Room.roomSize + Room.roomPadding;
		Vector3 a = Camera.main.WorldToScreenPoint(origin);
		Vector3 b = Camera.main.WorldToScreenPoint(origin + new Vector3(step, step, 0f));
		return movedX ? Mathf.Abs(b.x - a.x) : Mathf.Abs(b.y - a.y);
	}
}
