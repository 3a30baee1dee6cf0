/*
 * Writes text into a label, sizes the label's height to fit, and turns on vertical scrolling and
 * the mask only when the text is taller than this rect.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollingText : MonoBehaviour {
	public LocalizedText textField;
	public Image maskImg;
	public ScrollRect scrollRect;

	RectTransform rt;

	bool initialized;

	private void Init()
	{
		if (initialized)
		{
			return;
		}
		initialized = true;

		rt = GetComponent<RectTransform>();
	}

	public void SetText (string text)
	{
		Init();

		textField.UpdateLabel(text, false);
		Vector2 sizeDelta = textField.textComponent.rectTransform.sizeDelta;
		// Rounded up: a preferred height of 312.4 gives 313, which scrolls in a rect 300 high.
		sizeDelta.y = Mathf.Ceil(textField.textComponent.preferredHeight);
		textField.textComponent.rectTransform.sizeDelta = sizeDelta;

		if (sizeDelta.y > rt.rect.height)
		{
			scrollRect.vertical = true;
			maskImg.enabled = true;
		}
		else
		{
			scrollRect.vertical = false;
			maskImg.enabled = false;
		}
	}
}
