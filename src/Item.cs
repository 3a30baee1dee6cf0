/*
 * Picks one of several item variants as the active item of a room slot and forwards id, placement
 * and wall material to it. SetData sets parent before SetItemType so the chosen variant receives
 * it. SetItemType must run before the data and id are applied, because both are written into
 * currentItem. The Type, Id and UniqueId getters report None or -1 while no variant is chosen.
 */
using UnityEngine;

public class Item : MonoBehaviour {

    public ItemBase[] itemTypes;

    private ItemBase currentItem;
    private Room parent;

    public void SetData(ItemData itemData, Room parent) {
        this.parent = parent;
        SetItemType(itemData.type);
        currentItem.data = itemData;
        SetItemId(itemData.id);
    }

    public void SetItemType(ItemData.Type type) {

        int l = itemTypes.Length;
        for(int i = 0; i < l; i++) {
            ItemBase item = itemTypes[i];
            // Type None matches nothing, so every variant is hidden or destroyed and currentItem
            // keeps whatever value it had.
            if(item.Type == type && type != ItemData.Type.None) {
                // Resets the id to the default. SetData then replaces the data object and applies
                // the saved id through SetItemId.
                item.Id = item.defaultId;
                item.parent = parent;
                item.Show();
                currentItem = item;
            }
            else if (Defines.deleteObsoleteRoomParts && !Defines.editMode) {
                GameObject.Destroy(item.gameObject);
            }
            else {
                item.Hide();
            }
        }
    }

    public void SetItemId(int ID) {
        // -1 means no explicit id, so the variant's default id is used.
        if(ID == -1) {
            currentItem.Id = currentItem.defaultId;
        }
        else {
            currentItem.Id = ID;
        }
    }

    public void SetInnerWallMaterial(Material mat) {
        currentItem.SetInnerWallMaterial(mat);
    }

    public ItemData.Type Type {
        get {
            if (currentItem == null) {
                return ItemData.Type.None;
            }
            return currentItem.Type;
        }
        set { SetItemType(value); }
    }

    public int Id {
        get {
            if(currentItem == null) {
                return -1;
            }
            return currentItem.Id;
        }
        set {
            if (currentItem != null) {
                currentItem.Id = value;
            }
        }
    }

    public int UniqueId {
        get {
            if (currentItem == null) {
                return -1;
            }
            return currentItem.UniqueId;
        }
        set {
            if (currentItem != null) {
                currentItem.UniqueId = value;
            }
        }
    }

    public Vector3 positionOffset {
        get { return currentItem.positionOffset; }
        set { currentItem.positionOffset = value; }
    }

    public bool Active {
        get { return currentItem.Active; }
    }

    public Room Parent {
        get { return parent; }
        set { parent = value; }
    }

    // Returns the current Item active on this room
    public ItemBase GetItem() {
        return currentItem;
    }


    public void Remove() {
        parent.RemoveItem(Type);
    }

    public void Destroy() {
        Destroy(gameObject);
    }
}
