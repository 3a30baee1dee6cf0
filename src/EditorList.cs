/*
 * Shows one collapsible selection list built from strings, where each item reports its index to
 * levelEditor together with this list's listIndex. The header shows the chosen string. Lists are
 * chained through nextList: when this list expands or contracts, it pushes a new y offset to the
 * next list so they stack downward. levelEditor is not serialized, so it must be assigned at
 * runtime before any item is selected.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EditorList : MonoBehaviour {

    public int listIndex;

    public UIScrollList scrollList;

    public Text headerLabel;
    public string headerString;

    public EditorList nextList;

    [System.NonSerialized]
    public LevelEditor levelEditor;
    float listHeight;

    string[] listStrings;

    public Text contractButtonText;
    public bool contracted = true;

    void Start() {
        headerLabel.text = headerString;
    }

    public void BuildList(string[] strings) {
        listStrings = strings;

        for(int i = 0; i < listStrings.Length; ++i) {
            UIScrollList.ListItem item = new UIScrollList.ListItem();
            item.id = i;
            item.name = listStrings[i];
            // item is a new local on each pass, so each delegate captures its own item and reports
            // its own id.
            item.action = delegate {
                ItemSelected(item.id);
            };

            scrollList.itemList.Add(item);
        }

        scrollList.DrawList();

        // Cached after DrawList so height updates work while the scroll list is hidden.
        listHeight = scrollList.listHeight;

        scrollList.gameObject.SetActive(!contracted);
        UpdateHeight();
    }

    public void ItemSelected(int id) {
        headerLabel.text = listStrings[id];
        scrollList.SetSelectedRow(id);
        levelEditor.ListItemSelected(listIndex, id);
    }

    public void ClearSelection() {
        headerLabel.text = headerString;
        scrollList.ClearSelection();
        scrollList.gameObject.SetActive(!contracted);
    }

    /// <summary>
    /// The position comes from the parent list's height; the local x and z are kept.
    /// </summary>
    public void ParentListHeightUpdated(float newPos) {
        Vector3 v = transform.localPosition;
        // Negated because lists stack downward from the parent.
        v.y = -newPos;
        transform.localPosition = v;
    }

    public void ToggleContract() {
        IsContracted(!contracted);
    }

    public void IsContracted(bool isContracted) {
        contracted = isContracted;
        scrollList.gameObject.SetActive(!contracted);
        UpdateHeight();

        if(contracted) {
            contractButtonText.text = "˅";
        }
        else {
            contractButtonText.text = "˄";
        }
    }

    void UpdateHeight() {
		if(nextList != null)
			nextList.ParentListHeightUpdated(((contracted) ? 0f : listHeight) + Mathf.Abs(transform.localPosition.y) + 60f + 20f);
	}
}
