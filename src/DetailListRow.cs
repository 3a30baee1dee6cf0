/*
 * Drives one detail row: a label and check mark, a linked object whose active state follows the
 * checkbox, and two buttons that mirror that object along x or y. Mirroring sets the object's
 * local scale on that axis to -1 or 1. The mirrored flags are read from the object's current scale
 * in SetData, so toggles start from its existing orientation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DetailListRow : MonoBehaviour {

    public Text label;

    public GameObject checkMark;

    public GameObject ScaleHButton;
    public GameObject ScaleVButton;

    public Image ScaleHIcon;
    public Image ScaleVIcon;

    public bool _isChecked;

    public GameObject obj;
    Transform objTR;

    public UnityEvent interactionEvent;

	bool scaledH;
	bool scaledV;

    void Start () {
    }

    public void SetData(PropertyBase.CheckBoxListProperty.CheckBoxRow rowData) {
        label.text = rowData.label;
        obj = rowData.gObject;
        objTR = obj.transform;

        Vector3 s = objTR.localScale;
        // An axis counts as mirrored only when its scale is exactly -1; any other value, even
        // another negative, reads as not mirrored.
        scaledH = s.x == -1;
        scaledV = s.y == -1;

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
        ScaleHButton.SetActive(_isChecked);
        ScaleVButton.SetActive(_isChecked);
        // Icon colors refresh only when checked, since the scale buttons are hidden otherwise.
        if(isChecked) {
            UpdateScaleDisplay();
        }
    }

	public void ToggleScaleH() {
		Vector3 s = objTR.localScale;
        scaledH = !scaledH;
        // The axis is forced to exactly ±1, dropping any other magnitude; an x scale of 2 becomes
        // -1 on the first toggle.
        s.x = (scaledH) ? -1 : 1;
        objTR.localScale = s;
        UpdateScaleDisplay();
	}

	public void ToggleScaleV() {
		Vector3 s = objTR.localScale;
        scaledV = !scaledV;
        s.y = (scaledV) ? -1 : 1;
        objTR.localScale = s;
        UpdateScaleDisplay();
	}

    void UpdateScaleDisplay() {
        // Mirrored axes show a fully opaque icon; unmirrored ones drop to 20% alpha.
        ScaleHIcon.color = (scaledH) ? Color.white : new Color(1f,1f,1f,0.2f);
        ScaleVIcon.color = (scaledV) ? Color.white : new Color(1f,1f,1f,0.2f);
    }
}
