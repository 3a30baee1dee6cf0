/*
 * Drives a full-screen overlay from three main-menu events: an alpha fade on one image, a colour
 * tween on a second, solid image, and a one-way fade to opaque for the loading transition.
 * Handlers subscribe in Awake and unsubscribe in OnDestroy. Each fade handler activates the root
 * and shows only the image it animates, and AnimComplete hides everything once a fade ends at zero
 * alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CameraFader : MonoBehaviour 
{
	public Image img;
	public Image solidImg;

	private GameObject GO;
	private GameObject imgGO;
	private GameObject solidImgGO;

	private void Awake()
	{
		// The Image component is enabled here while its object starts inactive, because the
		// handlers switch objects on and off rather than components.
		img.enabled = true;
		GO = this.gameObject;
		imgGO = img.gameObject;
		solidImgGO = solidImg.gameObject;
		imgGO.SetActive(false);
		solidImgGO.SetActive(false);

		MainMenuEvents.updateCameraFadeEvent += UpdateCameraFadeEvent;
		MainMenuEvents.updateCameraSolidFadeEvent += UpdateCameraSolidFadeEvent;
		MainMenuEvents.transitionToLoadingScreenEvent += TransitionToLoadingScreen;
	}
	private void OnDestroy()
	{
		MainMenuEvents.updateCameraFadeEvent -= UpdateCameraFadeEvent;
		MainMenuEvents.updateCameraSolidFadeEvent -= UpdateCameraSolidFadeEvent;
		MainMenuEvents.transitionToLoadingScreenEvent -= TransitionToLoadingScreen;
	}

	private void UpdateCameraFadeEvent(float targetValue, float time = 0.8f)
	{
		GO.SetActive(true);
		solidImgGO.SetActive(false);
		imgGO.SetActive(true);

		// With a time of 0 or less, the alpha is set at once and AnimComplete runs synchronously,
		// so targetValue 0 with time 0 hides the overlay immediately.
		if (time > 0.0f)
		{
			img.DOFade(targetValue, time).SetEase(Ease.Linear).OnComplete(() => { AnimComplete(targetValue); });
		}
		else
		{	
			img.color = ColorUtil.UpdateAlphaOnColor(img.color, targetValue);
			AnimComplete(targetValue);
		}
	}

	private void UpdateCameraSolidFadeEvent(Color startColor, Color endColor, float time = 0.8f)
	{
		GO.SetActive(true);
		solidImgGO.SetActive(true);
		imgGO.SetActive(false);

		if (time > 0.0f)
		{
			solidImg.color = startColor;
			// AnimComplete receives the end colour's alpha, so ending on Color.clear (alpha 0)
			// hides the overlay, while ending on Color.black leaves it up.
			solidImg.DOColor(endColor, time).SetEase(Ease.InOutCubic).OnComplete(() => { AnimComplete(endColor.a); });
		}
		else
		{	
			solidImg.color = endColor;
			AnimComplete(endColor.a);
		}
	}

	private void TransitionToLoadingScreen(float time = 0.8f)
	{
		GO.SetActive(true);
		imgGO.SetActive(true);
		// Alpha is reset to 0 before fading to 1, and this tween has no completion handler, so the
		// overlay stays opaque afterwards.
		img.color = ColorUtil.UpdateAlphaOnColor(img.color, 0f);
		
		img.DOFade(1f, time).SetEase(Ease.Linear).SetEase(Ease.InQuad);
	}

	private void AnimComplete(float targetValue)
	{
		if (targetValue <= 0.0f)
		{
			imgGO.SetActive(false);
			solidImgGO.SetActive(false);
			GO.SetActive(false);
		}
	}
}
