/*
 * Shows one reusable dialog in response to show-popup events. Init runs once, subscribes to the
 * event, wires the buttons and records the holder size and text height used later for resizing.
 * OnShowPopup finishes any running hide, fills the labels, grows the holder to fit the text and
 * lays out one, two or three buttons. A click hides the popup and then runs the stored callback;
 * Hide animates out and HideComplete snaps the parts off.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopupManager : MonoBehaviour
{
	public RectTransform holder;

	public LocalizedText headerLabel;
	public LocalizedText textLabel;
	public UIButton okButton;
	public UIButton cancelButton;
	public Image okButtonIcon;
	public Image cancelButtonIcon;

	public UIHider bgHider;
	public UIHider okButtonHider;
	public UIHider CancelButtonHider;
	public UIHider[] hiders;
	public ThreeButtonHolder threeButtonHolder;

	/// <summary>
	/// Init can be called from Awake and from outside, so this guard keeps the event from being
	/// subscribed twice.
	/// </summary>
	private bool initialized = false;

	private UnityAction okCallback = null;
	private UnityAction cancelCallback = null;
	private UnityAction thirdCallback = null;
	/// <summary>
	/// Kept between popups; the normal layout sets it each time and the three-button layout clears
	/// it.
	/// </summary>
	private bool showCancelButton = true;

	private Vector2 holderStartSize;
	private float textStartHeight;

	private CanvasGroup holderCnvsGroup = null;
	private RectTransform okBtnRectTr = null;

	private Tween holderFadeTween;
	private Tween holderScaleTween;

	private void Awake()
	{
		Init();
	}

	public void Init()
	{
		if (initialized)
			return;

		initialized = true;

		UIEvents.showPopupEvent += OnShowPopup;

		okButton.SetClickAction(OkButtonClicked);
		cancelButton.SetClickAction(CancelButtonClicked);
		threeButtonHolder.SetButtonActions(OkButtonClicked, CancelButtonClicked, ThirdButtonClicked);

		okBtnRectTr = okButton.rectTransform;

		okButton.interactable = false;
		cancelButton.interactable = false;
		CancelButtonHider.Hide(0.0f);

		holderStartSize = holder.sizeDelta;
		// Baseline height; OnShowPopup grows the holder by how far the new text's preferred height
		// exceeds it.
		textStartHeight = textLabel.textComponent.rectTransform.rect.height;

		holderCnvsGroup = holder.GetComponent<CanvasGroup>();
	}

	public void WillBeDestroyed()
	{
		// Also reached from OnDestroy, and removing a handler that is not subscribed does nothing.
		UIEvents.showPopupEvent -= OnShowPopup;
	}

	private void OnDestroy()
	{
		WillBeDestroyed();
	}

	private void OnShowPopup(PopupData data)
	{
		Debug.Log("Popup show");

		if (holderFadeTween != null)
		{
			// Killing with completion finishes the hide at once, so HideComplete resets the old
			// buttons before the new content is shown.
			holderFadeTween.Kill(true);
			holderFadeTween = null;
		}

		if (holderScaleTween != null)
		{
			holderScaleTween.Kill(true);
			holderScaleTween = null;
		}

		this.gameObject.SetActive(true);

		headerLabel.UpdateLabel(data.header, false);
		textLabel.UpdateLabel(data.text, false);

		bool normalState = true;
		if (data.thirdButtonText != string.Empty)
		{
			normalState = false;
			showCancelButton = false;
		}

		// Handle popup resize based on label height
		float size = Mathf.Ceil(textLabel.textComponent.preferredHeight - textStartHeight + (normalState ? 0: 275));
		Vector2 newSize = holderStartSize;
		newSize.y = holderStartSize.y + size;
		holder.sizeDelta = newSize;

		if (normalState)
		{
			if (data.okButtonText != string.Empty)
			{
				okButton.SetLabel(data.okButtonText);
				if (okButtonIcon != null)
					okButtonIcon.gameObject.SetActive(false);
			}
			else if (data.okIcon != null && okButtonIcon != null)
			{
				okButton.SetLabel(string.Empty);
				okButtonIcon.sprite = data.okIcon;
				okButtonIcon.SetNativeSize();

				SetIconPosBasedOnPivot(okButtonIcon);

				okButtonIcon.gameObject.SetActive(true);
			}
			// Assigned even when null, so a previous popup's OK action can't carry over.
			okCallback = data.okCallback;

			if (data.cancelButtonText != string.Empty)
			{
				showCancelButton = true;

				cancelButton.SetLabel(data.cancelButtonText);
				cancelCallback = data.cancelCallback;

				Vector2 newOkPos = okBtnRectTr.anchoredPosition;
				// With two buttons OK sits at x = 119; with one it is centred, e.g. a 500-wide
				// holder puts it at 250.
				newOkPos.x = 119;
				okBtnRectTr.anchoredPosition = newOkPos;

				if (cancelButtonIcon != null)
					cancelButtonIcon.gameObject.SetActive(false);
			}
			else if (data.cancelIcon != null && cancelButtonIcon != null)
			{
				cancelButtonIcon.sprite = data.cancelIcon;
				cancelButtonIcon.SetNativeSize();
				SetIconPosBasedOnPivot(cancelButtonIcon);

				cancelButtonIcon.gameObject.SetActive(true);
				showCancelButton = true;

				cancelButton.SetLabel(string.Empty);
				cancelCallback = data.cancelCallback;

				Vector2 newOkPos = okBtnRectTr.anchoredPosition;
				newOkPos.x = 119;
				okBtnRectTr.anchoredPosition = newOkPos;
			}
			else
			{
				showCancelButton = false;

				Vector2 newOkPos = okBtnRectTr.anchoredPosition;
				newOkPos.x = Mathf.Round(holder.rect.width/2);
				okBtnRectTr.anchoredPosition = newOkPos;
			}
		}
		else
		{
			// The three-button layout uses the holder's own buttons but the same callback fields
			// as the normal layout.
			this.threeButtonHolder.SetButtonTexts(data.okButtonText, data.cancelButtonText, data.thirdButtonText);
			this.okCallback = data.okCallback;
			this.thirdCallback = data.thirdCallback;
			this.cancelCallback = data.cancelCallback;
		}

		bgHider.Show();

		if (showCancelButton)
		{
			CancelButtonHider.Show();
			cancelButton.interactable = true;
		}

		foreach (var hider in hiders)
		{
			hider.Show();
		}

		if (normalState)
		{
			okButtonHider.Show();
			okButton.interactable = true;
		}
		else
		{
			threeButtonHolder.Show();
		}

		SoundManager.PlaySFXClip("UI_show_popup");
	}

	public void Hide()
	{
		Debug.Log("Popup hide");

		SoundManager.PlaySFXClip("UI_hide_popup");
		okButton.interactable = false;
		cancelButton.interactable = false;

		threeButtonHolder.DisableButtons();

		bgHider.Hide();

		// When the game is paused the tweens run on unscaled time, so the 0.2 s fade and 1.2
		// scale-up still play.
		holderFadeTween = holderCnvsGroup.DOFade(0.0f, 0.2f).SetEase(Ease.OutQuad).SetUpdate(Time.timeScale == 0.0f);

		float endScale = 1.2f;
		holderScaleTween = holder.DOScale(new Vector3(endScale, endScale, 1.0f), 0.2f).SetEase(Ease.OutQuad).SetUpdate(Time.timeScale == 0.0f).OnComplete(HideComplete);
	}

	/// <summary>
	/// Hides every button part at zero duration; the popup object itself stays active.
	/// </summary>
	void HideComplete()
	{
		holderFadeTween = null;
		holderScaleTween = null;

		Debug.Log("Popup hide complete");
		this.threeButtonHolder.Hide(0.0f);

		this.okButtonHider.Hide(0.0f);
		this.CancelButtonHider.Hide(0.0f);
		foreach (var hider in hiders)
		{
			hider.Hide(0.0f);
		}
	}

	private void OkButtonClicked()
	{
		// Hiding comes before the callback, so a callback that opens another popup reaches
		// OnShowPopup after these tweens start, and they are completed there.
		Hide();
		if (okCallback != null)
			okCallback();
	}

	private void CancelButtonClicked()
	{
		Hide();
		if (cancelCallback != null)
			cancelCallback();
	}

	private void ThirdButtonClicked()
	{
		Hide();
		if (thirdCallback != null)
			thirdCallback();
	}

	/// <summary>
	/// Shifts the icon by its pivot's distance from the sprite centre: a 100-wide sprite with pivot
	/// x 20 gives 0.2, so x moves by round(0.3 × 100) = 30.
	/// </summary>
	private void SetIconPosBasedOnPivot(Image image)
	{
		Vector2 newPos = Vector2.zero;

		Sprite sprite = image.sprite;

		float x = sprite.pivot.x/sprite.rect.width;
		if (x != 0.5f)
			newPos.x = Mathf.Round((0.5f-x) * sprite.rect.width);

		float y = sprite.pivot.y/sprite.rect.height;
		if (y != 0.5f)
			newPos.y = Mathf.Round((0.5f-y) * sprite.rect.height);

		image.rectTransform.anchoredPosition = newPos;
	}
}
