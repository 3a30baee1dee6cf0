/*
 * Builds a list of DetailListRow entries from a DetailListProperty, one instantiated prefab per
 * row under rowHolder. The field height follows the row count. Rows report user toggles through
 * interactionEvent to UpdateCheckMark. That method keeps a header mark that is hidden when no row
 * is checked, a dash when some are, and a check when all are. ToggleIsChecked sets every row at
 * once. SetData must run first because it allocates rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetailListField : PropertyFieldBase {

    public Text headerLabel;

    public Image checkMark;
    public Sprite checkMarkSprite;
    public Sprite dashSprite;

    public GameObject rowPrefab;
    public Transform rowHolder;

    PropertyBase.DetailListProperty detailListData;
    DetailListRow[] rows;
    bool allRowsActive;

    void Start () {
    }

    public override void SetData(PropertyBase.PropertyData data) {
        detailListData = (PropertyBase.DetailListProperty)data;

        headerLabel.text = detailListData.header;

        // Starts at 1 so the height counts one extra line for the header, and lineCount-1 indexes
        // the rows array.
        int lineCount = 1;

        rows = new DetailListRow[detailListData.rows.Count];
        foreach(var rowData in detailListData.rows) {
            GameObject rowGO = Instantiate(rowPrefab);
            Transform rowTR = rowGO.transform;
            rowTR.SetParent(rowHolder);
            rowTR.localScale = Vector3.one;   
            // Position is zeroed as well as scale, so each row starts at the holder's origin.
            rowTR.localPosition = Vector3.zero;         

            DetailListRow row = rowGO.GetComponent<DetailListRow>();
            row.SetData(rowData);
            row.interactionEvent.AddListener(UpdateCheckMark);

            rows[lineCount-1] = row;
            ++lineCount;
        }

        // 46 units per line plus 22; with 2 rows lineCount is 3, so the height is 46*3+22 = 160.
        fieldHeight = (50 - 4) * (lineCount) + 22;

        UpdateHeight(fieldHeight);

        UpdateCheckMark();
    }

    /// <summary>
    /// With an empty rows array, allRowsAreActive stays true and atLeastOneRowActive false, so the
    /// mark is hidden while allRowsActive becomes true.
    /// </summary>
    void UpdateCheckMark() {
        bool allRowsAreActive = true;
        bool atLeastOneRowActive = false;

        foreach(DetailListRow row in rows) {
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
    /// A mixed state leaves allRowsActive false, so one toggle checks every row; a second unchecks
    /// all. SetIsChecked raises no event, hence the explicit refresh.
    /// </summary>
    public void ToggleIsChecked() {

        allRowsActive = !allRowsActive;

        foreach(DetailListRow row in rows) {
            row.SetIsChecked(allRowsActive);
        }

        UpdateCheckMark();
    }
}
