/*
 * Describes an Item for the editor and copies its edits back to the Item when a level is saved. On
 * Start it registers with the parent RoomProperty, which calls UpdateData to build a name with a
 * remove callback, an ID changer from 0 to 10, a position entry for collectibles only, and a
 * spacer. Edits made through the ID and position entries are not applied straight away. The save
 * event handler copies values that differ back to the Item. For a spawn point, the name's object
 * is the scene's Character, looked up once and then cached.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ItemProperty : PropertyBase
{
    private Item item;
    private IDChangerProperty idChanger;
    private PositionProperty posProp;
    private RoomProperty roomProperty;
    private GameObject character;

    void OnEnable()
    {
        GameEvents.saveLevelEventHandler += SaveLevelHandler;
    }

    void OnDisable()
    {
        GameEvents.saveLevelEventHandler -= SaveLevelHandler;
    }

    // Use this for initialization
    void Start()
    {
        if (roomProperty == null)
        {
            roomProperty = GetComponentInParent<RoomProperty>();
            roomProperty.RegisterPropertyBase(this);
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
        properties.Clear();

        if (item == null)
        {
            item = GetComponent<Item>();
        }

        // Name
        NameProperty nameProp = new NameProperty();
        nameProp.name = item.Type.ToString();
        if (item.Type == ItemData.Type.SpawnPoint)
            nameProp.obj = character = character == null ? FindObjectOfType<Character>().gameObject : character;
        else
            nameProp.obj = item.GetItem().gameObject;
        nameProp.removeCallback = new UnityEvent();
        nameProp.removeCallback.AddListener(item.Remove);
        properties.Add(nameProp);

        // ID
        idChanger = new IDChangerProperty();
        idChanger.ID = item.Id;
        idChanger.min = 0;
        idChanger.max = 10;
        properties.Add(idChanger);

        // Positioning
        if (item.Type == ItemData.Type.Collectible)
        {
            posProp = new PositionProperty();
            // Vector3 is a value type, so the property holds its own copy of the offset.
            // SaveLevelHandler compares that copy with the item's offset to detect an edit.
            posProp.positionOffset = item.positionOffset;
            posProp.transform = item.GetItem().transform;
            properties.Add(posProp);
        }

        properties.Add(new SpacerProperty());
    }

    void SaveLevelHandler()
    {
        // Before the first UpdateData there is no ID changer, so a save changes nothing.
        if (item == null || idChanger == null)
            return;

        if (idChanger.ID != item.Id)
            item.Id = idChanger.ID;

        // Position update
        if (item == null || posProp == null)
            return;

        if (posProp.positionOffset != item.positionOffset)
            item.positionOffset = posProp.positionOffset;
    }
}
