/*
 * Main menu HUD that shows or hides its UIHider children and the game service button, shows the
 * star total and opens the game service page. Show also applies fixed top and bottom insets on two
 * listed device models, or when Defines.testIphoneX is set.
 */
using UnityEngine;

public class MainMenuHUD : MonoBehaviour
{
	public StarHolder starHolder;
	public UIHider[] hiders;
	public UIHider GameServiceButtonHider;
	public IconButton GameServiceButton;

	private GameObject GO;

	void Awake()
	{
		GO = gameObject;
		GameServiceButton.UpdateIcon(0);
	}

	public void Show(bool instant = true)
	{
		// Only the instant path activates the object; Hide never deactivates it and leaves that to
		// the hiders.
		if(instant) {
			GO.SetActive(true);
		}

		for(int i = 0; i < hiders.Length; ++i) {
			if(hiders[i] != null) {
				hiders[i].Show();
			}
		}

		GameServiceButtonHider.Show();

		if(SystemInfo.deviceModel == "iPhone10,3" || SystemInfo.deviceModel == "iPhone10,6" || Defines.testIphoneX) {
			RectTransform rectTransform = GetComponent<RectTransform>();
			Vector2 offsetMax = rectTransform.offsetMax;
			offsetMax.y = -38.0f;
			rectTransform.offsetMax = offsetMax;

			Vector2 offsetMin = rectTransform.offsetMin;
			offsetMin.y = 25.0f;
			rectTransform.offsetMin = offsetMin;
		}
	}

	public void Hide(bool instant = true)
	{
		for(int i = 0; i < hiders.Length; ++i) {
			if(hiders[i] != null) {
				hiders[i].Hide();
			}
		}

		GameServiceButtonHider.Hide();
	}

	public void SetTotalStars(int stars)
	{
		starHolder.SetTotalStars(stars);
	}

	public void ShowGameServicePage()
	{
		GameServicesManager.instance.ShowGameService();
	}

	public void TestInterstitial()
	{
	}
}
