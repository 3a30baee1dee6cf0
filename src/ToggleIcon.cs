/*
 * Shows a toggle state either by swapping the image between two sprites or, for a radio icon, by
 * activating or deactivating the object. A short scale bounce plays on changes made through
 * Toggled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ToggleIcon : MonoBehaviour 
{
    public Image icon;
    public Sprite toggledIcon;
    public Sprite untoggledIcon;
    public bool isRadioIcon = false;
    public bool isToggled = false;

    private Tween scaleUpTweener;
    private Tween scaleDownTweener;

    //CACHED
    private Transform _tr;


	// Use this for initialization
	void Start () 
    {
        // Applies the inspector value through Toggled, so the icon bounces once on start.
        Toggled = isToggled;
	}


    void OnDisable()
    {
        //TWEENS
        if(scaleUpTweener != null)
        {
            // Kill(true) completes a running tween, so the icon isn't left mid-bounce at 1.3
            // scale.
            scaleUpTweener.Kill(true);
        }
        if(scaleDownTweener != null)
        {
            scaleDownTweener.Kill(true);
        }
    }


    public bool Toggled
    {
        get
        {
            return isToggled;
        }
        set
        {
            DirtyToggled = value;
            BounceIcon();
        }
    }
    /// <summary>
    /// Sets the state and the sprite or visibility without bouncing; Toggled uses this and then
    /// bounces.
    /// </summary>
    public bool DirtyToggled
    {
        get
        {
            return isToggled;
        }
        set
        {
            isToggled = value;

            //SET ICON
            if(isRadioIcon)
            {
                gameObject.SetActive(isToggled);
            }
            else
            {
                icon.sprite = isToggled ? toggledIcon : untoggledIcon;
                icon.SetNativeSize();            
            }
        }
    }
    void BounceIcon()
    {
        // A radio icon switched off has just been deactivated by DirtyToggled, so it has nothing
        // to bounce.
        if(isRadioIcon && !isToggled)
        {
            return;
        }

        //TWEENS
        scaleUpTweener = TR.DOScale(1.3f, 0.05f).SetEase(Ease.OutCirc).SetUpdate(true);
        // The scale-down waits for the 0.05 s scale-up, so together they take 0.25 s.
        // SetUpdate(true) runs them on unscaled time, so they still play while Time.timeScale is
        // 0.
        scaleDownTweener = TR.DOScale(1f, 0.2f).SetDelay(scaleUpTweener.Duration()).SetEase(Ease.OutCirc).SetUpdate(true);
    }







    public Transform TR
    {
        get
        {
            if(_tr == null) _tr = transform;
            return _tr;
        }
    }
}
