/*
 * Exposes one wall of a room to the editor and saves ID edits back to the wall's data. Awake finds
 * the Wall in the parent Room that matches the EditorWall's direction, sets that wall's property
 * to this component, and builds a row/column label. UpdateData fetches the wall data again and
 * rebuilds a name and an information line. Non-solid walls also get an ID changer, and walls with
 * more than one variation get a variation changer. Variation edits go straight to the wall data
 * through its callback. ID edits are only copied when the save-level event fires.
 */
using UnityEngine;
using UnityEngine.Events;

public class WallProperty : PropertyBase {

    private Wall wall;
    private WallBase wallBase;
    private NameProperty nameProp;
    private IDChangerProperty idChanger;
    private VariationChangerProperty variationChanger;

    private string roomID;

    void OnEnable()
    {
        GameEvents.saveLevelEventHandler += SaveLevelHandler;
    }

    void OnDisable()
    {
        GameEvents.saveLevelEventHandler -= SaveLevelHandler;
    }

    void Awake()
    {
        Room r = GetComponentInParent<Room>();
        roomID = r.Position.row + " :: col : " + r.Position.col;

        EditorWall ew = GetComponent<EditorWall>();

        wall = r.GetWall(ew.direction);
        wall.property = this;
    }

    public override void UpdateData()
    {
        // Fetched on every rebuild, so SaveLevelHandler writes to the wall data last shown.
        wallBase = wall.GetWallData();

        properties.Clear();

        // Name Property
        nameProp = new NameProperty();
        nameProp.name = "WALL : " + wall.GetWallType().ToString();
        properties.Add(nameProp);

        // Setup ID string data
        string idString = string.Empty;

        // Id Changer
        if (wallBase.Type != WallData.Type.Solid)
        {
            idChanger = new IDChangerProperty();
            idChanger.ID = wallBase.Id;
            idChanger.min = 0;
            idChanger.max = 10;
            properties.Add(idChanger);
            // Only non-solid walls add their state to the information line.
            idString = " :: State : " + wallBase.State.ToString();
        }

        // Variation
        if (wallBase.variations.Length > 1)
        {
            variationChanger = new VariationChangerProperty();
            variationChanger.variation = wallBase.Variation;
            // This range runs from -1 to the last index, unlike the front wall's fixed range of
            // 0–15.
            variationChanger.min = -1;
            variationChanger.max = wallBase.variations.Length - 1;
            variationChanger.changeCallback = new VariationChangerProperty.VariationChangeEvent();
            variationChanger.changeCallback.AddListener(wallBase.SetVariation);
            properties.Add(variationChanger);
        }

        // Information
        InformationProperty infoProp = new InformationProperty();
        infoProp.information = "Room :: row : " + roomID + " :: Direction : " + wall.direction.ToString() + idString;
        properties.Add(infoProp);
    }

    /// <summary>
    /// idChanger stays null until a non-solid wall has been shown, so saves skip walls that never
    /// had an ID changer.
    /// </summary>
    void SaveLevelHandler()
    {
        // Update Wall ID value if different from property value
        if (idChanger != null && idChanger.ID != wallBase.Id)
            wallBase.Id = idChanger.ID;
    }
}
