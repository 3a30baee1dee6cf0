// Builds the level editor of the Level scene: the three type lists, the new-level popup, the star
// pickers, the property panel with the field prefabs it instantiates, and the mouse catcher; and
// the editor parts of the room prefab (its editor walls and property components).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds every editor object in code through Kit helpers. Build assembles the editor once and
/// hands back its root, while RoomParts works only on the single room passed in, and the two share
/// no state.
/// </summary>
public static class EditorUi
{
	/// <summary>
	/// Creates the editor root at screen size, attaches LevelEditor, and fills in its references
	/// one by one. It returns the root still active, while the editor panel, the property overlay
	/// and the new-level popup are left inactive.
	/// </summary>
	public static GameObject Build (Transform canvas, LevelManager levelManager, ProceduralCamera camera)
	{
		GameObject go = Kit.Ui("Editor", canvas, Screen.width, Screen.height);
		LevelEditor editor = go.AddComponent<LevelEditor>();
		editor.levelManager = levelManager;
		editor.proceduralCamera = camera;

		// The mouse catcher is a root object, not a child of the canvas, so it sits in world space
		// at z 5 with a 200 by 200 collider that raycasts can hit.
		editor.mouseCatcher = Kit.Root("MouseCatcher");
		editor.mouseCatcher.transform.position = new Vector3(0, 0, 5);
		editor.mouseCatcher.AddComponent<BoxCollider>().size = new Vector3(200, 200, 1);
		editor.mouseCatcher.AddComponent<MouseCatcher>();

		GameObject panel = Kit.Ui("EditorPanel", go.transform, Screen.width, Screen.height);
		editor.editorPanel = panel;
		Kit.TextButton<UIButton>("NewLevelButton", panel.transform, "ID_EDITOR_NEW", editor.NewLevel);
		Kit.TextButton<UIButton>("SaveLevelButton", panel.transform, "ID_EDITOR_SAVE", editor.SaveLevel);
		Kit.TextButton<UIButton>("CancelButton", panel.transform, "ID_EDITOR_CANCEL", editor.CancelClicked);
		// The three lists get indexes 0, 1 and 2. nextList then chains walls to items and items to
		// details; details is given no next list here.
		EditorList walls = List(panel.transform, "WallTypes", 0);
		EditorList items = List(panel.transform, "Items", 1);
		EditorList details = List(panel.transform, "Details", 2);
		walls.nextList = items;
		items.nextList = details;
		editor.typeSelectOverlay = walls.gameObject;
		editor.itemSelectOverlay = items.gameObject;
		editor.detailsSelectOverlay = details.gameObject;

		// starNumber is zero-based (0 to 2), while the object and button names are one-based
		// (StarPicker1 to StarPicker3).
		StarPicker[] stars = new StarPicker[3];
		for (int i = 0; i < stars.Length; i++)
		{
			StarPicker star = Kit.Ui("StarPicker" + (i + 1), panel.transform).AddComponent<StarPicker>();
			star.levelEditor = editor;
			star.starNumber = i;
			star.valueField = Kit.PlainLabel("StarMoves", star.transform);
			star.StarNumberField = Kit.PlainLabel("StarNumber", star.transform);
			Kit.IconButton("StarUp" + (i + 1), star.transform, star.IncreaseValue);
			Kit.IconButton("StarDown" + (i + 1), star.transform, star.DecreaseValue);
			stars[i] = star;
		}
		// Neighbours are linked in a second pass because a picker's next one does not exist yet
		// during the first loop. The first picker gets a null prev and the last a null next.
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].prevStarPicker = i > 0 ? stars[i - 1] : null;
			stars[i].nextStarPicker = i < stars.Length - 1 ? stars[i + 1] : null;
		}

		editor.propertyOverlay = Kit.Ui("PropertyOverlay", go.transform, 500, 0);
		PropertyPanel properties = editor.propertyOverlay.AddComponent<PropertyPanel>();
		// This must come before Fields, which copies panel.levelEditor into the name field.
		properties.levelEditor = editor;
		Fields(properties);
		editor.newLevelPanel = NewLevelPanel(go.transform, editor);
		editor.propertyOverlay.SetActive(false);
		panel.SetActive(false);
		return go;
	}

	/// <summary>
	/// The header string is the list's own object name. The row is a template built once, with a
	/// minimum height of 50, whose button calls item.Pressed; the scroll list starts with an empty
	/// item list.
	/// </summary>
	static EditorList List (Transform parent, string name, int index)
	{
		EditorList list = Kit.Ui(name, parent).AddComponent<EditorList>();
		list.listIndex = index;
		list.headerString = name;
		list.headerLabel = Kit.PlainLabel(name + "Header", list.transform);
		list.contractButtonText = Kit.PlainLabel("Contract", list.transform);
		Kit.IconButton(name + "Toggle", list.transform, list.ToggleContract);
		UIScrollList scroll = Kit.Ui(name + "Scroll", list.transform).AddComponent<UIScrollList>();
		scroll.contentPanel = Kit.Ui("Content", scroll.transform).transform;
		scroll.itemList = new System.Collections.Generic.List<UIScrollList.ListItem>();
		GameObject row = Kit.Prefab(name + "Row");
		row.AddComponent<RectTransform>();
		row.AddComponent<CanvasGroup>();
		row.AddComponent<LayoutElement>().minHeight = 50;
		EditorListItem item = row.AddComponent<EditorListItem>();
		item.buttonObject = row.AddComponent<Button>();
		item.buttonObject.onClick.AddListener(item.Pressed);
		item.textObject = Kit.Label("Label", row.transform, string.Empty);
		item.selectionField = Kit.Ui("Selected", row.transform);
		scroll.listItem = row;
		list.scrollList = scroll;
		return list;
	}

	/// <summary>
	/// The fields array holds name, width and height in that order. The popup is deactivated before
	/// it is returned.
	/// </summary>
	static GameObject NewLevelPanel (Transform parent, LevelEditor editor)
	{
		GameObject go = Kit.Ui("NewLevelPopup", parent);
		NewLevelPopup popup = go.AddComponent<NewLevelPopup>();
		popup.levelEditor = editor;
		InputField name = Field("LevelName", go.transform, popup.OnLevelNameChange);
		InputField width = Field("LevelWidth", go.transform, popup.OnLevelWidthChange);
		InputField height = Field("LevelHeight", go.transform, popup.OnLevelHeightChange);
		popup.fields = new Selectable[] { name, width, height };
		Kit.TextButton<UIButton>("CreateLevelButton", go.transform, "ID_EDITOR_CREATE", popup.CreateLevel);
		Kit.IconButton("CloseNewLevel", go.transform, popup.CloseNewLevelPanel);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// onValueChanged fires on every edit, so the popup's handler sees each keystroke, not only the
	/// finished text.
	/// </summary>
	static InputField Field (string name, Transform parent, UnityAction<string> changed)
	{
		InputField field = Kit.Ui(name, parent).AddComponent<InputField>();
		field.textComponent = Kit.PlainLabel("Text", field.transform);
		field.onValueChanged.AddListener(changed);
		return field;
	}

	/// <summary>
	/// Builds a field template with a minimum height of 60 and the property component T. Callers
	/// store its gameObject on the panel as the prefab.
	/// </summary>
	static T Field<T> (string name) where T : PropertyFieldBase
	{
		GameObject go = Kit.Prefab(name);
		go.AddComponent<RectTransform>();
		go.AddComponent<LayoutElement>().minHeight = 60;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Builds one template per property kind and stores each on the PropertyPanel.
	/// </summary>
	static void Fields (PropertyPanel panel)
	{
		NamePropertyField name = Field<NamePropertyField>("NameField");
		name.levelEditor = panel.levelEditor;
		name.nameLabel = Kit.PlainLabel("PropertyName", name.transform);
		// checkBox and removeButton keep the GameObjects of the IconButtons that Kit.IconButton
		// returns, and hideButtonIcon keeps the toggle's image.
		name.checkBox = Kit.IconButton("ToggleObject", name.transform, name.ToggleObjectActive).gameObject;
		name.hideButtonIcon = name.checkBox.GetComponent<IconButton>().image;
		name.removeButton = Kit.IconButton("RemoveObject", name.transform, name.Remove).gameObject;
		name.showIcon = Kit.Sprite("Show");
		name.hideIcon = Kit.Sprite("Hide");
		panel.nameFieldPrefab = name.gameObject;

		IDPropertyField id = Field<IDPropertyField>("IdField");
		id.idLabel = Kit.PlainLabel("IdValue", id.transform);
		Kit.IconButton("IdUp", id.transform, id.IncreaseId);
		Kit.IconButton("IdDown", id.transform, id.DecreaseId);
		panel.idFieldPrefab = id.gameObject;

		VariationPropertyField variation = Field<VariationPropertyField>("VariationField");
		variation.variationLabelLabel = Kit.PlainLabel("VariationValue", variation.transform);
		Kit.IconButton("VariationUp", variation.transform, variation.IncreaseId);
		Kit.IconButton("VariationDown", variation.transform, variation.DecreaseId);
		panel.variationFieldPrefab = variation.gameObject;

		InfoPropertyField info = Field<InfoPropertyField>("InfoField");
		info.infoLabel = Kit.PlainLabel("Info", info.transform);
		panel.infoFieldPrefab = info.gameObject;
		panel.spacerPrefab = Field<SpacerField>("SpacerField").gameObject;

		// The checkbox list and the detail list are both given a header, an all-checked image with
		// check and dash sprites, a row holder and a row template. Only the detail list gets an
		// all-rows toggle here.
		CheckboxListField checkboxes = Field<CheckboxListField>("CheckboxListField");
		checkboxes.headerLabel = Kit.PlainLabel("ListHeader", checkboxes.transform);
		checkboxes.checkMark = Kit.Image("AllChecked", checkboxes.transform);
		checkboxes.checkMarkSprite = Kit.Sprite("Check");
		checkboxes.dashSprite = Kit.Sprite("Dash");
		checkboxes.rowHolder = Kit.Ui("Rows", checkboxes.transform).transform;
		GameObject checkboxRow = Kit.Prefab("CheckboxRow");
		checkboxRow.AddComponent<RectTransform>();
		CheckboxListRow row = checkboxRow.AddComponent<CheckboxListRow>();
		row.label = Kit.PlainLabel("RowLabel", checkboxRow.transform);
		row.checkMark = Kit.Ui("RowChecked", checkboxRow.transform);
		// interactionEvent is created empty so that listeners can be added to each row copy.
		row.interactionEvent = new UnityEvent();
		Kit.IconButton("RowToggle", checkboxRow.transform, row.ToggleIsChecked);
		checkboxes.rowPrefab = checkboxRow;
		panel.CheckboxListFieldPrefab = checkboxes.gameObject;

		DetailListField detailList = Field<DetailListField>("DetailListField");
		detailList.headerLabel = Kit.PlainLabel("ListHeader", detailList.transform);
		detailList.checkMark = Kit.Image("AllChecked", detailList.transform);
		detailList.checkMarkSprite = Kit.Sprite("Check");
		detailList.dashSprite = Kit.Sprite("Dash");
		detailList.rowHolder = Kit.Ui("Rows", detailList.transform).transform;
		Kit.IconButton("AllRowsToggle", detailList.transform, detailList.ToggleIsChecked);
		GameObject detailRow = Kit.Prefab("DetailRow");
		detailRow.AddComponent<RectTransform>();
		DetailListRow dRow = detailRow.AddComponent<DetailListRow>();
		dRow.label = Kit.PlainLabel("RowLabel", detailRow.transform);
		dRow.checkMark = Kit.Ui("RowChecked", detailRow.transform);
		dRow.interactionEvent = new UnityEvent();
		Kit.IconButton("RowToggle", detailRow.transform, dRow.ToggleIsChecked);
		// Each detail row also gets horizontal and vertical flip buttons, and their icons are
		// taken from those buttons' IconButton images.
		dRow.ScaleHButton = Kit.IconButton("FlipH", detailRow.transform, dRow.ToggleScaleH).gameObject;
		dRow.ScaleVButton = Kit.IconButton("FlipV", detailRow.transform, dRow.ToggleScaleV).gameObject;
		dRow.ScaleHIcon = dRow.ScaleHButton.GetComponent<IconButton>().image;
		dRow.ScaleVIcon = dRow.ScaleVButton.GetComponent<IconButton>().image;
		detailList.rowPrefab = detailRow;
		panel.DetailListFieldPrefab = detailList.gameObject;

		PositionPropertyField position = Field<PositionPropertyField>("PositionField");
		// The stepper IDs 0, 1 and 2 stand for x, y and z, and each stepper reports through
		// UpdateAxisValue with its ID.
		position.xPos = Stepper("PosX", position, 0);
		position.yPos = Stepper("PosY", position, 1);
		position.zPos = Stepper("PosZ", position, 2);
		// A snap button for each of the 25 snap positions that the field holds.
		for (int i = 0; i < 25; i++)
		{
			// Snap builds each closure with its own copy of i. A lambda written here would share
			// the loop variable, and all 25 buttons would see its final value, 25.
			Kit.IconButton("Snap" + i, position.transform, Snap(position, i));
		}
		panel.PositionFieldPrefab = position.gameObject;
	}

	/// <summary>
	/// Builds a labelled stepper with up and down buttons, and routes its Listener to the field's
	/// UpdateAxisValue.
	/// </summary>
	static PositionStepper Stepper (string name, PositionPropertyField field, int id)
	{
		PositionStepper stepper = Kit.Ui(name, field.transform).AddComponent<PositionStepper>();
		stepper.ID = id;
		stepper.label = Kit.PlainLabel("Value", stepper.transform);
		stepper.Listener = new PositionStepperEvent();
		stepper.Listener.AddListener(field.UpdateAxisValue);
		Kit.IconButton(name + "Up", stepper.transform, stepper.Increase);
		Kit.IconButton(name + "Down", stepper.transform, stepper.Decrease);
		// A press on the stepper starts scrubbing its value, the release ends it.
		EventTrigger trigger = stepper.gameObject.AddComponent<EventTrigger>();
		// Host's drag command finds this EventTrigger by the stepper's name and calls its
		// pointer-down and pointer-up directly around the simulated drag.
		trigger.triggers.Add(Entry(EventTriggerType.PointerDown, data => stepper.StartDrag()));
		trigger.triggers.Add(Entry(EventTriggerType.PointerUp, data => stepper.StopDrag()));
		return stepper;
	}

	/// <summary>
	/// Wraps one callback in an EventTrigger entry for a single event type.
	/// </summary>
	static EventTrigger.Entry Entry (EventTriggerType type, UnityAction<BaseEventData> call)
	{
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = type;
		entry.callback.AddListener(call);
		return entry;
	}

	/// <summary>
	/// Taking side as a parameter fixes its value per call, so each snap button sends its own index
	/// to SnappToSide.
	/// </summary>
	static UnityAction Snap (PositionPropertyField field, int side)
	{
		return () => field.SnappToSide(side);
	}

	/// <summary>The room's editor parts: a wall to click on each side, and what tells each part's properties.</summary>
	public static void RoomParts (Room room)
	{
		// Adds the property components to the room, its front wall and its static back wall.
		room.gameObject.AddComponent<RoomProperty>();
		room.frontWall.AddComponent<FrontWallProperty>();
		room.staticBackWall.AddComponent<BackWallProperty>();
		room.editorWalls = new GameObject[4];
		// The order of sides is the order of editorWalls: Left, Right, Top, Bottom.
		RoomData.Wall[] sides = { RoomData.Wall.Left, RoomData.Wall.Right, RoomData.Wall.Top, RoomData.Wall.Bottom };
		for (int i = 0; i < sides.Length; i++)
		{
			GameObject wall = Kit.Go("EditorWall" + sides[i], room.transform);
			// The first two sides are the left and right walls, so "across" is true for them.
			bool across = i < 2;
			// Left and right sit at x -0.45 and 0.45, top and bottom at y 0.45 and -0.45, and all
			// sit at z -0.2. For example, i equal to 3 (Bottom) gives (0, -0.45, -0.2).
			wall.transform.localPosition = new Vector3(across ? (i == 0 ? -0.45f : 0.45f) : 0, across ? 0 : (i == 2 ? 0.45f : -0.45f), -0.2f);
			BoxCollider box = wall.AddComponent<BoxCollider>();
			// A left or right wall is a thin upright strip, 0.1 wide by 0.8 high, and a top or
			// bottom wall is the same strip laid flat.
			box.size = across ? new Vector3(0.1f, 0.8f, 0.2f) : new Vector3(0.8f, 0.1f, 0.2f);
			wall.AddComponent<EditorWall>().direction = sides[i];
			wall.AddComponent<WallProperty>();
			// Each editor wall starts inactive.
			wall.SetActive(false);
			room.editorWalls[i] = wall;
		}
	}
}
