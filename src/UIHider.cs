using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// Shows and hides a piece of UI by fading its CanvasGroup (and, with fadeImage, its Image) and
/// reports each state change through stateEvent. It starts hidden. Fades run on unscaled time, so
/// they also play while the game is paused.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class UIHider : MonoBehaviour
{
	public enum UIHiderStates { none, showing, hiding, shown, hidden }

	[System.Serializable]
	public class UIHiderEvent : UnityEvent<UIHiderStates> { }

	public float showTime = 0.3f;
	public float hideTime = 0.3f;

	// Fades the Image's alpha together with the CanvasGroup.
	public bool fadeImage = false;

	public UIHiderEvent stateEvent = new UIHiderEvent();

	[SerializeField]
	private float startAlpha = 1f;

	private UIHiderStates state = UIHiderStates.none;

	private CanvasGroup canvasGroup;
	private Image image;
	private Tween fadeTween;

	/// <summary>
	/// The alpha the hider fades in to. Set while shown, it is applied at once.
	/// </summary>
	public float cnvsGroupStartAlpha
	{
		get { return startAlpha; }
		set
		{
			startAlpha = value;
			if (state == UIHiderStates.shown)
			{
				Init();
				canvasGroup.alpha = value;
			}
		}
	}

	void Awake ()
	{
		Init();
		if (state == UIHiderStates.none)
		{
			SetAlpha(0f);
			SetInteractive(false);
			state = UIHiderStates.hidden;
		}
	}

	void Init ()
	{
		if (canvasGroup == null)
		{
			canvasGroup = GetComponent<CanvasGroup>();
			image = GetComponent<Image>();
		}
	}

	/// <summary>
	/// A negative time uses the hider's own, a negative delay none; a time of 0 shows at once.
	/// </summary>
	public void Show (float time = -1, float delay = -1)
	{
		Fade(true, time < 0 ? showTime : time, Mathf.Max(delay, 0f));
	}

	/// <summary>
	/// A negative time uses the hider's own, a negative delay none; a time of 0 hides at once.
	/// </summary>
	public void Hide (float time = -1, float delay = -1)
	{
		Fade(false, time < 0 ? hideTime : time, Mathf.Max(delay, 0f));
	}

	void Fade (bool show, float time, float delay)
	{
		Init();
		if (fadeTween != null)
		{
			fadeTween.Kill(false);
			fadeTween = null;
		}

		SetState(show ? UIHiderStates.showing : UIHiderStates.hiding);
		if (show)
		{
			SetInteractive(true);
		}

		float target = show ? startAlpha : 0f;
		if (time <= 0f && delay <= 0f)
		{
			SetAlpha(target);
			FadeComplete(show);
			return;
		}

		fadeTween = DOTween.To(() => canvasGroup.alpha, SetAlpha, target, time)
			.SetDelay(delay)
			.SetEase(Ease.OutQuad)
			.SetUpdate(true)
			.SetTarget(this)
			.OnComplete(() => FadeComplete(show));
	}

	void FadeComplete (bool shown)
	{
		fadeTween = null;
		if (!shown)
		{
			SetInteractive(false);
		}
		SetState(shown ? UIHiderStates.shown : UIHiderStates.hidden);
	}

	void SetAlpha (float alpha)
	{
		canvasGroup.alpha = alpha;
		if (fadeImage && image != null)
		{
			Color c = image.color;
			c.a = alpha;
			image.color = c;
		}
	}

	void SetInteractive (bool interactive)
	{
		canvasGroup.interactable = interactive;
		canvasGroup.blocksRaycasts = interactive;
	}

	void SetState (UIHiderStates newState)
	{
		state = newState;
		if (stateEvent != null)
		{
			stateEvent.Invoke(newState);
		}
	}

	void OnDestroy ()
	{
		if (fadeTween != null)
		{
			fadeTween.Kill(false);
		}
	}
}
