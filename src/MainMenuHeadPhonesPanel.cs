/*
 * Shows a panel behind a black-to-clear camera fade and hides it again after a delay or when
 * ClosePanel is called, then tells the PillarManager the panel was dismissed.
 */
using UnityEngine;
using System.Collections;

public class MainMenuHeadPhonesPanel : MonoBehaviour
{
    public PillarManager pillarManager;

    Coroutine autoCloser;

    bool checkSplashScreen;

    public float autoCloseTime = 4f;
    public float fadeOutTime = .4f;

    // Use this for initialization
    void Start ()
    {
		
	}

    private void Update()
    {
        // The check is cleared once the splash screen ends, so Show runs only once.
        if(checkSplashScreen && !Application.isShowingSplashScreen)
        {
            checkSplashScreen = false;
            Show();
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);

        if (autoCloseTime - fadeOutTime <= 0f)
        {
            Debug.LogWarning("autoCloseTime is to short. It needs to be longer than fadeOutTime", this);
        }

        MainMenuEvents.UpdateCameraSolidFadeEvent(Color.black, Color.clear, .8f);

        autoCloser = StartCoroutine(AutoCloseTime());
    }

    IEnumerator AutoCloseTime()
    {
        // The wait ends fadeOutTime early so the panel is gone at autoCloseTime: 4 - 0.4 gives 3.6
        // seconds before a 0.4 second fade.
        yield return new WaitForSeconds(autoCloseTime - fadeOutTime);
        autoCloser = null;
        ClosePanel();
    }

    public void ClosePanel()
    {
        // A manual close stops the pending auto close, so ClosePanel does not run a second time.
        if (autoCloser != null)
        {
            StopCoroutine(autoCloser);
        }

        MainMenuEvents.UpdateCameraSolidFadeEvent(Color.clear, Color.black, fadeOutTime);
        StartCoroutine(FadeComplete(fadeOutTime));
    }

    public IEnumerator FadeComplete(float delay)
    {
        yield return new WaitForSeconds(delay);
        this.gameObject.SetActive(false);

        pillarManager.HeadPhonesPanelDiscarded();
    }
}
