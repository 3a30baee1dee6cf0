/*
 * Runs the title "press start" screen. Awake makes the logo and prompt transparent and swaps in a
 * logo sprite for the current language. Show and Hide either switch state at once or run DOTween
 * fades and zooms, which are kept in fields so they can be killed. HideStartScreen moves on to
 * chapter select only when ButtonDown was called first and no navigation or UI interaction event
 * has cleared that since.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;


public class MainMenuStartScreen : MonoBehaviour
{
	// Inspector Assigned
	public Image logo;
	public Text touchToStartText;
	public Image bg;
	public GameObject pressStartButton;

	public Sprite JpLogo;
	public Sprite KrLogo;
	public Sprite ChSimplLogo;
	public Sprite ChTradLogo;

	/// <summary>
	/// Cached in Awake because Show, Hide and the zoom-out completion callback all switch this
	/// object on or off.
	/// </summary>
	private GameObject GO;

	/// <summary>
	/// Set by ButtonDown and cleared by navigation or UI interaction events, so HideStartScreen
	/// acts only when a press began on this button and nothing else happened before release.
	/// </summary>
	private bool mouseWasDown;

	private RectTransform logoRect;

	private Tween bgAlphaTween;
	private Tween logoScaleTween;
	private Tween logoAlphaTween;
	private Tween textAlphaTween;

	private void Awake()
	{
		logo.color = ColorUtil.ClearWhite;
		touchToStartText.color = ColorUtil.ClearWhite;

		logoRect = logo.rectTransform;

		// Any other language keeps the sprite assigned to the logo in the inspector.
		if (Localization.Language == "Japanese")
		{
			logo.sprite = JpLogo;
			logo.SetNativeSize();
		}
		else if (Localization.Language == "ChineseSimplified")
		{
			logo.sprite = ChSimplLogo;
			logo.SetNativeSize();
		}
		else if (Localization.Language == "ChineseTraditional")
		{
			logo.sprite = ChTradLogo;
			logo.SetNativeSize();
		}
		else if (Localization.Language == "Korean")
		{
			logo.sprite = KrLogo;
			logo.SetNativeSize();
		}

		GO = this.gameObject;
	}

	private void OnEnable()
	{
		MainMenuEvents.navigationMovedEvent += NavigationMovedEvent;
		MainMenuEvents.uiInteractionEvent += UiInteractionEvent;
	}

	private void OnDisable()
	{
		MainMenuEvents.navigationMovedEvent -= NavigationMovedEvent;
		MainMenuEvents.uiInteractionEvent -= UiInteractionEvent;
	}

	/// <summary>
	/// With the default 5 s, the logo scales from 0.95 to 1 and fades in over 4 s after a 1 s
	/// delay, while the text fades over 3 s after a 2 s delay, so both end at 5 s. Fades start from
	/// the current alpha, which Awake set to clear.
	/// </summary>
	private void PressStartZoom(float time = 5.0f)
	{
		float imgallowTime = 1.0f;
		float textAllowTime = 2.0f;

		logoRect.localScale = new Vector3(0.95f, 0.95f, 1.0f);
		logoScaleTween = logoRect.DOScale(Vector3.one, time - imgallowTime).SetDelay(imgallowTime).SetEase(Ease.InOutCubic);
		logoAlphaTween = logo.DOFade(1.0f, time - imgallowTime).SetDelay(imgallowTime).SetEase(Ease.InOutCubic);
		textAlphaTween = touchToStartText.DOFade(1.0f, time - textAllowTime).SetDelay(textAllowTime).SetEase(Ease.InOutCubic);
	}

	/// <summary>
	/// All four tweens take the same time, but only the text fade's completion deactivates the
	/// object.
	/// </summary>
	private void PressStartZoomOut(float time = 0.4f)
	{
		bgAlphaTween = bg.DOFade(0.0f, time).SetEase(Ease.InCubic);
		Vector3 zoomAmount = new Vector3(1.1f, 1.1f, 0.0f);

		logoScaleTween = logoRect.DOScale(zoomAmount, time).SetEase(Ease.OutCubic);
		logoAlphaTween = logo.DOFade(0.0f, time).SetEase(Ease.OutCubic);
		textAlphaTween = touchToStartText.DOFade(0.0f, time).SetEase(Ease.OutCubic).OnComplete(() =>
		{
			GO.SetActive(false);
		});
	}

	/// <summary>
	/// Kills without completing, so colours and scale stay where the tweens left them; the fields
	/// are nulled so a later kill is skipped.
	/// </summary>
	private void KillTweens()
	{
		if (bgAlphaTween != null)
			bgAlphaTween.Kill();

		if (logoScaleTween != null)
			logoScaleTween.Kill();

		if (logoAlphaTween != null)
			logoAlphaTween.Kill();

		if (textAlphaTween != null)
			textAlphaTween.Kill();

		bgAlphaTween = null;
		logoScaleTween = null;
		logoAlphaTween = null;
		textAlphaTween = null;
	}

	private void NavigationMovedEvent()
	{
		mouseWasDown = false;
	}

	private void UiInteractionEvent()
	{
		mouseWasDown = false;
	}

	public void Show(bool instant = true)
	{
		GO.SetActive(true);
		if (instant)
		{
			logo.color = Color.white;
			touchToStartText.color = Color.white;
		}
		else
		{
			PressStartZoom();
		}
	}

	public void Hide(bool instant = true)
	{
		// Running fade-ins are killed first so they don't fight the zoom-out tweens on the same
		// properties.
		KillTweens();
		if (instant)
		{
			GO.SetActive(false);
		}
		else
		{
			PressStartZoomOut();
		}
	}

	public void ButtonDown()
	{
		mouseWasDown = true;
	}

	/// <summary>
	/// The button is disabled so it can't be pressed twice, then the chapter select state is
	/// requested with a time of 2.0 and no data.
	/// </summary>
	public void HideStartScreen()
	{
		if (!mouseWasDown)
		{
			return;
		}

		pressStartButton.SetActive(false);

		SoundManager.PlaySFXClip("UI_TowerButton_1", 1.0f);

		MainMenuEvents.MainMenuStateEvent(MainMenuEvents.MainMenuState.ChapterSelect, 2.0f, null);
	}
}
