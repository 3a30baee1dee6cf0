/*
 * Fills and shows an info panel for one level pack, blocking main-menu input while it is visible
 * and unblocking it on hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPackInfoPanel : MonoBehaviour 
{
	public UIPanel uiPanel;

	public Image storeFrontImage;
	public LocalizedText nameLabel;
	public ScrollingText descriptionLabel;
	
	private void Start()
	{
	}
	/// <summary>
	/// Init hides at once, which also sends an unblock event for this screen.
	/// </summary>
	public void Init()
	{
		Hide(true);
	}
	public void Show(LevelPackData data)
	{
		MainMenuEvents.BlockInputEvent(true, "LevelPackInfoScreen", "Screen Showing");
		storeFrontImage.sprite = data.storeFrontImage;
		nameLabel.UpdateLabel(data.packName);
		descriptionLabel.SetText(data.storeFrontDescription);

		uiPanel.Show();
	}

	public void Hide(bool instant = false)
	{
		uiPanel.Hide(instant ? 0 : -1);
		MainMenuEvents.BlockInputEvent(false, "LevelPackInfoScreen", "Screen Hiding");
	}
}
