/*
 * Full-screen image with a spinner that fades in to its starting color, or out to the same color
 * at zero alpha. Each Show or Hide first kills the running fade, so the last call wins. The fade
 * takes 0.8 s and, through SetUpdate(true), ignores the time scale. Hide deactivates the object
 * once its fade ends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SceneBlocker : MonoBehaviour
{
    #region Serialized Variables
    public bool showFromStart;
    public UISpinner spinner;
    #endregion

    #region Private Variables
    private Image bg;
    private Color startColor;
    private Color hideColor;
    private Tween fadeTweener;
    #endregion

	#region Monobehaviours

	void Awake ()
    {
        bg = GetComponent<Image>();
        // The color set in the scene is the shown color.
        startColor = bg.color;
        hideColor = startColor;
        hideColor.a = 0.0f;

        if (showFromStart)
        {
            Show(true);
        }
        else
        {
            Hide(true);
        }
	}

	#endregion

	public void Show (bool instant = false)
    {
        KillTweeners();

        // Activated before fading, since Hide leaves the object inactive.
        gameObject.SetActive(true);

        if (instant)
        {
            bg.color = startColor;
            spinner.Show(false);
        }
        else
        {
            spinner.Show(true);

            fadeTweener = bg.DOColor(startColor, 0.8f)
                .SetEase(Ease.OutQuad)
                .OnComplete(showComplete)
                .SetUpdate(true);
        }
    }

    void showComplete ()
    {
        fadeTweener = null;
    }

    public void Hide (bool instant = false)
    {
        KillTweeners();

        spinner.Hide();

        if (instant)
        {
            bg.color = hideColor;
            gameObject.SetActive(false);
        }
        else
        {
            fadeTweener = bg.DOColor(hideColor, 0.8f)
                .SetEase(Ease.OutQuad)
                .OnComplete(HideComplete)
                .SetUpdate(true);
        }
    }

    void HideComplete ()
    {
        gameObject.SetActive(false);
        fadeTweener = null;
    }

    void KillTweeners ()
    {
        if (fadeTweener != null)
        {
            // Kill(false) skips OnComplete, so an interrupted Hide does not deactivate the object.
            fadeTweener.Kill(false);
            fadeTweener = null;
        }
    }
}
