/*
 * Shows a sprite icon on a UI button, swaps between a base sprite and extra sprites by index, and
 * dims and blocks the button while disabled. Every icon change goes through SetIcon, which mirrors
 * and recenters the image. Disabled looks up sibling components on its first real change. Pressed
 * plays a click sound and can disable the button after one press.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconButton : MonoBehaviour {
	public Image image;

	public Sprite iconTexture;
	public Sprite[] additionalIcons;

	public bool flipH;
	public bool flipV;

	public bool isDisabled;

	public bool disableOnClick;

	private Button button;
	private CanvasGroup canvasGroup;
	private UIHider uiHider;
	[HideInInspector]
	public string sfxId = "UI_Button_main";

	private int currIconIdx = -1;

	#region Unity methods

	void Awake()
	{
		// Skipped when UpdateIcon already ran before Awake, so an icon chosen early is not
		// overwritten by the base sprite.
		if (currIconIdx == -1)
		{
			SetIcon(iconTexture);
		}
		Disabled = isDisabled;
		Awaken();
	}

	protected virtual void Awaken() {}

	public void UpdateIcon(int index = -1)
	{
		currIconIdx = index;

		if (currIconIdx == -1)
		{
			SetIcon(iconTexture);
		}
		else
		{
			// Index -1, or an index at or past additionalIcons.Length, shows iconTexture instead.
			if (currIconIdx < additionalIcons.Length)
			{
				SetIcon(additionalIcons[currIconIdx]);
			}
			else
			{
				SetIcon(iconTexture);
			}
		}
	}

	void SetIcon(Sprite icon)
	{
		if (flipH || flipV)
		{
			image.transform.localScale = new Vector3(flipH ? -1 : 1, flipV ? -1 : 1, 1);
		}
		else
		{
			image.transform.localScale = Vector3.one;
		}

		image.sprite = icon;
		image.SetNativeSize();

		Vector2 pos = Vector2.zero;
		// Offsets the image by the gap between the sprite's pivot and its center: a 100-wide
		// sprite with pivot x 25 gives 0.25, so x = 25, or -25 when mirrored.
		float rectCenterX = icon.pivot.x / icon.rect.width;
		if (rectCenterX != 0.5f)
		{
			pos.x = Mathf.Round(((0.5f - rectCenterX) * icon.rect.width) * (flipH ? -1 : 1));
		}

		float rectCenterY = icon.pivot.y / icon.rect.height;
		if (rectCenterY != 0.5f)
		{
			pos.y = Mathf.Round(((0.5f - rectCenterY) * icon.rect.height) * (flipV ? -1 : 1));
		}
		image.rectTransform.anchoredPosition = pos;
	}
	#endregion

	#region Accessors

	private bool lastIsDisabled;
	public bool Disabled 
	{
		get { return isDisabled; }
		set
		{
			isDisabled = value;
			// lastIsDisabled starts false, so setting false before any true changes neither alpha
			// nor interactable.
			if (isDisabled == lastIsDisabled)
			{
				return;
			}
			lastIsDisabled = isDisabled;
			if (button == null)
			{
				button = GetComponent<Button>();
			}
			if (canvasGroup == null)
			{
				canvasGroup = GetComponent<CanvasGroup>();
			}
			float alpha = isDisabled ? 0.35f : 1;
			if (uiHider == null)
			{
				uiHider = GetComponent<UIHider>();
			}
			if(uiHider != null)
			{
				uiHider.cnvsGroupStartAlpha = alpha;
			}
			else
			{
				canvasGroup.alpha = alpha;
			}
			button.interactable = !isDisabled;
		}
	}

	#endregion

	public void Pressed()
	{
		SoundManager.PlaySFXClip(sfxId, 1f);

		if (disableOnClick)
		{
			Disabled = true;
		}
	}
}
