/*
 * Owns the grid of rooms, stored by column and row in an ArrayMap, and coordinates their
 * lifecycle. Init sizes the grid and blocks input. AddRoom builds and shows each room, and
 * OnRoomShowCompleteEvent counts reports until every room has been shown before building
 * connections and unblocking input. After a drag, position reports are counted the same way, and
 * UpdateRooms re-indexes rooms by their stored positions. Row holders rotate around Y between edit
 * and puzzle modes, and reaching the exit hides rooms in a staggered sequence.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class RoomManager : MonoBehaviour
{
	public GameObject roomPrefab;
	public Transform[] roomHolders;
	[HideInInspector]
	public ArrayMap<Room> rooms;
	[HideInInspector]
	public int width;
	[HideInInspector]
	public int height;

	public AnimationCurve hideCurve;

	private int roomPosUpdateCount = 0;
	private int roomShowCompleteCount = 0;
	private bool undoMoveRoom = false;

	[NonSerialized]
	public bool canUpdateConnection = false;

	private bool isFlipped = false;
	
	public void Init(int width, int height)
	{
		this.width = width;
		this.height = height;

		// Re-initialising over an existing grid destroys the old rooms first.
		if(rooms != null)
		if(rooms.Length > 0)
		{
			Debug.Log("Rooms already exist: " + rooms.Length);
			Destroy();
		}

		// Input stays blocked under the RoomManagerShow key until OnRoomShowCompleteEvent has
		// counted every room.
		InputEvents.BlockInputEvent(true, "RoomManagerShow", "Init");
		rooms = new ArrayMap<Room>(width, height);
		CenterHolder(height, width);
		// Set unflipped instantly, so no tween runs and FlipComplete is not called during setup.
		FlipHolder(false, true);
	}

	public void Destroy()
	{
		if(rooms != null)
		if(rooms.Length > 0)
		{
			foreach(Room room in rooms)
			{
				if(room != null)
					room.Destroy();
			}
		}

		rooms = null;
	}

	private void OnEnable()
	{
		SystemEvents.levelLoadEvent += HandleLevelLoadEvent;
		GameEvents.onRoomWillWrapEvent += HandleRoomWillWrapEvent;
		GameEvents.onRoomGotNewPosEvent += HandleRoomGotNewPosEvent;
		InputEvents.dragEvent += HandleDragEvent;
		InputEvents.undoDragEvent += HandleUndoDragEvent;
		GameEvents.exitReachedEvent += OnExitReachedEvent;
		GameEvents.gameStateEvent += OnGameStateChanged;
	}
	private void OnDisable()
	{
		SystemEvents.levelLoadEvent -= HandleLevelLoadEvent;
		GameEvents.onRoomWillWrapEvent -= HandleRoomWillWrapEvent;
		GameEvents.onRoomGotNewPosEvent -= HandleRoomGotNewPosEvent;
		InputEvents.dragEvent -= HandleDragEvent;
		InputEvents.undoDragEvent -= HandleUndoDragEvent;
		GameEvents.exitReachedEvent -= OnExitReachedEvent;
		GameEvents.gameStateEvent -= OnGameStateChanged;
	}

	private void HandleLevelLoadEvent(SystemEvents.LevelLoadEventType type, string name)
	{
		// Only the Completed phase acts; the show counter and connection flag reset so the next
		// round of show reports counts from zero.
		if(type == SystemEvents.LevelLoadEventType.Completed)
		{
			roomShowCompleteCount = 0;
			canUpdateConnection = false;
			UpdateRooms();
			UpdateItems();
		}
	}

	private void HandleRoomWillWrapEvent()
	{
		// Waits 0.3 s, then registers the move, or undoes it if an undo drag was flagged in the
		// meantime.
		StartCoroutine(WaitWithRegisterRoomMove(0.3f));
	}

	IEnumerator WaitWithRegisterRoomMove(float delay)
	{
		yield return new WaitForSeconds(delay);

		if(!undoMoveRoom)
			GameEvents.RegisterMoveEvent(false, false);
		else
			GameEvents.UndoMoveEvent();

		// The flag is cleared after each wrap, so only the wrap that follows an undo drag is
		// undone.
		undoMoveRoom = false;
	}

	private void HandleDragEvent(Room target, bool isDragging = false, bool flicked = false)
	{
		// Input is blocked only when the drag ends; UpdateRooms unblocks it under the same
		// RoomManager key.
		if(!isDragging)
			InputEvents.BlockInputEvent(true, "RoomManager", "HandleDragEvent");
		roomPosUpdateCount = 0;
	}

	private void HandleUndoDragEvent()
	{
		undoMoveRoom = true;
		roomPosUpdateCount = 0;
	}

	private void HandleRoomGotNewPosEvent(Room room, RoomPos pos)
	{
		roomPosUpdateCount++;
		// Re-indexing waits for exactly one report per room, for example 9 on a 3x3 grid; the
		// counter is reset by the next drag or undo drag.
		if(roomPosUpdateCount == rooms.Count())
		{
			UpdateRooms();
		}
	}

	public void OnRoomShowCompleteEvent()
	{
		roomShowCompleteCount++;
		if(roomShowCompleteCount == rooms.Count())
		{
			// canUpdateConnection becomes true here and goes back to false on the next level load.
			canUpdateConnection = true;
			UpdateConnections();
			GameEvents.OnAllRoomsShownEvent();
			InputEvents.BlockInputEvent(false, "RoomManagerShow", "AllRoomsShowComplete");
		}
	}

	private void OnExitReachedEvent()
	{
		float maxSolveVisualTime = 2.0f;
		Room exitRoom = null;

		int roomCount = rooms.Length;

		// Half of the 2 s budget is spread across rooms; with 10 rooms each gets 0.1 s.
		float timePerRoom = (maxSolveVisualTime*0.5f)/roomCount;
		Debug.Log("Time Per room " + timePerRoom);

		int count = 0;
		float hideTime = timePerRoom;
		for(int r = 0; r < roomCount; r++)
		{
			Room ro = rooms[r];

			if(ro.GetItem(ItemData.Type.Exit) != null)
			{
				exitRoom = ro;
			}
			else
			{
				float randomFactor = 0.6f;
				// 60% of each slot is fixed and 40% is shaped by hideCurve at count/(roomCount-1);
				// with 0.1 s and a curve value of 0.5, that gives 0.06 + 0.02 = 0.08 s.
				float time = ((timePerRoom) * randomFactor + (timePerRoom) * (1f - randomFactor) * hideCurve.Evaluate(count / (roomCount - 1f)));
				// Keeps the time returned for the last hidden room and passes it to HideExit, so
				// the exit room is handled after the others.
				hideTime = ro.Hide(count, time);
				count++;
			}
		}

		exitRoom.HideExit(hideTime, timePerRoom);

		SoundManager.PlaySFXClip("roomsExit", 1f);
	}

	private void OnGameStateChanged(GameEvents.GameState state)
	{
		// Solved tweens back to unflipped, puzzle mode tweens to flipped, and edit mode snaps back
		// instantly; each case acts only if the flip state differs.
		switch(state)
		{
		case GameEvents.GameState.Solved:
		{
			if(isFlipped)
				FlipHolder(false, false);
			break;
		}
		case GameEvents.GameState.PuzzleMode:
		{
			if(!isFlipped)
				FlipHolder(true);
			break;
		}
		case GameEvents.GameState.EditMode:
		{
			if(isFlipped)
				FlipHolder(false, true);
			break;
		}
		}
	}

	public void FlipHolder(bool flip, bool instant = false)
	{
		isFlipped = flip;
		// The instant path sets the angles directly and neither blocks input nor calls
		// FlipComplete.
		if(instant)
		{
			foreach(Transform holder in roomHolders)
			{
				holder.localEulerAngles = new Vector3(0, flip ? 180 : 0, 0);
			}
		}
		else
		{
			InputEvents.BlockInputEvent(true, "FlipLevel", "RoomManager.FlipHolder");
			// Rooms move under their row's holder so each row turns with it; FlipComplete moves
			// them back under this transform.
			AddRoomsToParent(false);
			for(int i = 0; i < height; i++)
			{
				Transform holder = roomHolders[i];
				// Rows start 0.2 s apart and each turn lasts 0.4 s, so the last row finishes last;
				// with 3 rows that is at 0.8 s, and only that row's tween calls FlipComplete.
				if(i == height-1)
					holder.DOLocalRotate(new Vector3(0, flip ? 180 : 0, 0), 0.4f).SetDelay(i*0.2f).OnComplete(FlipComplete);
				else
					holder.DOLocalRotate(new Vector3(0, flip ? 180 : 0, 0), 0.4f).SetDelay(i*0.2f);
			}
		}
	}

	private void AddRoomsToParent(bool parentIsSelf)
	{
		for(int i = 0; i < height; i++)
		{
			Room[] rows = GetRow(i);
			foreach(Room room in rows)
			{
				room.transform.parent = parentIsSelf ? this.transform : roomHolders[i];
			}
		}
	}

	private void FlipComplete()
	{
		// Back under the manager, each room refreshes its position, then the grid is re-indexed
		// and the FlipLevel block is lifted.
		AddRoomsToParent(true);

		foreach(Room room in rooms)
		{
			room.RefreshPosition();
		}

		UpdateRooms();
		InputEvents.BlockInputEvent(false, "FlipLevel", "RoomManager.FlipComplete");
	}

	public void CenterHolder(int maxRows, int maxCols)
	{
		float roomSize = (Room.roomSize + Room.roomPadding);
		// Offsets the holders to the grid's midpoint; with 3 columns, 2 rows and cell size s this
		// gives (s, s/2, 0).
		Vector3 holderPos = new Vector3((maxCols-1)*(roomSize/2f), (maxRows-1)*(roomSize/2f), 0); 
		
		foreach(Transform holder in roomHolders)
		{
			holder.localPosition = holderPos;
		}
	}

	public IEnumerator AddRoom(int col, int row, RoomData data, int maxRows, int maxCols, int randOffset, bool firstRun)
	{
		RoomPos roomPos = new RoomPos(col, row);
		GameObject newRoomObject = GameObject.Instantiate(roomPrefab, Vector3.zero, Quaternion.Euler(Vector3.zero));
		// Starts in its column's x at y -6 with a random z between -2 and 2.
		newRoomObject.transform.position = new Vector3(col * (Room.roomSize+Room.roomPadding), -6, UnityEngine.Random.Range(-2f,2f));

		Room newRoom = newRoomObject.GetComponent<Room>();
		newRoom.roomManager = this;
		// Build must finish before the room is parented, shown and stored in the grid.
		yield return StartCoroutine(newRoom.Build(data));

		newRoom.transform.parent = transform;
		newRoom.Show(roomPos, maxRows, maxCols, randOffset, firstRun);
		rooms[col,row] = newRoom;
	}

	public Room GetRoom(RoomPos pos)
	{
		// A null grid yields null; the int overload indexes the map directly.
		if(rooms == null) 
			return null;
		return GetRoom(pos.col, pos.row);
	}

	public Room GetRoom(int col, int row)
	{
		return rooms[col, row];
	}

	public Room[] GetRow(int row)
	{
		Room[] outRow = new Room[width];

		for(int col = 0; col < width; col++)
		{
			outRow[col] = rooms[col, row];
		}

		return outRow;
	}

	public Room[] GetColumn(int col)
	{
		Room[] outCol = new Room[height];

		for(int row = 0; row < height; row++)
		{
			outCol[row] = rooms[col, row];
		}

		return outCol;
	}


	public Item[] GetItemsOfType(ItemData.Type type)
	{
		List<Item> outItems = new List<Item>();

		foreach(Room room in rooms)
		{
			Item[] roomItems = room.GetItems();
			if(roomItems.Length > 0)
			{
				foreach(Item item in roomItems)
				{
					if(item.Type == type)
					{
						outItems.Add(item);
					}
				}
			}
		}

		return outItems.ToArray();
	}

	public Room[] GetRoomsWithItem(ItemData.Type type)
	{
		List<Room> outRoom = new List<Room>();
		foreach(Room room in rooms)
		{
			Item[] roomItems = room.GetItems();
			if(roomItems.Length > 0)
			{
				foreach(Item item in roomItems)
				{
					// A room holding several matching items is added once per match.
					if(item.Type == type)
					{
						outRoom.Add(room);
					}
				}
			}
		}
		
		return outRoom.ToArray();
	}

	public Room GetRoomWithItem(ItemData.Type type)
	{
		// Returns the first room in enumeration order with a matching item, or null if none has
		// one.
		foreach(Room room in rooms)
		{
			Item[] roomItems = room.GetItems();
			if(roomItems.Length > 0)
			{
				foreach(Item item in roomItems)
				{
					if(item.Type == type)
					{
						return room;
					}
				}
			}
		}
		return null;
	}

	private void UpdateRooms()
	{
		// A fresh map is filled from each room's data.pos, so the grid follows where rooms now
		// sit; if two rooms share a pos, the later one is kept.
		ArrayMap<Room> newRooms = new ArrayMap<Room>(width, height);

		foreach(Room room in rooms)
		{
			RoomPos pos = room.data.pos;
			newRooms[pos.col, pos.row] = room;
		}

		rooms = newRooms;
		UpdateConnections();
		InputEvents.BlockInputEvent(false, "RoomManager", "UpdateRooms");
	}

	private void UpdateItems()
	{
		foreach(Room room in rooms)
		{
			foreach(Item item in room.GetItems())
			{
				// Every item is announced individually before the single all-added signal.
				GameEvents.ItemAddedEvent(item.Id, item.Type);
			}
		}
		GameEvents.AllItemsAddedEvent();
	}

	private void UpdateConnections()
	{
		GameEvents.ClearConnectionsEvent();
		GameEvents.RebuildConnectionsEvent();
	}

	public bool InRange(int col, int row)
	{
		// Valid cells are col 0 to width-1 and row 0 to height-1.
		if(col < 0 || col >= width || row < 0 || row >= height) return false;
		return true;
	}

	public void DropRooms()
	{
		foreach(Room room in rooms)
		{
			room.EnablePhysics();
		}
	}
}
