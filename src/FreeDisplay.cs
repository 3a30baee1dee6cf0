/*
 * Widens a label badge to fit its text each time it is enabled, with the size captured in Awake as
 * the minimum.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeDisplay : MonoBehaviour 
{
	public LocalizedText label;

	public float sideSpacing = 5f;

	private RectTransform rectTR;
	private Vector2 orgSize;

	private void Awake()
	{
		rectTR = GetComponent<RectTransform>();
		orgSize = rectTR.sizeDelta;
	}

	private void OnEnable()
	{
		label.UpdateLabel(string.Empty);
		// The needed width is the label width plus sideSpacing on both sides; with the default 5,
		// an 80-wide label needs 90, and the rect grows only if that exceeds the original width.
		if (label.preferredWidth + sideSpacing*2f > orgSize.x)
		{
			Debug.Log("Need to update width");
			Vector2 updatedSize = rectTR.sizeDelta;
			updatedSize.x = label.preferredWidth + sideSpacing*2f;
			rectTR.sizeDelta = updatedSize;
		}
		else
			rectTR.sizeDelta = orgSize;
	}

	public void IsVisible(bool visible)
	{
		gameObject.SetActive(visible);
	}
}
