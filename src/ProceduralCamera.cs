/*
 * Places a perspective camera so that a rectangle of world points fills its view. Level corners
 * from GetLevelCorners go through GetObjectBounds into FocusOnObjects, which pads the bounds,
 * derives a distance from the field of view and aspect, and then sets or tweens the camera's local
 * position. The camera refocuses on level load and orientation change, and every frame when
 * updateEveryFrame is set. In edit mode the W, A, S, D, Q and E keys nudge it. PlayIntroSequence
 * waits for onAllRoomsShownEvent, flies over two rooms, refocuses on the level, and keeps input
 * blocked until that last tween ends.
 */
using System;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class ProceduralCamera : MonoBehaviour
{
	/// <summary>
	/// Amounts added to each side of the bounds in FocusOnObjects, in world units, or in pixels
	/// when usePixels is set.
	/// </summary>
	[Serializable]
	public class Padding
	{
		public float left;
		public float top;
		public float right;
		public float bottom;
		public bool usePixels;

		/// <summary>
		/// Arguments are ordered left, right, top, bottom, which is not the order of the fields.
		/// </summary>
		public Padding(float left, float right, float top, float bottom, bool usePixels = false)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
			this.usePixels = usePixels;
		}
	}

	[SerializeField] private Camera mainCamera;
	public LevelManager levelManager;
	public Transform bgHolder;
	public Vector3 cameraOffset = Vector3.zero;
	public Padding cameraPadding = new Padding(1, 1, 1, 1);
	/// <summary>
	/// Lower limit on the camera's distance back from the bounds.
	/// </summary>
	public float minimumDistance = 1;
	/// <summary>
	/// Tween duration in seconds when FocusOnObjects gets no override.
	/// </summary>
	public float cameraSpeed = 5;
	public bool lookAtCenter;
	public Transform[] trackingObjects;
	/// <summary>
	/// Added twice to each point in GetObjectBounds.
	/// </summary>
	public Vector3 boundsOffset = Vector3.zero;
	[SerializeField] private bool drawDebugLines;
	public bool fixedCamera = true;
	[SerializeField] private bool updateEveryFrame;

	/// <summary>
	/// The last padded bounds; Update redraws them each frame because debug lines last one frame.
	/// </summary>
	Bounds lastBounds = new Bounds();
	bool inEditMode = false;
	/// <summary>
	/// Per-frame step added to the camera in edit mode.
	/// </summary>
	private Vector3 camOffset = Vector3.zero;
	float speed = 0.01f;

	private void Awake()
	{
		if (!mainCamera)
		{
			Debug.LogWarning("No camera assigned, will search but consider fixing this");

			mainCamera = GetComponent<Camera>();

			if (!mainCamera)
			{
				mainCamera = GetComponentInChildren<Camera>();
			}
		}
	}

	private void OnEnable() {
		SystemEvents.levelLoadEvent += OnLevelLoad;
		SystemEvents.orientationChangeEvent += OnOrientationChange;
		UIEvents.uiStateEvent += OnUIStateEvent;
	}

	private void OnDisable() {
		SystemEvents.levelLoadEvent -= OnLevelLoad;
		SystemEvents.orientationChangeEvent -= OnOrientationChange;
		UIEvents.uiStateEvent -= OnUIStateEvent;
	}

	/// <summary>
	/// Completed and Created both refocus; other load types are ignored.
	/// </summary>
	private void OnLevelLoad(SystemEvents.LevelLoadEventType type, string name){
		switch(type){
			case SystemEvents.LevelLoadEventType.Completed:
			case SystemEvents.LevelLoadEventType.Created:
				FocusOnObjects(GetObjectBounds(GetLevelCorners()), false, -1, Ease.OutQuad);
				break;
		}
	}



	private void OnUIStateEvent(UIEvents.UIState uiState){
		if (uiState == UIEvents.UIState.editModeShowing) {
			inEditMode = true;
		} else {
			inEditMode = false;
		}
	}

	void Update () {
		if (updateEveryFrame) {
			FocusOnObjects (GetObjectBounds (GetLevelCorners ()), false, -1, Ease.OutQuad);
		} else {
			DrawDebugLines (lastBounds);
		}
		// A key press sets one axis of camOffset and the matching release clears it. Shift changes
		// speed only for keys pressed after it, and the step is applied once per frame.
		if (inEditMode) {
			if (Input.GetKeyDown (KeyCode.LeftShift) || Input.GetKeyDown (KeyCode.RightShift)) {
				speed = 0.04f;
			} else if (Input.GetKeyUp (KeyCode.LeftShift) || Input.GetKeyUp (KeyCode.RightShift)) {
				speed = 0.01f;
			}
			if (Input.GetKeyDown (KeyCode.A)) {
				camOffset.x = -speed;
			} else if (Input.GetKeyDown (KeyCode.D)) {
				camOffset.x = speed;
			} else if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D)) {
				camOffset.x = 0;
			}
			if (Input.GetKeyDown (KeyCode.W)) {   
				camOffset.y = speed;
			} else if (Input.GetKeyDown (KeyCode.S)) {
				camOffset.y = -speed;
			} else if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.W)) {
				camOffset.y = 0;
			}
			if (Input.GetKeyDown (KeyCode.Q)) {
				camOffset.z = -speed;
			} else if (Input.GetKeyDown (KeyCode.E)) {
				camOffset.z = speed;

			} else if (Input.GetKeyUp(KeyCode.E) || Input.GetKeyUp(KeyCode.Q)) {
				camOffset.z = 0;
			}

			mainCamera.transform.localPosition += camOffset;
		}
	}

	private void OnOrientationChange(DeviceOrientation orientation){
		FocusOnObjects (GetObjectBounds (GetLevelCorners ()), false, -1, Ease.OutQuad);
	}

	/// <summary>
	/// A factor of 1 keeps the padding in world units. With usePixels it becomes the pixel width of
	/// one world unit, so padding of 50 at 100 pixels per unit widens the bounds by 0.5.
	/// </summary>
	public void FocusOnObjects(Bounds bounds, bool animate = false, float overideAnimTime = -1, Ease ease = Ease.OutQuad, TweenCallback action = null)
	{
		float factor = 1;
		if (cameraPadding.usePixels) {
			factor = GetUnitInPixels (bounds.center.z);
		}

		bounds.min = new Vector3(bounds.min.x - cameraPadding.left / factor, bounds.min.y - cameraPadding.bottom / factor, bounds.min.z);
		bounds.max = new Vector3(bounds.max.x + cameraPadding.right / factor, bounds.max.y + cameraPadding.top / factor, bounds.max.z);

		lastBounds = bounds;
		DrawDebugLines (bounds);

		//Calculate negative Z position so the bounds fit the camera's field of view
		float fovHorInRad = mainCamera.fieldOfView * Mathf.Deg2Rad;
		// Turns the vertical field of view into the full horizontal one: 2 × atan(tan(vertical /
		// 2) × aspect).
		float horHalfFovInRad = Mathf.Atan(Mathf.Tan(fovHorInRad * 0.5f) * mainCamera.aspect) * 2.0f;
		float horHalfFovInDeg = horHalfFovInRad * Mathf.Rad2Deg;
		// The distance at which a half-extent fills half the view angle, plus the z extent.
		// Example: a 60 degree vertical view and extents.y of 2 give 2 / tan 30 ≈ 3.46.
		float distX = bounds.extents.x / Mathf.Tan(horHalfFovInDeg * 0.5f * Mathf.Deg2Rad) + bounds.extents.z;
		float distY = bounds.extents.y / Mathf.Tan(mainCamera.fieldOfView * 0.5f * Mathf.Deg2Rad) + bounds.extents.z;

		// The camera sits on the negative z side at the larger of both distances, and never closer
		// than minimumDistance.
		Vector3 endPos = new Vector3(bounds.center.x, bounds.center.y, -Mathf.Max(minimumDistance, Mathf.Max(distY, distX))) + cameraOffset;
		if (!animate) {
			mainCamera.transform.localPosition = endPos;
		} else {
			// An overideAnimTime of -1 means use cameraSpeed.
			mainCamera.transform.DOLocalMove (endPos, (overideAnimTime != -1) ? overideAnimTime : cameraSpeed, false).SetEase (ease).OnComplete (action);
		}

		if (lookAtCenter) {
			mainCamera.transform.LookAt( bounds.center );
		}
	}

	/// <summary>
	/// The mean of the points; an empty array divides zero by zero and gives NaN components.
	/// </summary>
	Vector3 GetCenterPoint(Vector3[] objects)
	{
		Vector3 center = Vector3.zero;
		int length = objects.Length;
		foreach (var obj in objects) {
			center += obj;
		}
		return center = center / length;
	}

	/// <summary>
	/// Returns the min and max corners of the room grid. Example: with a total room size of 2,
	/// padding 0.2 and width 5, sizeWidth is 9.8 and the centre x is 4, so x runs from -0.9 to 8.9.
	/// </summary>
	public Vector3[] GetLevelCorners(){

		int minX_Origin = 0;
		int maxX_Origin = 0;
		int maxRoomExtentX = 0;
		int maxRoomExtentY = 0;
		// With fixedCamera the framed size is always 3 × 4 rooms, but it is centred on the real
		// grid's width and height.
		if(fixedCamera){
			minX_Origin = 3;
			maxX_Origin = 4;
			maxRoomExtentX = levelManager.roomManager.width;
			maxRoomExtentY = levelManager.roomManager.height;

		} else {
			minX_Origin = levelManager.roomManager.width;
			maxX_Origin = levelManager.roomManager.height;

			maxRoomExtentX = minX_Origin;
			maxRoomExtentY = maxX_Origin;
		}

		// Size of the camera bounds (size and padding of each room)
		float roomTotalSize = Room.roomSize + Room.roomPadding;
		float sizeWidth = (roomTotalSize * minX_Origin) - Room.roomPadding;
		float sizeHeight = (roomTotalSize * maxX_Origin)  - Room.roomPadding;

		//Find center by knowing size of each room components including padding
		//Center offset given to make center of each room
		Vector3 centerPointMinMax = new Vector3((maxRoomExtentX - 1) * ((roomTotalSize) / 2f),
										(maxRoomExtentY - 1) * ((roomTotalSize) / 2f), 
										(roomTotalSize) / 2f);

		// Both corners share z = roomTotalSize / 2, so the bounds have no depth.
		Vector3[] tempBounds = new Vector3[2];
		//Apply room sized min values for bound restriction and setting camera
		tempBounds [0] = centerPointMinMax - new Vector3 (sizeWidth * 0.5f, sizeHeight * 0.5f, 0);
		//Apply room sized max values for bound restriction and setting camera
		tempBounds [1] = centerPointMinMax + new Vector3 (sizeWidth * 0.5f, sizeHeight * 0.5f, 0);

		return tempBounds;
	}

	/// <summary>
	/// Uses each transform's world position.
	/// </summary>
	public Bounds GetObjectBounds(Transform[] objects)
	{
		return GetObjectBounds (objects.Select (obj => obj.position).ToArray ());
	}

	public Bounds GetObjectBounds(Vector3[] objects)
	{
		Vector3 center = GetCenterPoint (objects);
		// Starts at zero size on the mean, unshifted by boundsOffset, and grows to enclose each
		// shifted point, so the result also contains that mean.
		Bounds bounds = new Bounds(center, Vector3.zero);

		foreach (var pos in objects) {
			bounds.Encapsulate (pos + boundsOffset * 2);
		}

		return bounds;
	}

	/// <summary>
	/// Screen x difference between world (1, 1, distance) and the origin; only x is returned.
	/// </summary>
	public float GetUnitInPixels(float distance)
	{
		Vector3 unit = mainCamera.WorldToScreenPoint(new Vector3(1,1,distance));
		unit -= mainCamera.WorldToScreenPoint(Vector3.zero);

		return unit.x;
	}

	/// <summary>
	/// Draws the bounds as a blue rectangle at their centre z and a red line from the camera to
	/// their centre.
	/// </summary>
	private void DrawDebugLines(Bounds bounds)
	{
		if (!drawDebugLines) return;

		Vector3 topLeft = new Vector3 (bounds.center.x - bounds.extents.x, bounds.center.y - bounds.extents.y, bounds.center.z);
		Vector3 topRight = new Vector3 (bounds.center.x + bounds.extents.x, bounds.center.y - bounds.extents.y, bounds.center.z);

		Vector3 bottomLeft = new Vector3 (bounds.center.x - bounds.extents.x, bounds.center.y + bounds.extents.y, bounds.center.z);
		Vector3 bottomRight = new Vector3 (bounds.center.x + bounds.extents.x, bounds.center.y + bounds.extents.y, bounds.center.z);

		Debug.DrawLine (topLeft, topRight, Color.blue);
		Debug.DrawLine (topLeft, bottomLeft, Color.blue);
		Debug.DrawLine (bottomLeft, bottomRight, Color.blue);
		Debug.DrawLine (bottomRight, topRight, Color.blue);
		Debug.DrawLine (mainCamera.transform.position, bounds.center, Color.red);
	}

	private Transform introCharacterRoom;
	private Transform introExitRoom;

	/// <summary>
	/// Input stays blocked from here until WaitWithEnableInput runs at the end of the intro.
	/// </summary>
	public void PlayIntroSequence(Room characterRoom, Room exitRoom)
	{
		GameEvents.onAllRoomsShownEvent += StartIntro;

		introCharacterRoom = characterRoom.transform;
		introExitRoom = exitRoom.transform;

		InputEvents.BlockInputEvent(true, "ProceduralCamera", "IntroSequence");
	}

	private void StartIntro()
	{
		// Unsubscribes first, so each PlayIntroSequence call plays the intro once.
		GameEvents.onAllRoomsShownEvent -= StartIntro;
		// Moves bgHolder to the scene root, keeping its world pose, until WaitWithEnableInput
		// parents it back to this object.
		bgHolder.SetParent (null);

		Sequence introCameraSequence = DOTween.Sequence();
		// For each room: a 1 second world-space move to 2.5 units in front, then a 3.5 second
		// drift back to 2.76, which is 9 seconds in all before the reset.
		introCameraSequence.Append(mainCamera.transform.DOMove(introCharacterRoom.position + new Vector3(0, 0, -2.5f), 1).SetEase(Ease.InOutQuad));
		introCameraSequence.Append(mainCamera.transform.DOMove(introCharacterRoom.position + new Vector3(0, 0, -2.76f), 3.5f).SetEase(Ease.InSine));

		introCameraSequence.Append(mainCamera.transform.DOMove(introExitRoom.position + new Vector3(0, 0, -2.5f), 1).SetEase(Ease.InOutQuad));
		introCameraSequence.Append(mainCamera.transform.DOMove(introExitRoom.position + new Vector3(0, 0, -2.76f), 3.5f).SetEase(Ease.InSine));
		introCameraSequence.AppendCallback(WaitWithResetCamera);
	}

	private void WaitWithResetCamera()
	{
		// A 1 second tween back to the level framing, with WaitWithEnableInput called when it
		// completes.
		FocusOnObjects (GetObjectBounds (GetLevelCorners ()), true, 1f, Ease.InOutQuad, WaitWithEnableInput);
	}

	private void WaitWithEnableInput()
	{
		InputEvents.BlockInputEvent(false, "ProceduralCamera", "IntroSequence");
		bgHolder.SetParent (transform);
	}
}
