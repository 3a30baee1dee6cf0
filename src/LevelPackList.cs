/*
 * Builds the scrolling list of level packs. SetData creates one row prefab per pack under holder
 * and grows holder's height by each row's minimum height plus layout spacing. Rows forward clicks
 * to LevelPackPanel.LevelPackRowClicked and show the pack's star total, and the current pack's row
 * is marked selected.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelPackList : MonoBehaviour 
{
	public LevelPackPanel levelPackPanel;
	public GameObject rowPrefab;
	public Transform holder;
	public ScrollRect scroller;

	private RectTransform scrollerRT;
	private RectTransform holderRT;
	private float spacing;
	private List<GameObject> rows = new List<GameObject>();
	private bool initialized;

	/// <summary>
	/// Runs its body once and caches holder's RectTransform and VerticalLayoutGroup spacing, which
	/// CreateRow needs before adding any row.
	/// </summary>
	private void Init()
	{
		if (initialized)
			return;
		
		initialized = true;
		holderRT = holder.GetComponent<RectTransform>();
		spacing = holder.GetComponent<VerticalLayoutGroup>().spacing;
	}

	public void SetData(LevelPackData[] rowData)
	{
		Init();
		for (int i = 0; i < rowData.Length; i++)
		{
			CreateRow(i, rowData[i]);
		}

		scrollerRT = GetComponent<RectTransform>();
		// Vertical scrolling is turned off when the accumulated content height fits inside the
		// list's own height.
		if (holderRT.sizeDelta.y <= scrollerRT.sizeDelta.y)
			scroller.vertical = false;
	}

	private void CreateRow(int idx, LevelPackData data)
	{
		GameObject go = Instantiate(rowPrefab);
		Transform xForm = go.transform;
		xForm.SetParent(holder, false);

		LevelPackListRow row = go.GetComponent<LevelPackListRow>();

		int starsInPack = GetStarsForLvlPack(data.packID);
		row.SetData(data, starsInPack, levelPackPanel.LevelPackRowClicked);


		// Spacing is added above every row except the first. With spacing 10 and rows of minimum
		// height 100, three rows add 100 + 110 + 110 = 320 to holder's height.
		float yOffset = spacing;
		if (idx == 0)
		{
			yOffset = 0;
			row.SetFreeDisplayerVisibility(false);
		}

		if (data.packID == LevelPackManager.currPackData.packID)
		{
			row.SetIsSelected(true);
		}
		
		float height = go.GetComponent<LayoutElement>().minHeight;
		Vector2 size = holderRT.sizeDelta;
		size.y += height + yOffset;
		holderRT.sizeDelta = size;
	}

	private int GetStarsForLvlPack(string lvlPackID)
	{
		// The pack's total is the sum of the per-level star counts; an empty list gives 0.
		int[] list = PlayerPrefsManager.instance.GetStarList(false, lvlPackID);
		int len = list.Length;
		int total = 0;
		for (int i = 0; i < len; i++)
		{
			total += list[i];
		}
		return total;
	}
}
