/*
 * One row of the pack list. SetData shows the pack image, the name and the stars earned out of
 * maxLevels × 3, and stores a click callback that ButtonClicked invokes with the row's pack.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LevelPackRowEvent : UnityEngine.Events.UnityEvent<LevelPackData> { }

public class LevelPackListRow : MonoBehaviour 
{
	public Image bg;
	public Image selection;
	public LocalizedText header;
	public Text starLabel;
	public IconButton iconButton;
	public FreeDisplay freeDisplay;

	private LevelPackData lvlPackData; 
	private LevelPackRowEvent rowClickedEvent;

	public void SetData(LevelPackData data, int starsInPack, UnityEngine.Events.UnityAction<LevelPackData> clickCallback)
	{
		// The event is reused and cleared on each SetData, so a row that is given new data keeps
		// only the latest callback.
		if (rowClickedEvent != null)
			rowClickedEvent.RemoveAllListeners();
		else
			rowClickedEvent = new LevelPackRowEvent();

		rowClickedEvent.AddListener(clickCallback);

		lvlPackData = data;
		bg.sprite = lvlPackData.buttonImage;
		header.UpdateLabel(lvlPackData.packName);
		// For example, 7 stars in a 10-level pack shows 7 in a rich-text colour tag, followed by
		// /30.
		starLabel.text = "<color=#ffdb58ff>" + starsInPack + "</color>" + "/" + (lvlPackData.maxLevels*3).ToString();

		// Paid packs hide the free badge and set icon 0 unflipped; free packs leave both as they
		// were.
		if (!data.isFree)
		{
			SetFreeDisplayerVisibility(false);
			iconButton.flipH = false;
			iconButton.UpdateIcon(0);

		}

		SetIsSelected(false);
	}

	public void SetFreeDisplayerVisibility(bool visible)
	{
		freeDisplay.IsVisible(visible);
	}

	/// <summary>
	/// The highlight and the icon button are mutually exclusive: selecting shows the highlight and
	/// hides the button.
	/// </summary>
	public void SetIsSelected(bool isSelected)
	{
		selection.enabled = isSelected;
		iconButton.gameObject.SetActive(!isSelected);
	}

	public void ButtonClicked()
	{
		if (rowClickedEvent != null)
			rowClickedEvent.Invoke(lvlPackData);
	}
}
