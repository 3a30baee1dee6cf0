/*
 * On Start, fires each listed circle animator's StartAnimation trigger, either immediately or
 * after that entry's startDelay.
 */
using UnityEngine;
using System.Collections;

public class LevelPackCircleHolder : MonoBehaviour 
{
    public CircleAnimData[] circleAnims;

    [System.Serializable]
    public class CircleAnimData
    {
        public Animator circleAnimator;
        public float startDelay;
    }

	void Start () 
    {
        int circleCount = circleAnims.Length;
        for(int i = 0; i < circleCount; i++)
        {
            CircleAnimData circleAnim = circleAnims[i];
            // Zero or negative delays start in the same frame; positive ones each get their own
            // coroutine.
            if(circleAnim.startDelay > 0f)
            {
                StartCoroutine(DelayStartAnimation(circleAnim.startDelay, circleAnim.circleAnimator));
            }
            else
            {
                StartAnimation(circleAnim.circleAnimator);
            }
        }
        
	}

    IEnumerator DelayStartAnimation(float delay, Animator animator)
    {
        yield return new WaitForSeconds(delay);
        StartAnimation(animator);
    }

    void StartAnimation(Animator animator)
    {
        animator.SetTrigger("StartAnimation");
    }

    void OnDestroy()
    {
        // Stops pending delayed starts.
        StopAllCoroutines();
    }
}
