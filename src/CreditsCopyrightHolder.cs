using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Credits row showing the copyright text. Its height, margins included, is known right after
/// SetData.
/// </summary>
public class CreditsCopyrightHolder : MonoBehaviour
{
	public Text copyrightLabel;

	[HideInInspector]
	public float height;

	public void SetData(CreditsDataBase data)
	{
		CreditsCopyrightData copyright = (CreditsCopyrightData)data;
		copyrightLabel.text = copyright.text;
		height = copyright.topMargin + copyrightLabel.preferredHeight + copyright.bottomMargin;
		((RectTransform)transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
	}
}
