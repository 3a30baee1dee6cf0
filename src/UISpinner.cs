/*
 * Shows a spinning icon that turns once every 2 seconds, loops indefinitely and ignores time
 * scale, with an optional 0.8 s fade-in; Hide stops it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UISpinner : MonoBehaviour 
{
	public RectTransform spinnerTransform;
	public Image spinnerImg;

	private Tween fadeTween;
	private Tween tween;
	private bool isSpinning;

	public void Show(bool fadeIn = false)
	{
		// isSpinning makes repeated Show calls no-ops, so rotation tweens are not stacked.
		if (!isSpinning)
		{
			isSpinning = true;
			spinnerTransform.gameObject.SetActive(true);

			if (fadeIn && spinnerImg != null)
			{
				spinnerImg.color = ColorUtil.ClearWhite;
				fadeTween = spinnerImg.DOFade(1f, 0.8f);
			}

			spinnerTransform.eulerAngles = Vector3.zero;
			tween = spinnerTransform.DORotate(new Vector3(0, 0, -360), 2f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear).SetUpdate(true);
		}
	}

	public void Hide()
	{
		if (fadeTween != null)
		{
			// When the fade is cut short, the image is reset to opaque white so that a later Show
			// without fade-in is fully visible.
			fadeTween.Kill(false);
			spinnerImg.color = Color.white;
		}
		
		isSpinning = false;
		tween.Kill(true);
		spinnerTransform.gameObject.SetActive(false);
	}
}
