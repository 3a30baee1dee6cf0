/*
 * Exposes a room's back wall to the property panel. Start finds the parent RoomProperty, registers
 * with it and caches the back wall's data and UV helper. UpdateData rebuilds the panel rows
 * whenever it is called, and choosing a variation writes it to the wall data and shifts the wall
 * texture sideways.
 */
using UnityEngine;

public class BackWallProperty : PropertyBase {
    private RoomProperty roomProperty;
    private VariationChangerProperty variationChanger;

    private WallData wallData;
    UVHelper uvHelper;


    void Start() {
        // roomProperty is assigned only here, so OnDestroy unregisters only when this block has
        // run.
        if (roomProperty == null) {
            roomProperty = GetComponentInParent<RoomProperty>();
            wallData = roomProperty.GetComponent<Room>().data.backWallData;
            roomProperty.RegisterPropertyBase(this);

            uvHelper = GetComponent<UVHelper>();
        }
    }

    void OnDestroy() {
        if (roomProperty != null) {
            roomProperty.RemovePropertyBase(this);
        }
    }

    public override void UpdateData() {

        properties.Clear();


        NameProperty propName = new NameProperty();
        propName.name = "Back Wall";
        properties.Add(propName);


        variationChanger = new VariationChangerProperty();
        variationChanger.variation = wallData.variation;
        variationChanger.min = -1;
        variationChanger.max = 3;
        variationChanger.changeCallback = new VariationChangerProperty.VariationChangeEvent();
        variationChanger.changeCallback.AddListener(VariationChanged);
        properties.Add(variationChanger);

        properties.Add(new SpacerProperty(20));

    }

    void VariationChanged(int variation) {

        // The raw value, including -1, is saved, and a concrete index 0 to 3 is drawn only for
        // display. For example, variation 2 gives a UV offset of x 0.5.
        wallData.variation = variation;

        if(variation == -1) {
            variation = Random.Range(0, 4);
        }

        uvHelper.offset = new Vector2(0.25f * variation, 0);
        uvHelper.Refresh();
    }
}
