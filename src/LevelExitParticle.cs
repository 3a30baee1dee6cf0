/*
 * Each time it is enabled, the cloud grows from zero to its authored scale over 0.5 s, then
 * shrinks back to zero over the rest of totalTime.
 */
using UnityEngine;
using DG.Tweening;

public class LevelExitParticle : MonoBehaviour 
{
	public Transform cloud;

	public float totalTime;

	Vector3 cloudStartScale = Vector3.zero;


	void OnEnable () 
	{
		// Zero serves as the not-yet-captured marker, so the authored scale is read once.
		if(cloudStartScale == Vector3.zero)
		{
			cloudStartScale = cloud.localScale;
		}

		cloud.localScale = Vector3.zero;

		cloud.DOScale(cloudStartScale, 0.5f);
		// totalTime should exceed 0.5 for the shrink to have a positive duration.
		cloud.DOScale(Vector3.zero, totalTime-0.5f).SetDelay(0.5f);
	}

}
