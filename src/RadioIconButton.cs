/*
 * Icon button with a selected state: selected shows full white, and unselected is tinted white at
 * 0.35. Selected plays the click sound when it turns on and playSound is set. DirtySelected, used
 * in Awaken, sets the same look silently through the toggle's DirtyToggled.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class RadioButtonEvent : UnityEngine.Events.UnityEvent<bool>
{
}

public class RadioIconButton : IconButton {
	public bool isSelected;
	public RadioButtonEvent radioEvent;

	public ToggleIcon toggleIcon;

	public bool playSound = true;

	protected override void Awaken()
	{
		DirtySelected = isSelected;
	}

	#region Accessors

	public void CallCallback()
	{
		if (radioEvent != null)
		{
			radioEvent.Invoke(isSelected);
		}
	}

	public bool Selected
	{
		get { return isSelected; }
		set
		{
			isSelected = value;
			toggleIcon.Toggled = isSelected;
			image.color = isSelected ? Color.white : ColorUtil.GetWhite(0.35f);

			if (playSound && isSelected)
			{
				SoundManager.PlaySFXClip("UI_Button_main", 1f);
			}
		}
	}

	public bool DirtySelected
	{
		get { return isSelected; }
		set
		{
			isSelected = value;
			toggleIcon.DirtyToggled = isSelected;
			image.color = isSelected ? Color.white : ColorUtil.GetWhite(0.35f);
		}
	}

	#endregion
}
