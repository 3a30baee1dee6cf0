/*
 * Shows an information string and sizes the field to the text's preferred height, with a minimum
 * of 60.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPropertyField : PropertyFieldBase {

    public Text infoLabel;

    public override void SetData(PropertyBase.PropertyData data) {
        infoLabel.text = ((PropertyBase.InformationProperty)data).information;
        // 10 units of padding over the text height; a text height of 30 gives 60, while 80 gives
        // 90.
        UpdateHeight(Mathf.Max(60f, infoLabel.preferredHeight + 10f));

        Debug.Log(" text height " + infoLabel.preferredHeight);
    }
}
