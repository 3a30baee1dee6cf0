/*
 * Button that writes a fixed number to its label in Awake and dims and blocks itself while
 * disabled, the same way as the icon button; Pressed only plays the click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberButton : MonoBehaviour {
	public Text numberLabel;

	public int number;
	public bool isDisabled;

	private Button button;
	private CanvasGroup canvasGroup;
	private UIHider uiHider;
	[HideInInspector]
	public string sfxId = "UI_Button_main";

	#region Unity methods

	void Awake()
	{
		numberLabel.text = number.ToString();
		Disabled = isDisabled;
		Awaken();
	}

	protected virtual void Awaken() {}

	#endregion

	#region Accessors

	private bool lastIsDisabled;
	public bool Disabled 
	{
		get { return isDisabled; }
		set
		{
			isDisabled = value;
			// An unchanged state returns early; since lastIsDisabled starts false, an initial
			// false leaves alpha and interactable untouched.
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
			// A UIHider takes the alpha as its start value; otherwise the CanvasGroup goes
			// straight to 0.35 or 1.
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
	}
}
