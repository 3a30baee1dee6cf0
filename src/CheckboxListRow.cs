/*
 * Drives one list row: a label, a check mark, and a linked GameObject whose active state follows
 * the checkbox. ToggleIsChecked is the user path and fires interactionEvent; SetIsChecked changes
 * state silently and is used by the parent list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CheckboxListRow : MonoBehaviour {

    public Text label;

    public GameObject checkMark;

    public bool _isChecked;

    /// <summary>
    /// Linked object that SetData assigns and SetIsChecked shows or hides, so SetData must run
    /// first.
    /// </summary>
    public GameObject obj;

    public UnityEvent interactionEvent;

    void Start () {
    }

    public void SetData(PropertyBase.CheckBoxListProperty.CheckBoxRow rowData) {
        label.text = rowData.label;
        obj = rowData.gObject;
        SetIsChecked(rowData.isChecked);
    }

    public void ToggleIsChecked() {
        _isChecked = !_isChecked;
        SetIsChecked(_isChecked);
        if(interactionEvent != null) {
            interactionEvent.Invoke();
        }
    }

    public void SetIsChecked(bool isChecked) {
        _isChecked = isChecked;
        checkMark.SetActive(_isChecked);
        obj.SetActive(_isChecked);
    }
}
