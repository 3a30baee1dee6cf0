/*
 * Relays StartMovingIcon, AnimComplete and OutroComplete to the assigned HintSwipeIcon, so another
 * object can drive its swipe-hint steps.
 */
using UnityEngine;

public class HintSwipeAnimHelper : MonoBehaviour
{
    public HintSwipeIcon swipeIcon;



    public void StartMovingIcon()
    {
        swipeIcon.StartMovingIcon();
    }

    public void AnimComplete()
    {
        swipeIcon.AnimComplete();
    }

    public void OutroComplete()
    {
        swipeIcon.OutroComplete();
    }
}
