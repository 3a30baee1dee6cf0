/*
 * Runs an in-game level editor as a small state machine. A UI state event opens or closes it.
 * Three selection lists pick a wall, item or detail type, and a left click each frame is raycast
 * into the scene to apply the chosen type to the clicked wall or room. In property mode the click
 * instead fills the property panel and may zoom the camera onto the clicked object. SetState
 * switches panels and raises EditorPropertyEvent, ListItemSelected keeps only one list selected,
 * and the selected type indices hold -1 whenever nothing is picked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class LevelEditor : MonoBehaviour
{
	/// <summary>
	/// SetState(int) casts raw numbers onto these values in declaration order, so 0 is None and 5
	/// is ShowProperties; reordering the values changes what int callers get.
	/// </summary>
	public enum EditorState
	{ 
		None,
		EditorOpen,
		WallTypeSelect,
		ItemSelect,
		DetailsSelected,
		ShowProperties
	}


	public LevelManager levelManager;
	public ProceduralCamera proceduralCamera;
	public GameObject newLevelPanel;

	public GameObject editorPanel;
	public GameObject typeSelectOverlay;
	public GameObject itemSelectOverlay;
	public GameObject detailsSelectOverlay;
	public GameObject propertyOverlay;
	public GameObject mouseCatcher;



	private EditorState currentState;
	/// <summary>
	/// Each index is cast straight to its enum type when applied, so it matches the i-th name from
	/// Enum.GetNames only while that enum's values run 0, 1, 2 in declaration order.
	/// </summary>
	private int selectedWallType = -1;
	private int selectedItemType = -1;
	private int selectedDetailsType = -1;

	/// <summary>
	/// These stay null until the first editModeShowing event builds them; ListItemSelected
	/// dereferences all three, so it requires that event to have happened.
	/// </summary>
	private EditorList wallList;
	private EditorList itemList;
	private EditorList detailsList;
	private PropertyPanel propertyPanel;
	private Room currentRoom;

	/// <summary>
	/// Set on the first edit-mode event and not cleared here, so every later non-edit state also
	/// resets the camera.
	/// </summary>
	private bool wasInEditMode;

	/// <summary>
	/// The normal padding is copied from the camera in Start; the zoomed one keeps its top, bottom
	/// and usePixels values and replaces the first two with 0.6 and 1.
	/// </summary>
	private ProceduralCamera.Padding cameraPadding;
	private ProceduralCamera.Padding zoomedPadding;

	void OnEnable()
	{
		UIEvents.uiStateEvent += HandleUIStateEvent;
	}

	void OnDisable()
	{
		UIEvents.uiStateEvent -= HandleUIStateEvent;
	}

	void Start()
	{
		// The back-reference lets a click on empty space call ClearAllLists; the catcher stays
		// hidden until edit mode opens.
		mouseCatcher.GetComponent<MouseCatcher>().levelEditor = this;
		mouseCatcher.SetActive(false);

		// Save normal camera padding
		cameraPadding = proceduralCamera.cameraPadding;

		// zoomed in padding
		zoomedPadding = new ProceduralCamera.Padding(.6f, 1f, cameraPadding.top, cameraPadding.bottom, cameraPadding.usePixels);
	}

	void HandleUIStateEvent(UIEvents.UIState state)
	{
		if(state == UIEvents.UIState.editModeShowing)
		{
			wasInEditMode = true;
			mouseCatcher.SetActive(true);
			SetState(EditorState.ShowProperties);
			// Lists are built once; later edit-mode events reuse them with their selections
			// already cleared by ResetLists.
			SetupItemLists();
		}
		else
		{
			mouseCatcher.SetActive(false);

			if(wasInEditMode)
			{
				// Hack to make sure camera is set to right values before going to menu
				ResetCamera();
			}

			SetState(EditorState.None);

		}
	}

	/// <summary>
	/// Lets inspector-wired UI events, which can pass an int but not this enum, change the state.
	/// </summary>
	public void SetState(int state)
	{
		SetState((EditorState)state);
	}

	/// <summary>
	/// Every call first shows the editor panel, hides the property overlay and destroys any panel
	/// rows; the cases then adjust for the new state, with None hiding the editor panel again.
	/// </summary>
	public void SetState(EditorState state)
	{
		currentState = state;
		editorPanel.SetActive(true);
		propertyOverlay.SetActive(false);

		if(propertyPanel != null)
		{
			propertyPanel.Hide();
		}


		switch(currentState)
		{
			case EditorState.None:
				editorPanel.SetActive(false);
				propertyOverlay.SetActive(false);
				// Unblocks input only when the panel is open, so the unblock is always paired with
				// the block made in NewLevel.
				if(newLevelPanel.activeSelf)
					InputEvents.BlockInputEvent(false, "LevelEditor", "CloseNewLevelPanel");
				newLevelPanel.SetActive(false);
				ResetLists();

				GameEvents.EditorPropertyEvent(false);

				break;

			// Type-picking states return the camera to the whole-level view and raise
			// EditorPropertyEvent(false).
			case EditorState.WallTypeSelect:
				ResetCamera();
				// Don't show player when editing
				GameEvents.EditorPropertyEvent(false);
				break;

			case EditorState.ItemSelect:
				ResetCamera();
				// Don't show player when editing
				GameEvents.EditorPropertyEvent(false);
				break;

			case EditorState.DetailsSelected:
				ResetCamera();
				// Don't show player when editing
				GameEvents.EditorPropertyEvent(false);
				break;

			case EditorState.ShowProperties:
				GameEvents.EditorPropertyEvent(true);
				break;
		}
	}

	/// <summary>
	/// Does nothing while the editor is closed or the pointer is over UI; otherwise a left-button
	/// press is raycast, and the state decides whether it applies a wall type, item, detail or
	/// property view.
	/// </summary>
	void Update()
	{		
		if(currentState == EditorState.None)
		{
			return;
		}

		if (EventSystem.current.IsPointerOverGameObject())
		{
            return;
		}

		if (currentState == EditorState.ItemSelect)
		{
			if (Input.GetMouseButtonDown(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
			  
				if (Physics.Raycast(ray, out hit))
				{
					// Only a Room on the exact object hit counts, since GetComponent does not
					// search parents.
					Room room = hit.transform.gameObject.GetComponent<Room>();
					if(room != null)
					{
						itemList.IsContracted(true);

						Debug.Log("Room selected : " + room.Position.row + " " + room.Position.col );
						currentRoom = room;

						// Each click creates a fresh ItemData, so clicking the same room again
						// adds another item of the selected type.
						ItemData item = new ItemData();
						item.type = (ItemData.Type)selectedItemType;

						currentRoom.AddItemData(item);
					}
				}
			}
			
			return;
		}

		if (currentState == EditorState.DetailsSelected)
		{
			if (Input.GetMouseButtonDown(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
			  
				if (Physics.Raycast(ray, out hit))
				{
					Room room = hit.transform.gameObject.GetComponent<Room>();
					if(room != null)
					{
						detailsList.IsContracted(true);

						Debug.Log("Room selected : " + room.Position.row + " " + room.Position.col );
						currentRoom = room;

						DetailData detail = new DetailData();
						detail.type = (DetailData.Type)selectedDetailsType;

						currentRoom.AddDetailData(detail);

					}
				}
			}
			
			return;
		}

		// Update Walls
		if (currentState ==  EditorState.WallTypeSelect)
		{
			if (Input.GetMouseButtonDown(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
			  
				if (Physics.Raycast(ray, out hit))
				{
					EditorWall wall = hit.transform.gameObject.GetComponent<EditorWall>();
		  	
					if(wall != null)
					{
						wallList.IsContracted(true);

						RoomData.Wall wallDir = wall.direction;
						// The wall reports its owning room, and the type is applied to that room's
						// wall in the wall's direction.
						Room room = wall.GetRoom();

						Debug.Log("wall selected in room : " + room.Position.row + " " + room.Position.col + 
							" wall direction : " + wallDir.ToString());

						currentRoom = room;

						currentRoom.SetWallType(wallDir, (WallData.Type)selectedWallType);
					}
				}
			}
		}

		if (currentState ==  EditorState.ShowProperties)
		{
			if (Input.GetMouseButtonDown(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
			  
				if (Physics.Raycast(ray, out hit))
				{
					PropertyBase property = hit.transform.gameObject.GetComponent<PropertyBase>();

					if(property != null)
					{
						// Fetched lazily on the first property click; until then SetState skips
						// hiding the panel.
						if(propertyPanel == null)
						{
							propertyPanel = propertyOverlay.GetComponent<PropertyPanel>();
						}

						List<PropertyBase.PropertyData> list = property.GetPropertyData();

						// Zoom happens only when the panel received at least one entry; a null or
						// empty list resets the camera instead.
						bool propertiesShown = false;
						// If there is property data, show the property panel
						if(list != null)
						{
							if(list.Count > 0)
							{
								propertiesShown = true;
								// Hiding first destroys the previous rows and zeroes the height
								// total, so the new rows are not stacked on the old ones.
								propertyPanel.Hide();
								propertyOverlay.SetActive(true);
								propertyPanel.SetProperties(list);
							}
						}

						if(property.zoomIn && propertiesShown)
						{
							// Zooming swaps in the zoomed padding and a minimum distance of 1;
							// ResetCamera restores the saved padding and 0.
							proceduralCamera.cameraPadding = zoomedPadding;
							proceduralCamera.minimumDistance = 1f;
							proceduralCamera.FocusOnObjects(proceduralCamera.GetObjectBounds(new Transform[]{property.zoomObject}), true, -1, Ease.OutQuad);
						}
						else
						{
							ResetCamera();
						}
					}
				}
			}
		}
	}

	void ResetCamera()
	{
		// Skipped until Start has saved the normal padding.
		if(cameraPadding != null)
		{
			proceduralCamera.cameraPadding = cameraPadding;
			proceduralCamera.minimumDistance = 0;
			proceduralCamera.FocusOnObjects(proceduralCamera.GetObjectBounds(proceduralCamera.GetLevelCorners()), true, -1, Ease.OutQuad);
		}
	}

	void SetupItemLists()
	{
		BuildWallTypeList();
		BuildItemList();
		BuildDetailsList();
	}

	void BuildWallTypeList()
	{
		// Unity's bool conversion also treats a destroyed component as missing, so the list is
		// rebuilt in that case.
		if(!wallList)
		{
			wallList = typeSelectOverlay.GetComponent<EditorList>();
			wallList.levelEditor = this;
			string[] wallTypeNames = System.Enum.GetNames(typeof(WallData.Type));
			wallList.BuildList(wallTypeNames);
		}
	}

	void BuildItemList()
	{
		if(!itemList)
		{
			itemList = itemSelectOverlay.GetComponent<EditorList>();
			itemList.levelEditor = this;
			string[] itemTypeNames = System.Enum.GetNames(typeof(ItemData.Type));
			itemList.BuildList(itemTypeNames);
		}
	}

	void BuildDetailsList()
	{
		if(!detailsList)
		{
			detailsList = detailsSelectOverlay.GetComponent<EditorList>();
			detailsList.levelEditor = this;
			string[] detailsTypeNames = System.Enum.GetNames(typeof(DetailData.Type));
			detailsList.BuildList(detailsTypeNames);
		}
	}

	/// <summary>
	/// Called when the mouse catcher is clicked: deselects everything, returns to property mode and
	/// recenters the camera.
	/// </summary>
	public void ClearAllLists()
	{
		ResetLists();

		SetState(EditorState.ShowProperties);

		ResetCamera();
	}

	/// <summary>
	/// Null checks cover calls made before the lists are built, such as SetState(None) before edit
	/// mode first opens.
	/// </summary>
	public void ResetLists()
	{
		if(itemList != null)
		{
			itemList.ClearSelection();
			itemList.IsContracted(true);
		}

		if(detailsList != null)
		{
			detailsList.ClearSelection();
			detailsList.IsContracted(true);
		}

		if(wallList != null)
		{
			wallList.ClearSelection();
			wallList.IsContracted(true);
		}

		selectedItemType = -1;
		selectedWallType = -1;
		selectedDetailsType = -1;
	}

	/// <summary>
	/// listIndex 0 is walls, 1 is items and 2 is details. For example, picking wall entry 3 while
	/// selectedWallType is -1 clears the other two lists and enters WallTypeSelect with 3. Picking
	/// entry 3 again clears the wall list, resets all three indices to -1 and returns to
	/// ShowProperties.
	/// </summary>
	public void ListItemSelected(int listIndex, int index)
	{
		// Wall List
		if(listIndex == 0)
		{
			if(index != selectedWallType)
			{
				itemList.ClearSelection();
				detailsList.ClearSelection();
				selectedItemType = -1;
				selectedDetailsType = -1;

				itemList.IsContracted(true);
				detailsList.IsContracted(true);

				selectedWallType = index;
				SetState(EditorState.WallTypeSelect);
			}
			else
			{
				wallList.ClearSelection();
				selectedItemType = -1;
				selectedWallType = -1;
				selectedDetailsType = -1;
				SetState(EditorState.ShowProperties);
			}
		}

		// Item List
		if(listIndex == 1)
		{
			if(index != selectedItemType)
			{
				wallList.ClearSelection();
				detailsList.ClearSelection();

				selectedWallType = -1;
				selectedDetailsType = -1;

				wallList.IsContracted(true);
				detailsList.IsContracted(true);

				selectedItemType = index;
				SetState(EditorState.ItemSelect);
			}
			else
			{
				itemList.ClearSelection();
				selectedItemType = -1;
				selectedWallType = -1;
				selectedDetailsType = -1;
				SetState(EditorState.ShowProperties);
			}
		}

		// Details List
		if(listIndex == 2)
		{
			if(index != selectedDetailsType)
			{
				wallList.ClearSelection();
				itemList.ClearSelection();

				selectedWallType = -1;
				selectedItemType = -1;

				wallList.IsContracted(true);
				itemList.IsContracted(true);

				selectedDetailsType = index;
				SetState(EditorState.DetailsSelected);
			}
			else
			{
				detailsList.ClearSelection();
				selectedItemType = -1;
				selectedWallType = -1;
				selectedDetailsType = -1;
				SetState(EditorState.ShowProperties);
			}
		}
	}
	
	public void StarChanged(int starId, int starLimit)
	{
		ResetCamera();

		// starId must be a valid index into the tracker's stars array.
		TrackingManager.tracker.stars[starId] = starLimit;
	}

	public void SaveLevel()
	{
		// The flag is cleared before SaveLevelEvent fires, so its handlers already see edit mode
		// off.
		Defines.editMode = false;
		GameEvents.SaveLevelEvent();
		Debug.Log("Save level");

		levelManager.SaveLevel();
	}

	public void AddRow()
	{
		Debug.Log("Add row");
	}

	public void AddCol()
	{
		Debug.Log("Add column");
	}


	public void RemoveRow()
	{
		Debug.Log("Remove row");
	}

	public void RemoveCol()
	{
		Debug.Log("Remove column");
	}

	public void NewLevel()
	{
		ResetCamera();

		// This block is released by CloseNewLevelPanel or by SetState(None) while the panel is
		// open.
		InputEvents.BlockInputEvent(true, "LevelEditor", "NewLevel");
		newLevelPanel.SetActive(true);
	}

	public void CreateLevel(string newLevelName, int newLevelWidth, int newLevelHeight)
	{
		// The panel is closed and input unblocked before the level manager builds the new level.
		CloseNewLevelPanel();
		levelManager.CreateLevel(newLevelName, newLevelWidth,  newLevelHeight);
	}

	public void CloseNewLevelPanel()
	{
		InputEvents.BlockInputEvent(false, "LevelEditor", "CloseNewLevelPanel");
		newLevelPanel.SetActive(false);
	}

	public void CancelClicked()
	{
		// Leaves edit mode and raises a level reset without saving.
		Defines.editMode = false;
		SystemEvents.LevelResetEvent();
	}

	public void ItemRemoved()
	{
		// Called by a name row after its remove callback; propertyPanel exists by then because
		// that row was created through it.
		propertyPanel.Hide();
		propertyOverlay.SetActive(false);
		ResetCamera();
	}
}
