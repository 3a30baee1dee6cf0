/*
 * Edits an integer ID held in the property data, stepping it by one. Each step is clamped to the
 * property's min and max, and the label is refreshed after every change.
 */
using UnityEngine;
using UnityEngine.UI;

public class IDPropertyField : PropertyFieldBase {

    public Text idLabel;

    PropertyBase.IDChangerProperty idData;

    void Start () {}

    public override void SetData(PropertyBase.PropertyData data) {
        idData = (PropertyBase.IDChangerProperty)data;
        UpdateLabel();
    }

    public void IncreaseId() {
        ++idData.ID;
        // Clamps after the step; with max 5, an increase from 5 goes to 6 and back to 5.
        if(idData.ID > idData.max) {
            idData.ID = idData.max;
        }
        UpdateLabel();
    }

    public void DecreaseId() {
        --idData.ID;
        if(idData.ID < idData.min) {
            idData.ID = idData.min;
        }
        UpdateLabel();
    }

    void UpdateLabel() {
        idLabel.text = "ID: " + idData.ID;
    }
}
