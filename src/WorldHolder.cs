/*
 * Turns this transform about Y, away from its Awake angle, by a step count times rotationOffset.
 * Setting xPercentage jumps there at once, while FastRotate tweens there with DOTween.
 */
using DG.Tweening;
using UnityEngine;

public class WorldHolder : MonoBehaviour
{
	public float rotationOffset = 90f;

	private Transform worldHolderTrans;

	private float currXPercentage;

	private float startRotationY;

	public float xPercentage
	{
		get
		{
			return currXPercentage;
		}
		set
		{
			currXPercentage = value;
			worldHolderTrans.localRotation = Quaternion.Euler(new Vector3(0f, startRotationY + currXPercentage * rotationOffset, 0f));
		}
	}

	private void Awake()
	{
		worldHolderTrans = transform;
		startRotationY = worldHolderTrans.localRotation.eulerAngles.y;
	}

	public void FastRotate(int index, float time)
	{
		currXPercentage = index;
		worldHolderTrans.DOKill();
		// With a start angle of 0, offset 90 and index 5, the target is 450, sent as 90; DOKill
		// first stops any tween already running on this transform.
		float f = startRotationY + currXPercentage * rotationOffset;
		worldHolderTrans.DOLocalRotate(new Vector3(0f, f % 360f, 0f), time).SetEase(Ease.OutQuart);
	}
}
