/*
 * Moves a character between rooms in response to spawn, room-click and undo events. MoveTo finds a
 * shortest path with PathFinder, may reject it while a hint is showing or cut it to the moves left
 * on the last star, and then passes the connections to characterAnimation. OnMoveUpdate and
 * OnMoveComplete read the currentPath and targetRoom that MoveTo set, advance currentRoom and
 * announce each room change. The undoMoves flag picks whether those changes are reported as new
 * moves or as undone ones.
 */
using UnityEngine;
using DG.Tweening;

public class Character : MonoBehaviour {

	private bool hasSpawned;
	private Room currentRoom;
	private Room targetRoom;
	private RoomConnection[] currentPath;
	public RoomManager roomManager;
	public CharacterAnimation characterAnimation;
	/// <summary>
	/// Set by the undo handler so room changes report UndoMoveEvent instead of RegisterMoveEvent;
	/// cleared when a path ends, fails or is rejected.
	/// </summary>
	bool undoMoves;
	/// <summary>
	/// Read once in Start, so Show has an effect only if it is called before Start runs.
	/// </summary>
	bool showFromStart;

	public float moveTimePerRoom = 0.6f;

	// Use this for initialization
	void Start () {
		//Add class reference instead of wasting resources on runtime
		if (roomManager == null) {
			roomManager = FindObjectOfType<RoomManager> ();
			Debug.LogWarning ("No RoomManager set, search found: " + roomManager + ". Consider setting the reference manually instead", this);
		}

		//Add class reference instead of wasting resources on runtime
		if (characterAnimation == null) {
			characterAnimation = GetComponent<CharacterAnimation> ();
			Debug.LogWarning ("No CharacterAnimation set, added: " + characterAnimation + ". Consider setting the reference manually instead", this);
		}

		if (showFromStart) {
			characterAnimation.Show ();
		}
	}

	public void Show()
	{
		showFromStart = true;
	}

	private void OnEnable () {
		GameEvents.characterSpawnEvent += HandleCharacterSpawnEvent;
		InputEvents.roomClickedEvent += HandleCharacterMoveEvent;
		InputEvents.undoCharacterMoveEvent += HandleUndoCharacterMoveEvent;
	}

	private void OnDisable () {
		GameEvents.characterSpawnEvent -= HandleCharacterSpawnEvent;
		InputEvents.roomClickedEvent -= HandleCharacterMoveEvent;
		InputEvents.undoCharacterMoveEvent -= HandleUndoCharacterMoveEvent;
	}

	/// <summary>
	/// Places the character directly in the given room without animation and with no path.
	/// </summary>
	private void HandleCharacterSpawnEvent(Room room)
	{
		if (hasSpawned)
			return;

		currentRoom = room;
		currentPath = null;
		transform.SetParent (currentRoom.transform);
		transform.position = room.transform.position;

		GameEvents.OnCharacterMoveEvent (currentRoom);
	}

	private void HandleUndoCharacterMoveEvent(Room room)
	{
		if (room == currentRoom)
			return;

		undoMoves = true;
		// Passes false so an undo raises no path-found event.
		MoveTo (room, false);
	}

	private void HandleCharacterMoveEvent(Room room)
	{
		if (room == currentRoom)
			return;

		MoveTo (room);
	}

	/// <summary>
	/// Clears any item interaction first; every early return below also clears undoMoves, so a
	/// failed undo cannot mark a later move as an undo.
	/// </summary>
	void MoveTo(Room room, bool sendPathFoundEvent = true)
	{
		characterAnimation.FinishItemInteraction ();

		// Any earlier path is dropped; an unreachable room leaves currentPath null, nothing moves
		// and an undo request ends.
		currentPath = PathFinder.GetShortestPath (roomManager.rooms.ToArray (), currentRoom, room);
		if (currentPath == null) {
			undoMoves = false;
			return;
		}

		if (Defines.uiState == UIEvents.UIState.hintShowing) {
			if (!HintUIManager.instance.IsValidPath (currentRoom, room)) {
				Debug.Log ("Wrong room !");
				SoundManager.PlaySFXClip("Hint_wrong_char_move", 1);
				characterAnimation.RunHintError ();
				undoMoves = false;
				return;
			}
		}

		int L = currentPath.Length;

		int moves = TrackingManager.tracker.movesLeft;

		// On the last star the path is cut to the moves left, so the character stops at the last
		// reachable room; with zero moves left it does not move.
		if (L > moves && TrackingManager.tracker.currStar == 2) {
			if (moves == 0) {
				undoMoves = false;
				return;
			}

			RoomConnection[] tPath = new RoomConnection[moves];

			Debug.Log ("L : " + L + " Moves left : " + moves + " currStar : " + TrackingManager.tracker.currStar);
			for (int kk = 0; kk < moves; kk++) {
				tPath [kk] = currentPath [kk];
				Debug.Log (kk + " :: from : " + tPath [kk].from + " :: to : " + tPath [kk].to);
			}

			room = tPath[moves-1].to;

			currentPath = tPath;
		}

		if (sendPathFoundEvent) {
			GameEvents.OnPathFoundEvent (currentRoom, room);
		}
		characterAnimation.ConnectionsToDirection (currentPath);

		// The room that OnMoveComplete snaps to if the per-waypoint updates did not reach it.
		targetRoom = room;
	}


	/// <summary>
	/// waypointIndex indexes currentPath, and its connection's to room is the room reached. The
	/// move or undo event and OnCharacterMoveEvent fire only when that room differs from
	/// currentRoom, so repeated calls for one waypoint report once. The last index unblocks input
	/// and raises the move-complete event.
	/// </summary>
	public void OnMoveUpdate(int waypointIndex, bool atExit = false)
	{
		if (waypointIndex < currentPath.Length) {
			if (currentRoom != currentPath [waypointIndex].to) {
				currentRoom = currentPath [waypointIndex].to;

				if (!undoMoves) {
					GameEvents.RegisterMoveEvent (false, atExit);
				} else {
					GameEvents.UndoMoveEvent ();
				}

				GameEvents.OnCharacterMoveEvent (currentRoom);
			}
		}

		transform.SetParent (currentRoom.transform);
		transform.localPosition = Vector3.zero;

        if (waypointIndex == currentPath.Length - 1)
        {
            currentRoom = currentPath[waypointIndex].to;
            InputEvents.BlockInputEvent(false, "Character", "OnMoveUpdate");
            GameEvents.OnCharacterMoveCompleteEvent(targetRoom);

            undoMoves = false;
        }
	}

	/// <summary>
	/// Does nothing if OnMoveUpdate already reached targetRoom; otherwise it jumps there and
	/// reports one move or undo for the whole path.
	/// </summary>
	public void OnMoveComplete()
	{
		if (currentRoom != targetRoom) {
			currentRoom = targetRoom;
			currentPath = null;

			transform.SetParent (currentRoom.transform);
			transform.localPosition = Vector3.zero;

			if (!undoMoves) {
                Debug.Log("Register move :: Move Complete");
                GameEvents.RegisterMoveEvent (false, false);
			} else {
				GameEvents.UndoMoveEvent ();
			}


			GameEvents.OnCharacterMoveEvent (currentRoom);
			undoMoves = false;
		}
	}

	public Room GetCurrentRoom ()
	{
		return currentRoom;
	}
}
