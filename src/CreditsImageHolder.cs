using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Credits row showing an image at its own height. Its height, margins included, is known right
/// after SetData.
/// </summary>
public class CreditsImageHolder : MonoBehaviour
{
	public Image image;

	[HideInInspector]
	public float height;

	public void SetData(CreditsDataBase data)
	{
		CreditsImageData imageData = (CreditsImageData)data;
		image.sprite = imageData.image;
		height = imageData.topMargin + image.rectTransform.sizeDelta.y + imageData.bottomMargin;
		((RectTransform)transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
	}
}
