/*
 * Base for room items that react to global game events. While enabled it subscribes to those
 * events, filters them by its id (and for proximity events by type too), then calls virtual hooks
 * that subclasses override. Type, state, ids and position offset all live in the ItemData object,
 * so assigning a new data replaces them together. In edit mode, Show fires the AllRoomsShown hook
 * immediately.
 */
using UnityEngine;

public class ItemBase : MonoBehaviour {

    
    public ItemData data;
    public int defaultId;
    /// <summary>
    /// Runtime activation flag set by subclasses and kept outside data.
    /// </summary>
    public bool isActivated;
    
    private Room _room;


    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means a hidden item, one that Hide has
    /// deactivated, receives no events.
    /// </summary>
    void OnEnable() {
        GameEvents.onAllRoomsShownEvent += OnAllRoomsShown;
        GameEvents.itemAddedEvent += HandleItemAddedEvent;
        GameEvents.allItemsAddedEvent += HandleAllItemsAddedEvent;
        GameEvents.buttonTriggerEvent += HandleButtonTriggerEvent;
        GameEvents.proximityTriggerEvent += HandleProximityTriggerEvent;
        GameEvents.itemPickupEvent += HandleItemPickupEvent;
    }

    void OnDisable() {
        GameEvents.onAllRoomsShownEvent -= OnAllRoomsShown;
        GameEvents.itemAddedEvent -= HandleItemAddedEvent;
        GameEvents.allItemsAddedEvent -= HandleAllItemsAddedEvent;
        GameEvents.buttonTriggerEvent -= HandleButtonTriggerEvent;
        GameEvents.proximityTriggerEvent -= HandleProximityTriggerEvent;
        GameEvents.itemPickupEvent -= HandleItemPickupEvent;
    }


    void OnAllRoomsShown() {
        AllRoomsShown();
    }

    /// <summary>
    /// Only proximity events check type as well as id. Button, pickup and item-added events match
    /// on id alone, so every item sharing that id responds, whatever its type.
    /// </summary>
    void HandleProximityTriggerEvent(ItemData.Type type, int itemId, int uniqueId) {
        if (type == this.Type && itemId == Id) {
            ProximityActivate(uniqueId);
        }
    }

    void HandleButtonTriggerEvent(int buttonId, WallData.State doorState) {
        if(buttonId == Id) {
            ButtonActivate();
        }
    }

    void HandleItemPickupEvent(int itemId, ItemData.Type type, bool canceled = false) {
        if(itemId == Id) {
            ItemActivate(type, canceled);
        }
    }

    void HandleItemAddedEvent(int itemId, ItemData.Type type) {
        if(itemId == Id) {
            ItemAdded(type);
        }
    }

    void HandleAllItemsAddedEvent() {
        AllItemsAdded();
    }


    public virtual void AllRoomsShown() {}

    public virtual void ProximityActivate(int uniqueId = -1) { }

    public virtual void ButtonActivate() { }

    public virtual void ItemActivate(ItemData.Type type, bool canceled = false) { }

    public virtual void ItemAdded(ItemData.Type type) { }

    public virtual void AllItemsAdded() { }

    // Set Materials on walls if object contains these
    public virtual void SetInnerWallMaterial(Material mat) { }

    public ItemData.Type Type {
        get { return data.type; }
    }

    public virtual ItemData.State State {
        get { return data.state; }
        set { data.state = value; }
    }

    public int Id {
        get { return data.id; }
        set { data.id = value; }
    }

    public int UniqueId {
        get { return data.uniqueId; }
        set { data.uniqueId = value; }
    }

    /// <summary>
    /// Stored as three floats in data. For example, (1, 0, 2) becomes offsetX 1, offsetY 0, offsetZ
    /// 2.
    /// </summary>
    public Vector3 positionOffset {
        get { return new Vector3(data.offsetX, data.offsetY, data.offsetZ); }
        set {
            Vector3 pos = value;
            data.offsetX = pos.x;
            data.offsetY = pos.y;
            data.offsetZ = pos.z;
        }
    }

    public bool Active {
        get { return isActivated; }
    }

    public Room parent {
        get { return _room; }
        set { _room = value; }
    }


    public void Show() {
        gameObject.SetActive(true);

        if (Defines.editMode) {
            AllRoomsShown();
        }
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
}
