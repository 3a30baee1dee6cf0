/*
 * Carries a popup's texts, optional icons and callbacks; a non-empty thirdButtonText makes
 * PopupManager use its three-button layout.
 */
using UnityEngine;
using UnityEngine.Events;

public class PopupData
{
	public string header = string.Empty;
	public string text = string.Empty;

	public string okButtonText = string.Empty;
	public string cancelButtonText = string.Empty;
	public string thirdButtonText = string.Empty;

	public Sprite okIcon;
	public Sprite cancelIcon;

	public UnityAction okCallback = null;
	public UnityAction cancelCallback = null;
	public UnityAction thirdCallback = null;
}
