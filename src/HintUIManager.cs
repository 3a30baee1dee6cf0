/*
 * Walks the player through a recorded solution one step at a time. Show applies the hint tint,
 * light and audio (skipped for the intro). ShowNextStep reads the current replay step, stores the
 * expected row, column and direction, and places a swipe or tap icon at screen points mapped from
 * the room grid. Row, column and path events either advance the step or undo the wrong move: a
 * wrong character move is undone 0.2 seconds after it completes, and a wrong row or column is
 * tweened back through RoomOffset once the room move wraps. Hide restores colors, audio and input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class HintUIManager : MonoBehaviour
{
	/// <summary>
	/// Static handle set in Awake; the last instance to wake is the one stored.
	/// </summary>
	public static HintUIManager instance;
	public Camera UICamera;
	public RectTransform canvasRectT;
	public RoomManager roomManager;
	public GameObject hintButton;
	public HintSwipeIcon moveRoomIcon;
	public HintClickIcon moveCharacterIcon;
	public Light mainLight;
	public ChapterHandler chapterHandler;
	private int currentStep;
	private List<ReplayMoveBase> replayData;
	/// <summary>
	/// A room-move step with column -1 is a row swipe and one with row -1 a column swipe, as the
	/// start and end positions in ShowNextStep show.
	/// </summary>
	private int targetRow = -1;
	private int targetCol = -1;
	private InputManager.Direction targetDirection;
	private int levelWidth;
	private int levelHeight;
	private Vector2 roomOffset;
	private Room[] resetRooms;
	private Room resetToRoom;
	private Vector2 resetPositionOffset;
	private BGHolder bgHolder;
	private Color lightStartColor = new Color();
	private float screenMultiplier;
	private bool swipeWasPlayed;
	private bool touchWasPlayed;

	private bool showingNormalHints = false;

	private Tween lightTween;

	void Awake() {
		instance = this;
		moveRoomIcon.Hide(true);
		moveCharacterIcon.Hide(true);
		lightStartColor = mainLight.color;

		// Ratio applied to every hint icon offset so positions match the reference screen height.
		screenMultiplier = Defines.originalScreenHeight / Screen.height;
	}

	public void SetHintData(ReplayData data){
		// Every new data set restarts at step zero; null data keeps the previous list but hides
		// the hint button.
		currentStep = 0;
		if (data != null) {
			replayData = data.replayData;
		}
		hintButton.SetActive (data != null);
	}

	void OnEnable(){
		GameEvents.onPathFoundEvent += HandleOnPathFoundEvent;
		GameEvents.onRowMovedEvent += HandleRowMovedEvent;
		GameEvents.onColMovedEvent += HandleColMovedEvent;
		// Re-enabling in the middle of normal hints announces the hint UI state again, so the HUD
		// stays visible.
		if (showingNormalHints) {
			UIEvents.UIStateEvent (UIEvents.UIState.hintShowing);
		}
	}
		
	public void Show(bool isIntro = false, bool startImmediately = true) {
		moveRoomIcon.Hide(true);
		moveCharacterIcon.Hide(true);
		gameObject.SetActive (true);
		if (replayData != null) {
			// Intro hints skip the tint, sound snapshot and usedHints tracking, and leave bgHolder
			// null, so Hide has none of these to undo afterwards.
			if (!isIntro) {
				showingNormalHints = true;
				UIEvents.UIStateEvent (UIEvents.UIState.hintShowing);
				bgHolder = chapterHandler.GetCurrentBgHolder();
				bgHolder.SetBackColor (new Color(62f/255f, 125f/255f, 1f), 0.4f);
				bgHolder.SetMiddleColor (new Color(47f/255f, 94f/255f, 192f/255f), 0.6f);
				bgHolder.SetFrontColor (new Color(31f/255f, 62f/255f, 128f/255f), 0.8f);
	
				lightTween = mainLight.DOColor (new Color (62f / 255f, 172f / 255f, 1f), 1).SetEase(Ease.OutQuad);
				SoundManager.BlendToSnapshot (SoundManager.AudioSnapshotTypes.hintsSnapshot, 1);
				TrackingManager.tracker.usedHints = true;
			}
			levelWidth = roomManager.width;
			levelHeight = roomManager.height;
			// With startImmediately false the caller must call StartHints later, as HUDManager
			// does from OnAllRoomsShown.
			if (startImmediately) {
				StartHints ();
			}
		}
	}

	public void StartHints(){
		ShowNextStep ();
	}

	public void Hide(){
		// bgHolder is set only by a non-intro Show, so it marks whether tint, light, audio and the
		// input block need undoing.
		if (bgHolder != null) {
			bgHolder.Reset ();
			if (lightTween != null) {
				lightTween.Kill ();
			}
			mainLight.color = lightStartColor;
			Debug.Log ("Reset light");
			bgHolder = null;
			InputEvents.BlockInputEvent (false, "HintManager", "ResetRoomsComplete");
			SoundManager.BlendToSnapshot (SoundManager.AudioSnapshotTypes.defaultSnapshot, 1);
		}
		showingNormalHints = false;
		gameObject.SetActive (false);
	}
	
	void OnDisable(){
		GameEvents.onPathFoundEvent -= HandleOnPathFoundEvent;
		GameEvents.onRowMovedEvent -= HandleRowMovedEvent;
		GameEvents.onColMovedEvent -= HandleColMovedEvent;
		// A rollback still waiting for its move to end is dropped with the hints.
		GameEvents.onCharacterMoveCompleteEvent -= HandleCharacterMoveEvent;
		GameEvents.onRoomMoveEvent -= HandleOnRoomMoveEvent;
	}

	/// <summary>
	/// Only the destination room is checked against the current target cell.
	/// </summary>
	public bool IsValidPath(Room fromRoom, Room toRoom){
		if (toRoom.Position.col == targetCol) {
			if (toRoom.Position.row == targetRow) { // Sweet we got it right
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A correct destination advances the step; any other cell waits for the end of that move and
	/// remembers the start room so WaitWithResetCharacter can undo it.
	/// </summary>
	private void HandleOnPathFoundEvent(Room fromRoom, Room toRoom){
		if (toRoom.Position.col == targetCol) {
			if (toRoom.Position.row == targetRow) { // Sweet we got it right
				currentStep++;
				ShowNextStep ();
			} else {
				GameEvents.onCharacterMoveCompleteEvent += HandleCharacterMoveEvent;
				Debug.Log ("Wrong move Char");
				resetToRoom = fromRoom;
			}
		} else {
			GameEvents.onCharacterMoveCompleteEvent += HandleCharacterMoveEvent;
			Debug.Log ("Wrong move Char");
			resetToRoom = fromRoom;
		}
	}

	void HandleCharacterMoveEvent (Room targetRoom)
	{
		// Unsubscribing first makes the rollback run once per wrong move.
		GameEvents.onCharacterMoveCompleteEvent -= HandleCharacterMoveEvent;
		StartCoroutine (WaitWithResetCharacter ());
	}

	IEnumerator WaitWithResetCharacter ()
	{
		yield return new WaitForSeconds (0.2f);
		InputEvents.UndoCharacterMoveEvent (resetToRoom);
		resetToRoom = null;
		SoundManager.PlaySFXClip ("Hint_Wrong_move");
	}

	private void HandleRowMovedEvent(int row, InputManager.Direction dir){
		// A row swipe matches only with the same direction and row; otherwise the row's rooms are
		// captured with a one-cell offset against the swipe (Left gives +1 on x) for the rollback.
		if (dir == targetDirection && row == targetRow) {
			currentStep++;
			ShowNextStep ();
		} else {
			Debug.Log ("Wrong move Row");
			GameEvents.onRoomMoveEvent += HandleOnRoomMoveEvent;
			resetRooms = roomManager.GetRow (row);
			resetPositionOffset = new Vector2(dir == InputManager.Direction.Left ? 1 : -1, 0);
		}
	}

	private void HandleColMovedEvent(int col, InputManager.Direction dir){
		if (dir == targetDirection && col == targetCol) {
			currentStep++;
			ShowNextStep ();
		} else {
			Debug.Log ("Wrong move Col");
			GameEvents.onRoomMoveEvent += HandleOnRoomMoveEvent;
			resetRooms = roomManager.GetColumn (col);
			resetPositionOffset = new Vector2(0, dir == InputManager.Direction.Up ? -1 : 1);
		}
	}

	/// <summary>
	/// Only a wrapping move starts the rollback. The offset restarts at zero and input is blocked.
	/// After 0.2 seconds RoomOffset tweens to the stored offset over 0.4 seconds, and then
	/// ResetRoomsComplete unblocks input and undoes the drag.
	/// </summary>
	void HandleOnRoomMoveEvent (Room room, bool wrap = false) {
		if (wrap) {
			roomOffset = Vector2.zero;
			InputEvents.BlockInputEvent (true, "HintManager", "HandleOnRoomMoveEvent");
			InputEvents.DragEvent (null, true, false);
			DOTween.To(() => RoomOffset, x => RoomOffset = x, resetPositionOffset, 0.4f).SetDelay(0.2f).SetEase(Ease.OutBack).OnComplete(ResetRoomsComplete);
			GameEvents.onRoomMoveEvent -= HandleOnRoomMoveEvent;
			SoundManager.PlaySFXClip ("Hint_Wrong_move");
		}
	}

	private void ShowNextStep(){
		targetDirection = InputManager.Direction.None;
		targetCol = -1;
		targetRow = -1;
		// Past the last step, or with an empty list, both icons hide and the targets stay cleared.
		if (currentStep == replayData.Count) {
			moveCharacterIcon.Hide(false);
			moveRoomIcon.Hide(false);

			return;
		}
		
		ReplayMoveBase step = replayData [currentStep];
		if (step.type == ReplayMoveBase.MoveType.roomMove) {
			ReplayRoomMoveData roomData = (ReplayRoomMoveData)step;
			targetDirection = roomData.direction;
			targetCol = roomData.col;
			targetRow = roomData.row;
			// Get startPos
			float _startCol = targetCol == -1 ? (roomData.direction == InputManager.Direction.Right ? 0 : levelWidth - 1) : targetCol;
			float _startRow = targetRow == -1 ? (roomData.direction == InputManager.Direction.Up ? 0 : levelHeight - 1) : targetRow;
			Vector3 pos = new Vector3(_startCol * (Room.roomSize + Room.roomPadding), _startRow * (Room.roomSize + Room.roomPadding), 0);
			Vector2 startScreenPoint = RectTransformUtility.WorldToScreenPoint(UICamera, pos);
			Vector3 hintStart = startScreenPoint - canvasRectT.sizeDelta/2;
			hintStart.x *= screenMultiplier;
			hintStart.y *= screenMultiplier;
			// get endPos
			float _endCol = targetCol == -1 ? (roomData.direction == InputManager.Direction.Right ? levelWidth -1: 0) : targetCol;
			float _endRow = targetRow == -1 ? (roomData.direction == InputManager.Direction.Up ? levelHeight -1: 0) : targetRow;
			Vector3 pos2 = new Vector3(_endCol * (Room.roomSize + Room.roomPadding), _endRow * (Room.roomSize + Room.roomPadding), 0);
			Vector2 endScreenPoint = RectTransformUtility.WorldToScreenPoint(UICamera, pos2);
			Vector3 hintEnd = endScreenPoint - canvasRectT.sizeDelta/2;
			hintEnd.x *= screenMultiplier;
			hintEnd.y *= screenMultiplier;

			// The tap icon is hidden with false once a tap hint has played and with true before
			// that; the two played flags carry this between steps.
			if (touchWasPlayed) {
				moveCharacterIcon.Hide (false);
			} else {
				moveCharacterIcon.Hide (true);
			}
			swipeWasPlayed = true;

			moveRoomIcon.Show(hintStart, hintEnd, roomData.direction);
		} else if (step.type == ReplayMoveBase.MoveType.characterMove) {
			ReplayCharacterMoveData charData = (ReplayCharacterMoveData)step;
			if (swipeWasPlayed) {
				moveRoomIcon.Hide (false);
			} else {
				moveRoomIcon.Hide (true);
			}
			swipeWasPlayed = false;

			targetCol = charData.toCol;
			targetRow = charData.toRow;
			Vector3 pos = new Vector3(targetCol * (Room.roomSize + Room.roomPadding), targetRow * (Room.roomSize + Room.roomPadding), 0);
			Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(UICamera, pos);
			Vector3 endPos = screenPoint - canvasRectT.sizeDelta/2;
			endPos.x *= screenMultiplier;
			endPos.y *= screenMultiplier;

			touchWasPlayed = true;

			moveCharacterIcon.Show(endPos);
		}
	}

	private void ResetRoomsComplete(){
		InputEvents.BlockInputEvent (false, "HintManager", "ResetRoomsComplete");
		InputEvents.UndoDragEvent ();
		resetRooms = null;
	}

	public Vector2 RoomOffset{
		get {
			return roomOffset;
		}
		// Each captured room is moved by the new value, which is not stored, so the getter keeps
		// returning the zero set in HandleOnRoomMoveEvent and each tween starts from zero.
		set{
			foreach (Room room in resetRooms) {
				room.Move (value);
			}
		}
	}
}
