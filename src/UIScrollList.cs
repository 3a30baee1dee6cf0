/*
 * Builds one button per ListItem under contentPanel from the listItem prefab and tracks a single
 * selected row through each item's EditorListItem. DrawList runs once and adds each button's
 * minimum layout height to listHeight. SetSelectedRow relies on DrawList having run, since it uses
 * the buttonRef that DrawList fills.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIScrollList : MonoBehaviour
{
    [System.Serializable]
    public class ListItem
    {
        public string name;
        public int id;
        /// <summary>
        /// Unity doesn't serialize delegates, so actions must be assigned in code before DrawList.
        /// </summary>
        public UnityEngine.Events.UnityAction action;
        public EditorListItem buttonRef;
    }

    public Transform contentPanel;
    public GameObject listItem;
    public List<ListItem> itemList;
    [System.NonSerialized] public float listHeight = 0f;

    private bool isDrawn = false;
    private int selectedIndex = -1;


    public void DrawList()
    {
        // Guards against duplicate buttons and a doubled listHeight on repeated calls.
        if(isDrawn) return;

        for (int i = 0; i < itemList.Count; i++)
        {
            ListItem item = itemList[i];

            GameObject listBtn = Instantiate(listItem);
            listBtn.transform.SetParent(contentPanel);
            listBtn.transform.localPosition = Vector3.zero;
            listBtn.transform.localScale = Vector3.one;

            UIButton button = listBtn.GetComponent<UIButton>();
            button.name = item.name;
            button.SetLabel(item.name);
            button.buttonObject.onClick.AddListener(item.action);
            item.buttonRef = button.GetComponent<EditorListItem>();

            listHeight += button.GetComponent<LayoutElement>().minHeight;
        }

        isDrawn = true;
    }

    public void SetSelectedRow(int index)
    {
        if (selectedIndex != -1)
        {
            itemList[selectedIndex].buttonRef.IsSelected(false);
        }

        selectedIndex = index;
        itemList[selectedIndex].buttonRef.IsSelected(true);
    }

    public void ClearSelection()
    {
        if (selectedIndex != -1)
        {
            // selectedIndex is kept as it is, so the next SetSelectedRow deselects that row again
            // before selecting the new one.
            itemList[selectedIndex].buttonRef.IsSelected(false);
        }
    }
}
