/*
 * Full-screen fade image used around scene loads. FadeOut starts opaque, fades to clear and then
 * deactivates itself; FadeIn starts clear, fades to opaque and then calls a callback. Initialize
 * must run before either method, since both use the cached GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingFader : MonoBehaviour 
{
	public Image faderImage;
	public Camera[] cameras;
	
	private GameObject GO;
		
	public void Initialize()
	{
		GO = this.gameObject;
	}
	
	public void FadeOut(float delay = 0, float time = 0.5f)
	{
		faderImage.color = ColorUtil.UpdateAlphaOnColor(faderImage.color, 1f);
		GO.SetActive(true);

		faderImage.DOFade(0, time).SetDelay(delay).SetEase(Ease.OutSine)
			.OnComplete(DeactivateObject);
	}
	public void FadeIn(UnityEngine.Events.UnityAction callback, bool isIndependent = false, float time = 0.5f, bool flasherEnabled = true)
	{
		faderImage.color = ColorUtil.UpdateAlphaOnColor(faderImage.color, 0f);
		GO.SetActive(true);
		// isIndependent goes to SetUpdate so the fade and the camera zoom can run regardless of
		// time scale.
		faderImage.DOFade(1, time).SetEase(Ease.InQuad).SetUpdate(isIndependent).OnComplete(() => { FadeInComplete(callback); });

		// Each camera narrows its field of view by 5 over the same time and ease, for example from
		// 60 to 55.
		for (int i = 0; i < cameras.Length; i++)
		{
			cameras[i].DOFieldOfView(cameras[i].fieldOfView - 5f, time).SetUpdate(isIndependent).SetEase(Ease.InQuad);
		}
	}
	
	private void FadeInComplete(UnityEngine.Events.UnityAction callback)
	{
		if (callback != null)
			callback();
	}
	
	void DeactivateObject()
	{
		GO.SetActive(false);
	}
}
