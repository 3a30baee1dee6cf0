/*
 * Lists a detail in the room property panel and saves its child layout when the level is saved.
 * Start registers with the parent RoomProperty. UpdateData rebuilds a name row with a remove
 * action, plus one checkbox row for each detail child. The save-level event, subscribed only while
 * enabled, forwards to the Detail's SaveDetailChanges.
 */
using System.Collections.Generic;
using UnityEngine;

public class DetailProperty : PropertyBase {

    private RoomProperty roomProperty;

    private Detail detail;

    void OnEnable() {
        GameEvents.saveLevelEventHandler += SaveLevelHandler;
    }

    void OnDisable() {
        GameEvents.saveLevelEventHandler -= SaveLevelHandler;
    }

    void Start() {
        if (roomProperty == null) {
            roomProperty = GetComponentInParent<RoomProperty>();
            roomProperty.RegisterPropertyBase(this);
        }
    }

    public override void UpdateData() {
        properties.Clear();

        // The Detail is fetched on first use here. Until this runs, the save handler returns
        // without saving.
        if (detail == null) {
            detail = GetComponent<Detail>();
        }

        // Foldout and Label
        NameProperty propName = new NameProperty();
        propName.name = detail.Type.ToString();
        propName.obj = detail.gameObject;
        propName.removeCallback = new UnityEngine.Events.UnityEvent();
        propName.removeCallback.AddListener(detail.Remove);
        properties.Add(propName);

        // ChildrenCheckbox
        DetailListProperty dProperty = new DetailListProperty();
        dProperty.header = "Active Children:";

        DetailBase db = detail.GetDetail();
        foreach(GameObject activeChild in db.children) {
            CheckBoxListProperty.CheckBoxRow item = new CheckBoxListProperty.CheckBoxRow();
            item.label = activeChild.name;
            item.gObject = activeChild;
            // Each checkbox starts from the child's current active state, not from the saved
            // flags.
            item.isChecked = activeChild.activeSelf;

            dProperty.rows.Add(item);
        }

        properties.Add(dProperty);
    }

    void OnDestroy() {
        if (roomProperty != null) {
            roomProperty.RemovePropertyBase(this);
        }
    }

    void SaveLevelHandler() {
        if (detail == null) {
            return;
        }

        detail.SaveDetailChanges();
    }
}
