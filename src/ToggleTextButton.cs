/*
 * Text-button variant of the toggle button, with the same state handling, but the off state dims
 * the label's text color instead of an image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleTextButton : UIButton
{
    public ToggleIcon toggleIcon;
    public bool isToggled = false;
    public ToggleButtonEvent toggleEvent;
    public bool playSound = true;


    #region PUBLIC METHODS
    /// <summary>
    /// Applies the inspector state quietly via DirtyToggled; UIButton.Awake calls this after the
    /// label and the disabled state are set.
    /// </summary>
    protected override void Awaken()
    {
        DirtyToggled = isToggled;
    }

    public void ToggleButton()
    {
        Toggled = !isToggled;
    }
    #endregion


    #region GETTER/SETTERS
    /// <summary>
    /// Every set, even to the same value, bounces the icon, fires toggleEvent and plays the ON or
    /// OFF sound when playSound is set.
    /// </summary>
    public bool Toggled
    {
        get
        {
            return isToggled;
        }
        set
        {
            isToggled = value;

            //CHANGE ICON
            toggleIcon.Toggled = isToggled;

            //BTN COLOR
            textObject.textComponent.color = isToggled ? Color.white : ColorUtil.GetWhite(0.35f);

            //EVENT
            if(toggleEvent != null)
            {
                toggleEvent.Invoke(isToggled);
            }

            if(playSound)
            {
                SoundManager.PlaySFXClip(isToggled ? "UI_Button_ON" : "UI_Button_OFF", 1f);
            }
        }
    }
    public bool DirtyToggled
    {
        get
        {
            return isToggled;
        }
        set
        {
            isToggled = value;

            //CHANGE ICON
            toggleIcon.DirtyToggled = isToggled;

            //BTN COLOR
            textObject.textComponent.color = isToggled ? Color.white : ColorUtil.GetWhite(0.35f);
        }
    }
    #endregion
}
