/*
 * Shows or hides a panel together with its UIHider children and fires show and hide events. On two
 * specific device models, or when a test flag is set, Awake extends the panel's top and/or bottom
 * edge. It then shifts the excluded child rects back by the same amounts.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIPanel : MonoBehaviour
{
    /// <summary>
    /// The hiders that are shown and hidden with the panel; when this is null or empty, only the
    /// panel itself toggles.
    /// </summary>
    [SerializeField] private UIHider[] components;
    public UnityEvent showCallback;
    public UnityEvent hideCallback;
    
    [Header("Extents")]
    public bool extendTop = false;
    public bool extendBottom = false;
    public RectTransform[] excludedExtents;




    #region PUBLIC METHODS
    void Awake()
    {
        //adjust for iPhone X
        if (extendTop || extendBottom)
        {
            if (SystemInfo.deviceModel == "iPhone10,3" || SystemInfo.deviceModel == "iPhone10,6" || Defines.testIphoneX)
            {
                RectTransform rectTr = GetComponent<RectTransform>();
                // An offsetMax.y of -38 puts the top edge 38 units below the top anchor; an
                // offsetMin.y of 25 puts the bottom edge 25 above the bottom anchor.
                int offsetTop = -38;
                int offsetBottom = 25;

                if (extendTop)
                {
                    Vector2 offsetMax = rectTr.offsetMax;
                    offsetMax.y = offsetTop;
                    rectTr.offsetMax = offsetMax;

                    for (int i = 0, iLen = excludedExtents.Length; i < iLen; i++)
                    {
                        offsetMax = excludedExtents[i].offsetMax;
                        // Subtracting -38 raises each excluded rect's top by 38, which cancels the
                        // panel's shift for that rect.
                        offsetMax.y -= offsetTop;
                        excludedExtents[i].offsetMax = offsetMax;
                    }
                }


                if (extendBottom)
                {
                    Vector2 offsetMin = rectTr.offsetMin;
                    offsetMin.y = offsetBottom;
                    rectTr.offsetMin = offsetMin;

                    for (int i = 0, iLen = excludedExtents.Length; i < iLen; i++)
                    {
                        offsetMin = excludedExtents[i].offsetMin;
                        // Likewise lowers each excluded rect's bottom by 25.
                        offsetMin.y -= offsetBottom;
                        excludedExtents[i].offsetMin = offsetMin;
                    }
                }
            }
        }
    }

    public void Show()
    {
        // The panel is activated first, so the show event and the hiders run on an active object.
        gameObject.SetActive(true);

        //SHOW EVENT
        if (showCallback != null)
        {
            showCallback.Invoke();
        }

        //ITEM EVENTS
        if (components != null && components.Length > 0)
        {
            foreach (UIHider comp in components)
            {
                comp.Show();
            }
        }
    }

    /// <summary>
    /// timeOverride is passed to every hider's Hide, with -1 as the default.
    /// </summary>
    public void Hide(float timeOverride = -1)
    {
        //HIDE EVENT
        if (hideCallback != null)
        {
            hideCallback.Invoke();
        }

        //ITEM EVENTS
        if (components != null && components.Length > 0)
        {
            foreach (UIHider comp in components)
            {
                comp.Hide(timeOverride);
            }
        }

        gameObject.SetActive(false);
    }

    public void OnHiderEvent(UIHider.UIHiderStates state)
    {
        Debug.Log(name + " OnHiderEvent: " + state);

        switch (state)
        {
            case UIHider.UIHiderStates.none:
                break;
            case UIHider.UIHiderStates.showing:
                break;
            case UIHider.UIHiderStates.hiding:
                break;
            case UIHider.UIHiderStates.shown:
                break;
            case UIHider.UIHiderStates.hidden:
                // Only the hidden state acts, by deactivating the panel; the other states are just
                // logged.
                gameObject.SetActive(false);
                break;

        }
    }
    #endregion
}
