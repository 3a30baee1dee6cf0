/*
 * Fades the material colours of up to three background layers between a darker set and white.
 * Reaching the exit calls Darken, which kills running tweens and fades all three layers over 2.2
 * seconds. Entering the result screen calls Reset, which fades the layers back to white over 0.8,
 * 0.6 and 0.4 seconds and blends audio to the default snapshot. The darkened flag stops repeated
 * events from restarting a fade, and the stored tween handles let a new fade kill the one before
 * it.
 */
using UnityEngine;
using DG.Tweening;

public class BGHolder : MonoBehaviour {
	public RenderQueue backRenderQueue;
	public RenderQueue middleRenderQueue;
	public RenderQueue frontRenderQueue;

	/// <summary>
	/// Checked by Darken and Reset. Each per-layer setter also flips it, so a direct SetBackColor
	/// call lets a later Reset run.
	/// </summary>
	private bool darkened = false;

	/// <summary>
	/// Kept only so ClearTweens can kill the latest tween of each layer before a new fade starts.
	/// </summary>
	private DG.Tweening.Tween backTween;
	private DG.Tweening.Tween middleTween;
	private DG.Tweening.Tween frontTween;

	private float lastTime;

	private void OnEnable()
	{
		GameEvents.exitReachedEvent += OnExitReachedEvent;
		GameEvents.gameStateEvent += HandleGameStateEvent;
	}

	private void OnDisable()
	{
		GameEvents.exitReachedEvent -= OnExitReachedEvent;
		GameEvents.gameStateEvent -= HandleGameStateEvent;
	}

	private void OnExitReachedEvent()
	{
		Debug.Log("Background at exit");
		Darken();
	}

	private void HandleGameStateEvent( GameEvents.GameState state )
	{
		if(state == GameEvents.GameState.InResultScreen)
		{
			Reset();
			SoundManager.BlendToSnapshot(SoundManager.AudioSnapshotTypes.defaultSnapshot, 1f);
		}
	}

	public void Darken()
	{
		if(darkened)
			return;

		lastTime = Time.time;
		darkened = true;
		// Killing first keeps a Reset fade that is still running from writing the same
		// MaterialColor as the new tween every frame.
		ClearTweens();
		SetBackColor(new Color(0.2431f, 0.4902f, 1), 2.2f, 0, DG.Tweening.Ease.InQuart);
		SetMiddleColor(new Color(0.1843f, 0.3686f, 0.7529f), 2.2f, 0, DG.Tweening.Ease.InQuart);
		SetFrontColor(new Color(0.1216f, 0.2431f, 0.502f), 2.2f, 0, DG.Tweening.Ease.InQuart);
	}

	/// <summary>
	/// Tweens from the layer's current colour to color. With the defaults this takes 1 second with
	/// no delay on OutQuad. A missing layer is skipped, but darkened is still set.
	/// </summary>
	public void SetBackColor(Color color, float time = 1, float delay = 0, DG.Tweening.Ease ease = DG.Tweening.Ease.OutQuad)
	{
		darkened = true;
		if(backRenderQueue == null)
			return;

		backTween = DG.Tweening.DOTween.To(() => backRenderQueue.MaterialColor,
			x => backRenderQueue.MaterialColor = x,
			color, time)
			.SetDelay(delay)
			.SetEase(ease);
	}

	public void SetMiddleColor(Color color, float time = 1, float delay = 0, DG.Tweening.Ease ease = DG.Tweening.Ease.OutQuad)
	{
		darkened = true;
		if(middleRenderQueue == null)
			return;

		middleTween = DG.Tweening.DOTween.To(() => middleRenderQueue.MaterialColor,
			x => middleRenderQueue.MaterialColor = x,
			color, time)
			.SetDelay(delay)
			.SetEase(ease);
	}

	public void SetFrontColor(Color color, float time = 1, float delay = 0, DG.Tweening.Ease ease = DG.Tweening.Ease.OutQuad)
	{
		darkened = true;
		if(frontRenderQueue == null)
			return;

		frontTween = DG.Tweening.DOTween.To(() => frontRenderQueue.MaterialColor,
			x => frontRenderQueue.MaterialColor = x,
			color, time)
			.SetDelay(delay)
			.SetEase(ease);
	}

	public void Reset()
	{
		if(!darkened)
			return;

		darkened = false;
		ClearTweens();
		ResetBackColor(0.8f);
		ResetMiddleColor(0.6f);
		ResetFrontColor(0.4f);
	}

	/// <summary>
	/// Counterpart of SetBackColor that fades to white on InQuad. The middle and front versions
	/// below follow the same pattern.
	/// </summary>
	public void ResetBackColor(float time = 1, float delay = 0)
	{
		darkened = false;
		if(backRenderQueue == null)
			return;

		backTween = DG.Tweening.DOTween.To(() => backRenderQueue.MaterialColor,
			x => backRenderQueue.MaterialColor = x,
			Color.white, time)
			.SetDelay(delay)
			.SetEase(DG.Tweening.Ease.InQuad);
	}

	public void ResetMiddleColor(float time = 1, float delay = 0)
	{
		darkened = false;
		if(middleRenderQueue == null)
			return;

		middleTween = DG.Tweening.DOTween.To(() => middleRenderQueue.MaterialColor,
			x => middleRenderQueue.MaterialColor = x,
			Color.white, time)
			.SetDelay(delay)
			.SetEase(DG.Tweening.Ease.InQuad);
	}

	public void ResetFrontColor(float time = 1, float delay = 0)
	{
		darkened = false;
		if(frontRenderQueue == null)
			return;

		frontTween = DG.Tweening.DOTween.To(() => frontRenderQueue.MaterialColor,
			x => frontRenderQueue.MaterialColor = x,
			Color.white, time)
			.SetDelay(delay)
			.SetEase(DG.Tweening.Ease.InQuad);
	}

	/// <summary>
	/// The null checks cover layers that have never had a tween, such as before the first Darken.
	/// </summary>
	private void ClearTweens()
	{
		if(backTween != null)
			backTween.Kill();
		if(middleTween != null)
			middleTween.Kill();
		if(frontTween != null)
			frontTween.Kill();
	}
}
