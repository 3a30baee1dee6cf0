using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Credits row showing a title over a list of names, one per line. Its height, margins included, is
/// known right after SetData.
/// </summary>
public class CreditsTitleHolder : MonoBehaviour
{
	public Text titleLabel;
	public Text namesLabel;

	[HideInInspector]
	public float height;

	public void SetData(CreditsDataBase data)
	{
		CreditsTitleData title = (CreditsTitleData)data;
		titleLabel.text = title.titleText;
		namesLabel.text = string.Join("\n", title.names);
		height = title.topMargin + titleLabel.preferredHeight + namesLabel.preferredHeight + title.bottomMargin;
		((RectTransform)transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
	}
}
