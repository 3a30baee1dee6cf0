/*
 * Moves its transform to the target's position over animtime with a curve ease, logging at start
 * and at completion; it runs from Start when animateAtStart is set.
 */
using UnityEngine;
using DG.Tweening;

public class DoTweenTest : MonoBehaviour 
{
	public AnimationCurve animCurve;

	public Transform target;

	private Transform tr;

	public float animtime = 2f;

	public bool animateAtStart = true;


	// Use this for initialization
	void Start () 
	{
		tr = transform;
	
		if(animateAtStart)
		{
			Animate ();
		}
	}

	public void Animate ()
	{
		// The target position is read once, when the call is made.
		tr.DOMove(target.position, animtime, false).SetEase(animCurve).OnStart(AnimStarted).OnComplete(AnimComplete);
	}

	void AnimStarted ()
	{
		Debug.Log ("AnimStarted");
	}

	void AnimComplete ()
	{
		Debug.Log ("AnimComplete");

	}
}
