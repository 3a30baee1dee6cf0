/*
 * Plays a swipe hint: an icon slides toward a target while a line, rotated to the swipe direction,
 * stretches behind it and then contracts and fades. Show resets tweens and positions and fires the
 * StartSwipeAnim trigger. StartMovingIcon starts the DOTween moves, and their completion callbacks
 * chain the center fade, the line contraction and the line fade. Hide fades both images and fires
 * the outro trigger. OutroComplete or OnDisable then kill the stored tweens and reset positions.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HintSwipeIcon : MonoBehaviour
{
    #region PUBLIC PROPERTIES
    public RectTransform swipeIconRectTR;
    public Animator swipeIconAnim;
    public RectTransform lineRectTR;
    public RectTransform rectTR;
    public Image centerImage;
    public Image lineImage;
    #endregion


    #region PRIVATE PROPERTIES
    Vector2 startPos;
    Vector2 endPos;
    Vector2 endLineSize;
    Vector2 lineEndPos;

    /// <summary>
    /// Resting line size. Its 38 width is also the distance GetLineEndPosOffsetFromDirection pulls
    /// lineEndPos back from the target.
    /// </summary>
    Vector2 startLineSize = new Vector2(38f, 22f);
    #endregion


    #region TWEENS
    Tween iconTween;
    Tween centerImageFadeTween;
    Tween LineWidthTween;
    Tween LinePosTween;
    Tween LineFadeTween;
    #endregion


    #region PUBLIC METHODS
    // Use this for initialization
    void Start()
    {
    }

    public void Show(Vector2 position, Vector2 toPosition, InputManager.Direction dir)
    {
        gameObject.SetActive(true);

        //KILL TWEENS
        KillAllTweens();

        //RESET ANIMS
        AnimComplete();
        swipeIconAnim.SetTrigger("None");

        //START POS
        startPos = position;
        lineRectTR.transform.localEulerAngles = GetRotationFromDirection(dir);

        //END POS
        endPos = toPosition - position;
        // Only the larger axis sets the line length. E.g. from (100,0) to (100,-200), endPos is
        // (0,-200), maxDir is 200 and endLineSize becomes (200,22).
        float maxDir = Mathf.Max(Mathf.Abs(endPos.x), Mathf.Abs(endPos.y));
        endLineSize = startLineSize;
        endLineSize.x = maxDir;

        // Continuing the example with Down, the offset is (0,38), so lineEndPos is (0,-162), 38
        // short of the icon's end point.
        lineEndPos = endPos + GetLineEndPosOffsetFromDirection(dir);


        lineImage.color = ColorUtil.ClearWhite;
        centerImage.color = ColorUtil.ClearWhite;
        rectTR.anchoredPosition = startPos;
        swipeIconRectTR.anchoredPosition = Vector2.zero;

        swipeIconAnim.SetTrigger("StartSwipeAnim");
    }

    public void Hide(bool instant = false)
    {
        if (!instant && gameObject.activeInHierarchy)
        {
            // Both fades take one sixth of a second and the object is left active, so
            // OutroComplete must run afterwards to reset and deactivate it.
            centerImageFadeTween = centerImage.DOFade(0, 0.16666666f);
            LineFadeTween = lineImage.DOFade(0, 0.16666666f);
            swipeIconAnim.SetTrigger("SwipeAnimOutro");
        }
        else
        {
            KillAllTweens();
            AnimComplete();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs however the object gets disabled, so a hint cut off mid-swipe comes back with reset
    /// positions and invisible images.
    /// </summary>
    private void OnDisable()
    {
        KillAllTweens();
        AnimComplete();
        lineImage.color = ColorUtil.ClearWhite;
        centerImage.color = ColorUtil.ClearWhite;
    }

    public void OutroComplete()
    {
        KillAllTweens();
        AnimComplete();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Z rotation for the line: Down 90, Right 180, Up -90; Left and any other value give 0.
    /// </summary>
    private Vector3 GetRotationFromDirection(InputManager.Direction dir)
    {
        float angle = 0;
        if (dir == InputManager.Direction.Down)
        {
            angle = 90;
        }
        else if (dir == InputManager.Direction.Left)
        {
            angle = 0;
        }
        else if (dir == InputManager.Direction.Right)
        {
            angle = 180;
        }
        else if (dir == InputManager.Direction.Up)
        {
            angle = -90;
        }

        return new Vector3(0, 0, angle);
    }

    private Vector2 GetLineEndPosOffsetFromDirection(InputManager.Direction dir)
    {
        Vector2 offset = Vector3.zero;
        if (dir == InputManager.Direction.Down)
        {
            offset.y = startLineSize.x;
        }
        else if (dir == InputManager.Direction.Left)
        {
            offset.x = startLineSize.x;
        }
        else if (dir == InputManager.Direction.Right)
        {
            offset.x = -startLineSize.x;
        }
        else if (dir == InputManager.Direction.Up)
        {
            offset.y = -startLineSize.x;
        }

        return offset;
    }





    /// <summary>
    /// The icon move and the line growth both last 0.5 s, so their completion callbacks start the
    /// center fade-out and the line contraction together.
    /// </summary>
    public void StartMovingIcon()
    {
        centerImage.DOFade(1f, 0.083f);

        iconTween = swipeIconRectTR.DOAnchorPos(endPos, 0.5f).OnComplete(IconMoveComplete);

        lineImage.color = Color.white;
        lineRectTR.sizeDelta = new Vector3(0f, startLineSize.y);
        LineWidthTween = lineRectTR.DOSizeDelta(endLineSize, 0.5f).OnComplete(LineMoveComplete);
    }

    void IconMoveComplete()
    {
        centerImageFadeTween = centerImage.DOFade(0f, 0.083f);
    }

    void LineMoveComplete()
    {
        // Over 0.25 s the line shrinks back to its resting size while sliding to lineEndPos. The
        // completion of the slide starts the 0.05 s line fade.
        LineWidthTween = lineRectTR.DOSizeDelta(startLineSize, 0.25f);
        LinePosTween = lineRectTR.DOAnchorPos(lineEndPos, 0.25f).OnComplete(LineContractComplete);
    }

    void LineContractComplete()
    {
        LineFadeTween = lineImage.DOFade(0f, 0.05f);
    }

    public void AnimComplete()
    {
        lineRectTR.sizeDelta = startLineSize;
        lineRectTR.anchoredPosition = Vector2.zero;
        swipeIconRectTR.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Kill(false) stops each tween where it is, without jumping to its end values. Null fields are
    /// skipped, and each field is nulled after it is killed.
    /// </summary>
    void KillAllTweens()
    {
        if (iconTween != null)
        {
            iconTween.Kill(false);
            iconTween = null;
        }
        if (centerImageFadeTween != null)
        {
            centerImageFadeTween.Kill(false);
            centerImageFadeTween = null;
        }
        if (LineWidthTween != null)
        {
            LineWidthTween.Kill(false);
            LineWidthTween = null;
        }
        if (LinePosTween != null)
        {
            LinePosTween.Kill(false);
            LinePosTween = null;
        }
        if (LineFadeTween != null)
        {
            LineFadeTween.Kill(false);
            LineFadeTween = null;
        }

    }
    #endregion
}
