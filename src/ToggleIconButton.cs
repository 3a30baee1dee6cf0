/*
 * An icon button with an on/off state that is mirrored in a ToggleIcon and in the image color,
 * white when on and a dimmer white when off.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable so a bool-carrying event can be wired in the inspector; ToggleTextButton uses it
/// too.
/// </summary>
[System.Serializable]
public class ToggleButtonEvent : UnityEngine.Events.UnityEvent<bool>
{
}

public class ToggleIconButton : IconButton
{
    public ToggleIcon toggleIcon;
    public bool isToggled = false;
    public ToggleButtonEvent toggleEvent;
    public bool playSound = true;


    #region PUBLIC METHODS
    /// <summary>
    /// Uses DirtyToggled so the initial state shows without an event, a sound or a bounce.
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
    public bool Toggled
    {
        get
        {
            return isToggled;
        }
        set
        {
            // There is no change check: reassigning the current value still bounces the icon,
            // invokes toggleEvent and plays a sound when playSound is set.
            isToggled = value;

            //CHANGE ICON
            toggleIcon.Toggled = isToggled;

            //BTN COLOR
            image.color = isToggled ? Color.white : ColorUtil.GetWhite(0.35f);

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
            image.color = isToggled ? Color.white : ColorUtil.GetWhite(0.35f);
        }
    }
    #endregion
}
