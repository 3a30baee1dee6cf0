/*
 * Groups the OK, cancel and third buttons of the three-button popup, so their texts, click actions
 * and interactable state can be set together.
 */
using UnityEngine;
using UnityEngine.Events;

public class ThreeButtonHolder : MonoBehaviour
{
	public UIButton okButton;
	public UIButton cancelButton;
	public UIButton thirdButton;

	public UIHider[] buttons;

	public void SetButtonTexts(string okText, string cancelText, string thirdButtonText)
	{
		okButton.SetLabel(okText);
		cancelButton.SetLabel(cancelText);
		thirdButton.SetLabel(thirdButtonText);
	}

	public void SetButtonActions(UnityAction okAction, UnityAction cancelAction, UnityAction thirdButtonAction)
	{
		okButton.SetClickAction(okAction);
		cancelButton.SetClickAction(cancelAction);
		thirdButton.SetClickAction(thirdButtonAction);
	}

	public void DisableButtons()
	{
		okButton.interactable = false;
		cancelButton.interactable = false;
		thirdButton.interactable = false;
	}

	/// <summary>
	/// Show activates the object, shows each hider and enables all three buttons.
	/// </summary>
	public void Show()
	{
		this.gameObject.SetActive(true);

		foreach (var btn in buttons)
		{
			btn.Show();
		}
		okButton.interactable = true;
		cancelButton.interactable = true;
		thirdButton.interactable = true;
	}

	/// <summary>
	/// Passes the time on to each hider; it leaves the object active and does not change whether
	/// the buttons are interactable.
	/// </summary>
	public void Hide(float time = -1.0f)
	{
		foreach (var btn in buttons)
		{
			btn.Hide(time);
		}
	}
}
