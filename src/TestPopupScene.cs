/*
 * Drives a popup test scene. Start initialises the PopupManager, and three public methods raise
 * UIEvents.ShowPopupEvent with sample PopupData. The first and third popups set both button labels
 * and pass OK and Cancel callbacks that only write to the log. The second sets just a header, text
 * and OK label, with no callbacks.
 */
using UnityEngine;

public class TestPopupScene : MonoBehaviour {

    public PopupManager popupManager;

	// Use this for initialization
	void Start () {

        // Init runs before any of the Show methods can raise a popup event.
        popupManager.Init();
	}

    public void ShowPopup1()
    {
        UIEvents.ShowPopupEvent(new PopupData
        {
            header = "ID_POPUP_HEADER_WARNING",
            text = "Popup test text. Please read this thoroughly. This information is crusial for your survival.\n\nSee That tree outside the window. It will fall on you!",
            okButtonText = "ID_POPUP_OK",
            cancelButtonText = "ID_POPUP_CANCEL",
            okCallback = FirstPopupOkPressed,
            cancelCallback = FirstPopupCancelPressed
        });
    }

    void FirstPopupOkPressed()
    {
        Debug.Log("First popup pressed ok");
    }

    void FirstPopupCancelPressed()
    {
        Debug.Log("First popup pressed Cancel");
    }

    public void ShowPopup2()
    {
        // No cancel label or callbacks are set here, so those PopupData fields keep their
        // defaults.
        UIEvents.ShowPopupEvent(new PopupData
        {
            header = "Congratulations!",
            text = "You Won!",
            okButtonText = "Yeay!",
        });
    }

    public void ShowPopup3()
    {
        // Labels mix "ID_" keys with plain text, such as the "Never" cancel label.
        UIEvents.ShowPopupEvent(new PopupData
        {
            header = "ID_POPUP_HEADER_INFORMATION",
            text = "You are running out of time! RUN!",
            okButtonText = "ID_POPUP_OK",
            cancelButtonText = "Never",
            okCallback = ThirdPopupOkPressed,
            cancelCallback = ThirdPopupCancelPressed
        });
    }

    void ThirdPopupOkPressed()
    {
        Debug.Log("Third popup pressed ok");
    }

    void ThirdPopupCancelPressed()
    {
        Debug.Log("Third popup pressed Cancel");
    }
}
