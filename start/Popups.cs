// Builds the popup box that the menu and level scenes share (PopupManager with one, two or three
// buttons).
using UnityEngine;
using UnityEngine.UI;

public static class Popups
{
	/// <summary>
	/// Creates a screen-sized Popup object under the canvas, puts a PopupManager on it, and fills
	/// that manager's fields with the child objects built below, so the caller gets the manager
	/// already wired.
	/// </summary>
	public static PopupManager Build (Transform canvas)
	{
		GameObject go = Kit.Ui("Popup", canvas, Screen.width, Screen.height);
		PopupManager popup = go.AddComponent<PopupManager>();
		popup.bgHider = Kit.Hider(Kit.Ui("PopupBackground", go.transform, Screen.width, Screen.height));
		RectTransform holder = (RectTransform)Kit.Ui("PopupHolder", go.transform, 600, 300).transform;
		holder.gameObject.AddComponent<CanvasGroup>();
		popup.holder = holder;
		// popup.hiders holds only the holder's hider; the full-screen background keeps its own
		// separate bgHider.
		popup.hiders = new[] { Kit.Hider(holder.gameObject) };
		// Labels and buttons start with empty text, and buttons with no callback; nothing in this
		// method fills them in.
		popup.headerLabel = Kit.Label("PopupHeader", holder, string.Empty, 560);
		popup.textLabel = Kit.Label("PopupText", holder, string.Empty, 560);
		popup.okButton = Kit.TextButton<UIButton>("PopupOk", holder, string.Empty, null);
		popup.okButtonHider = Kit.Hider(popup.okButton.gameObject);
		popup.okButtonIcon = Kit.Image("OkIcon", popup.okButton.transform);
		popup.cancelButton = Kit.TextButton<UIButton>("PopupCancel", holder, string.Empty, null);
		popup.CancelButtonHider = Kit.Hider(popup.cancelButton.gameObject);
		popup.cancelButtonIcon = Kit.Image("CancelIcon", popup.cancelButton.transform);

		// A second, separate set of three buttons under the holder; its buttons array lists their
		// hiders in the same order as okButton, cancelButton and thirdButton.
		ThreeButtonHolder three = Kit.Ui("ThreeButtons", holder).AddComponent<ThreeButtonHolder>();
		three.okButton = Kit.TextButton<UIButton>("PopupFirst", three.transform, string.Empty, null);
		three.cancelButton = Kit.TextButton<UIButton>("PopupSecond", three.transform, string.Empty, null);
		three.thirdButton = Kit.TextButton<UIButton>("PopupThird", three.transform, string.Empty, null);
		three.buttons = new[] { Kit.Hider(three.okButton.gameObject), Kit.Hider(three.cancelButton.gameObject), Kit.Hider(three.thirdButton.gameObject) };
		popup.threeButtonHolder = three;
		return popup;
	}
}
