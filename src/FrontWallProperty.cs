/*
 * Supplies the editor's property list for a room's front wall and applies variation edits to it.
 * On Awake it registers with the parent RoomProperty, which calls UpdateData through
 * GetPropertyData. UpdateData then binds to the room's front wall data and builds a name, a 0–15
 * variation changer and a spacer. Picking a variation stores it in the wall data and moves the UV
 * offset to one cell of a 4x4 texture grid.
 */
using UnityEngine;
using UnityEngine.Events;

public class FrontWallProperty : PropertyBase {

    private RoomProperty roomProperty;
    private VariationChangerProperty variationChanger;
    private WallData wallData;
    private UVHelper uvHelper;

    private bool initialized = false;

    void Awake()
    {
        // The null check keeps registration to one call per component.
        if (roomProperty == null)
        {
            roomProperty = GetComponentInParent<RoomProperty>();
            roomProperty.RegisterPropertyBase(this);
            uvHelper = GetComponent<UVHelper>();
        }
    }

    void Init()
    {
        if (initialized) {
            return;
        }

        RoomData data = roomProperty.GetComponent<Room>().data;
        wallData = data.frontWallData;

        // A room with no front wall data gets a new WallData stored on the room, so later
        // variation edits persist there.
        if (wallData == null) {
            wallData = new WallData { };
            data.frontWallData = wallData;
        }
    }

    void OnDestroy()
    {
        if (roomProperty != null) {
            roomProperty.RemovePropertyBase(this);
        }
    }

    public override void UpdateData()
    {
        Init();

        properties.Clear();

        // Name
        NameProperty nameProp = new NameProperty();
        nameProp.name = "Front Wall";
        nameProp.obj = gameObject;
        properties.Add(nameProp);

        // Variation
        variationChanger = new VariationChangerProperty();
        // A stored -1 is shown as variation 0.
        variationChanger.variation = wallData.variation == -1 ? 0 : wallData.variation;
        variationChanger.min = 0;
        variationChanger.max = 15;
        variationChanger.changeCallback = new VariationChangerProperty.VariationChangeEvent();
        variationChanger.changeCallback.AddListener(VariationChanged);
        properties.Add(variationChanger);

        properties.Add(new SpacerProperty());
        
    }

    void VariationChanged(int variation)
    {
        wallData.variation = variation;
        // Column is variation mod 4 and row is variation / 4, each a quarter step. For variation
        // 6: x = 0.25 * 2 = 0.5 and y = -0.25 * (1 % 4) = -0.25.
        uvHelper.offset = new Vector2(0.25f * (variation % 4), -0.25f * (Mathf.Floor(variation * 0.25f) % 4));
        uvHelper.Refresh();
    }
}
