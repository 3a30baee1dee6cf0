/*
 * Builds a list of checkbox rows from a CheckBoxListProperty by creating one row prefab per entry
 * under rowHolder, then sizes the field by row count. A header check mark sums up the rows'
 * states. Each row's interactionEvent calls UpdateCheckMark, so the header follows single-row
 * toggles. ToggleIsChecked works the other way and pushes one state to every row. SetData must run
 * before UpdateCheckMark or ToggleIsChecked, since rows is created there.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckboxListField : PropertyFieldBase {

    public Text headerLabel;

    public Image checkMark;
    public Sprite checkMarkSprite;
    public Sprite dashSprite;

    public GameObject rowPrefab;
    public Transform rowHolder;

    PropertyBase.CheckBoxListProperty checkBoxListData;
    CheckboxListRow[] rows;
    /// <summary>
    /// Cached by UpdateCheckMark; ToggleIsChecked flips it to pick the state it pushes to every
    /// row.
    /// </summary>
    bool allRowsActive;

    void Start () {
    }

    public override void SetData(PropertyBase.PropertyData data) {
        checkBoxListData = (PropertyBase.CheckBoxListProperty)data;

        headerLabel.text = checkBoxListData.header;

        // lineCount starts at 1 and ends one past the row count, so the height includes one extra row
        // for the header.
        int lineCount = 1;

        rows = new CheckboxListRow[checkBoxListData.rows.Count];
        foreach(var rowData in checkBoxListData.rows) {
            GameObject rowGO = Instantiate(rowPrefab);
            Transform rowTR = rowGO.transform;
            rowTR.SetParent(rowHolder);
            // Scale is reset after parenting so the row keeps unit scale inside the holder.
            rowTR.localScale = Vector3.one;            

            CheckboxListRow row = rowGO.GetComponent<CheckboxListRow>();
            row.SetData(rowData);
            // The header recomputes whenever a row is toggled by the user.
            row.interactionEvent.AddListener(UpdateCheckMark);

            // lineCount starts at 1, so lineCount-1 is the zero-based slot of the current row.
            rows[lineCount-1] = row;
            ++lineCount;
        }

        // Each line takes 46 units plus a fixed 22; with 3 rows lineCount ends at 4, giving
        // 46*4+22 = 206.
        fieldHeight = (50 - 4) * (lineCount) + 22;

        UpdateHeight(fieldHeight);

        UpdateCheckMark();
    }

    /// <summary>
    /// Header is hidden when no row is checked, shows the dash when some are checked, and shows the
    /// check sprite when all are. With no rows, allRowsAreActive stays true but nothing is active,
    /// so the mark is hidden.
    /// </summary>
    void UpdateCheckMark() {

        bool allRowsAreActive = true;
        bool atLeastOneRowActive = false;

        foreach(CheckboxListRow row in rows) {
            if(!row._isChecked && allRowsAreActive) {
                allRowsAreActive = false;
            }
            if(row._isChecked && !atLeastOneRowActive) {
                atLeastOneRowActive = true;
            }
        }

        allRowsActive = allRowsAreActive;

        if(atLeastOneRowActive) {
            if(!allRowsAreActive) {
                checkMark.gameObject.SetActive(true);
                checkMark.sprite = dashSprite;
            }
            else {
                checkMark.gameObject.SetActive(true);
                checkMark.sprite = checkMarkSprite;
            }
        }
        else {
            checkMark.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Flipping the cached flag means a mixed state (flag false) checks every row, and an
    /// all-checked list unchecks every row. SetIsChecked fires no event, so the header is refreshed
    /// explicitly.
    /// </summary>
    public void ToggleIsChecked() {

        allRowsActive = !allRowsActive;

        foreach(CheckboxListRow row in rows) {
            row.SetIsChecked(allRowsActive);
        }

        UpdateCheckMark();
    }
}
