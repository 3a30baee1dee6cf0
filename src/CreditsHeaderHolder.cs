using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Credits row showing a header. Its height, margins included, is known right after SetData.
/// </summary>
public class CreditsHeaderHolder : MonoBehaviour
{
	public Text headerLabel;

	[HideInInspector]
	public float height;

	public void SetData(CreditsDataBase data)
	{
		CreditsHeaderData header = (CreditsHeaderData)data;
		headerLabel.text = header.headerText;
		height = header.topMargin + headerLabel.preferredHeight + header.bottomMargin;
		((RectTransform)transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
	}
}
