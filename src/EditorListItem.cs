/*
 * Button that shows or hides a selection highlight object and starts unselected.
 */
using UnityEngine;

public class EditorListItem : UIButton {

    public GameObject selectionField;

    bool isSelected;

    void Start () {
        IsSelected(false);
    }
	
    public void IsSelected(bool selected) {
        isSelected = selected;
        selectionField.SetActive(isSelected);
    }
}
