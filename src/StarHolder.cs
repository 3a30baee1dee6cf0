/*
 * Shows a star total in a label and shifts this object's RectTransform: y to -32 on listed device
 * models or a test flag, x by label width each update.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarHolder : MonoBehaviour
{
	public Text totalStarsLabel;

	// Use this for initialization
	void Start ()
	{
		if (SystemInfo.deviceModel == "iPhone10,3" || SystemInfo.deviceModel == "iPhone10,6"  || Defines.testIphoneX)
		{
			RectTransform rt = GetComponent < RectTransform >();
			Vector2 temp = rt.anchoredPosition;
			temp.y = -32f;
			rt.anchoredPosition = temp;
		}
	}
	
	public void SetTotalStars(int stars)
	{
		totalStarsLabel.text = stars.ToString();
		
		RectTransform rt = GetComponent < RectTransform >();
		Vector2      temp = rt.anchoredPosition;
		// Width 40 adds 53; shifts accumulate across calls.
		temp.x           += (93f - Mathf.Round(totalStarsLabel.preferredWidth));
		rt.anchoredPosition = temp;
	}
}
