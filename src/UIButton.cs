/*
 * Wraps a Button with a localized label, a disabled look and a click sound. Awake sets the label,
 * or the state label when disabledLabel is set, then applies isDisabled and finally calls the
 * Awaken hook for subclasses. Disabling sets alpha 0.35 on a UIHider's start alpha if one is
 * present, otherwise on the CanvasGroup, and blocks interaction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIButton : MonoBehaviour
{
    public Button buttonObject;
    public LocalizedText textObject;
    public bool isDisabled = false;
    public string sfxId = "UI_Button_main";
    public string label = null;
    public bool autoResizeLabel = false;
    public string disabledLabel = string.Empty;

    /// <summary>
    /// Starts false, so assigning Disabled = false to a button that was never disabled returns
    /// early with nothing applied.
    /// </summary>
    private bool lastIsDisabled = false;
    /// <summary>
    /// -1 means no size has been recorded yet; the first SetLabel stores the text's font size so
    /// auto-resize can restore it later.
    /// </summary>
    private int orgFontSize = -1;

    //CACHED
    private RectTransform m_rectTransform;
    private Button button;
    private CanvasGroup canvasGroup;
    private UIHider uiHider;



	// Use this for initialization
	public void Awake ()
    {
        if(disabledLabel != string.Empty)
        {
            ShowStateLabel();
        }
        else
        {
            SetLabel(label);
        }
        Disabled = isDisabled;
        Awaken();
	}

    /// <summary>
    /// Subclass hook that runs at the end of Awake, after the label and the disabled state are
    /// applied.
    /// </summary>
    protected virtual void Awaken()
    {

    }

    public void SetLabel(string text)
    {
        if (orgFontSize == -1) orgFontSize = textObject.textComponent.fontSize;

        if(textObject == null)
        {
            Debug.Log("Error ::: " + name);
        }

        // Returns early when the text already matches the text object's key, leaving label and
        // font size unchanged.
        if(text == textObject.key) return;
        label = text;

        // Empty text clears the display directly and skips resizing, localization and the renaming
        // below.
        if(text == string.Empty)
        {
            textObject.textComponent.text = string.Empty;
            return;
        }

        //AUTO RESIZE
        if (autoResizeLabel)
        {
            // The width is measured on the string that will actually be displayed, localized if
            // the text object localizes.
            string labelText = textObject.localize ? Localization.GetLocalizedString(text) : text;

            TextGenerator textGenerator = new TextGenerator();
            Vector2 originalSize = textObject.rectTransform.rect.size;
            TextGenerationSettings originalTextGenerationSettings = textObject.textComponent.GetGenerationSettings(originalSize);
            float width = textGenerator.GetPreferredWidth(labelText, originalTextGenerationSettings);

            if (width > originalSize.x)
            {
                // Shrinks in proportion from the current size. E.g. with size 40, rect width 200
                // and preferred width 250, the new size is floor(40 × 0.8) = 32.
                textObject.textComponent.fontSize = Mathf.FloorToInt(textObject.textComponent.fontSize * (originalSize.x / width));
            }
            else
            {
                // The text fits, so the size recorded on the first call is restored.
                textObject.textComponent.fontSize = orgFontSize;
            }
        }

        //SET LABEL
        textObject.UpdateLabel(label, false);

        // The GameObject is renamed to the label key.
        name = label;
    }






    #region GETTER/SETTERS
    public bool Disabled
    {
        get
        {
            return isDisabled;
        }
        set
        {
            isDisabled = value;
            // Only real changes go further, so repeated assignments don't reapply the alpha or the
            // label.
            if (isDisabled == lastIsDisabled) return;
            lastIsDisabled = isDisabled;

            if (button == null) button = GetComponent<Button>();
            if (canvasGroup == null) canvasGroup = GetComponent<CanvasGroup>();

            float alpha = isDisabled ? 0.35f : 1f;

            //HIDER
            if (uiHider == null) uiHider = GetComponent<UIHider>();
            if (uiHider != null)
            {
                uiHider.cnvsGroupStartAlpha = alpha;
            }
            else
            {
                canvasGroup.alpha = alpha;
            }

            //BUTTON INTERACTIABILITY
            button.interactable = !isDisabled;


            // Swaps to disabledLabel, or back to label, on each state change.
            if (disabledLabel != string.Empty)
            {
                ShowStateLabel();
            }
        }
    }

    /// <summary>
    /// Shows the disabled label or, when enabled, label. The disabled label is only shown: label
    /// stays the last label set while enabled, so re-enabling restores it.
    /// </summary>
    private void ShowStateLabel()
    {
        string enabledLabel = label;
        SetLabel(isDisabled ? disabledLabel : enabledLabel);
        label = enabledLabel;
    }
    /// <summary>
    /// Listeners accumulate here; RemoveClickActions removes every listener on the Button.
    /// </summary>
    public void SetClickAction(UnityAction action)
    {
        if (button == null) button = GetComponent<Button>();
        button.onClick.AddListener(action);
    }
    public void RemoveClickActions()
    {
        if (button == null) button = GetComponent<Button>();
        button.onClick.RemoveAllListeners();
    }


    //CACHED
    public RectTransform rectTransform
    {
        get
        {
            if(m_rectTransform == null) m_rectTransform = GetComponent<RectTransform>();
            return m_rectTransform;
        }
    }
    public bool interactable
    {
        get
        {
            if (button == null) button = GetComponent<Button>();
            return button.interactable;
        }
        set
        {
            if (button == null) button = GetComponent<Button>();
            button.interactable = value;
        }
    }
    #endregion


    public void Pressed()
    {
        SoundManager.PlaySFXClip(sfxId, 1f);
    }
}
