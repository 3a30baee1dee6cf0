/*
 * Debug helper that opens sample popups through UIEvents.ShowPopupEvent so their layout and text
 * can be checked. The strings are localization keys. Only the rating popup attaches callbacks;
 * they log the choice, and accepting also opens Defines.androidAppURL.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class MainMenuPopupTester : MonoBehaviour
{
	public TextStepper languageStepper;

	void Start()
	{
	}

	public void Show()
	{
		// Shows the current language in the stepper each time the tester opens.
		languageStepper.SetText(Localization.Language);

		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OpenRatingPopup()
	{
		Debug.Log("Pretending to show a rating popup");
		UIEvents.ShowPopupEvent(new PopupData {
			header = "ID_POPUP_RATE_GAME_HEADER",
			text = "ID_POPUP_RATE_GAME_MESSAGE",
			okButtonText = "ID_POPUP_RATE_GAME_YES",
			cancelButtonText = "ID_POPUP_RATE_GAME_NO",
			thirdButtonText = "ID_POPUP_RATE_GAME_LATER",
			okCallback = OnRatePopUpAccept,
			thirdCallback = OnRatePopUpLater,
			cancelCallback = OnRatePopUpCancel,
		});
	}

	void OnRatePopUpAccept()
	{
		Debug.Log("Rate game");
		Application.OpenURL(Defines.androidAppURL);
	}

	void OnRatePopUpLater()
	{
		Debug.Log("Rate game later");
	}

	void OnRatePopUpCancel()
	{
		Debug.Log("Don't rate game");
	}

	public void OpenResetProgress()
	{
		// Same content as the settings reset popup but with no okCallback, so confirming it clears
		// no data.
		UIEvents.ShowPopupEvent(new PopupData {
			header = "ID_POPUP_HEADER_WARNING",
			text = "ID_CLEAR_DATA_WARNING",
			okButtonText = "ID_POPUP_YES",
			cancelButtonText = "ID_POPUP_NO"
		});
	}

	public void OpenGameCenterNotConnected()
	{
		UIEvents.ShowPopupEvent(new PopupData {
			header = "ID_POPUP_HEADER_INFORMATION",
			text = "ID_POPUP_GAMECENTER_NOT_CONNECTED",
			okButtonText = "ID_POPUP_OK"
		});
	}

	public void OpenGooglePlayNotConnected()
	{
		UIEvents.ShowPopupEvent(new PopupData {
			header = "ID_POPUP_HEADER_INFORMATION",
			text = "ID_POPUP_PLAY_GAMES_NOT_CONNECTED",
			okButtonText = "ID_POPUP_OK"
		});
	}

	public void OpenNoStoreConnection()
	{
		UIEvents.ShowPopupEvent(new PopupData {
			header = "ID_POPUP_HEADER_WARNING",
			text = "ID_POPUP_NO_STORE_CONNECTION",
			okButtonText = "ID_POPUP_YES",
			cancelButtonText = "ID_POPUP_NO"
		});
	}

	public void OpenNoNetworkConnection()
	{
		UIEvents.ShowPopupEvent(new PopupData {
			header = "ID_POPUP_HEADER_WARNING",
			text = "ID_POPUP_NO_NETWORK_CONNECTION",
			okButtonText = "ID_POPUP_OK"
		});
	}

	public void OpenNoInternetConnection()
	{
		UIEvents.ShowPopupEvent(new PopupData {
			header = "ID_POPUP_HEADER_WARNING",
			text = "ID_POPUP_NO_INTERNET",
			okButtonText = "ID_POPUP_OK"
		});
	}

	public void OpenIAPSuccess()
	{
		// The text is resolved here through Localization.GetLocalizedString with arguments 3 and
		// 23 instead of being passed as a key.
		UIEvents.ShowPopupEvent(new PopupData {
			header = "ID_POPOP_IAP_SUCCESS_HEADER",
			text = Localization.GetLocalizedString("ID_POPUP_IAP_SUCCESS_MESSAGE", 3, 23),
			okButtonText = "ID_POPUP_OK"
		});
	}

	public void ChangeLanguage(int index, string value)
	{
		// Sets the language directly, without raising SystemEvents.LanguageChangedEvent as
		// MainMenuLanguageScreen does.
		Localization.Language = value;
	}
}
