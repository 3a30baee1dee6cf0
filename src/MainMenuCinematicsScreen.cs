/*
 * Menu screen that replays cinematics. Init runs once, from Awake or Show, and disables the intro
 * and outro buttons until their PlayerPrefs flags are set, and each chapter fragment button until
 * that chapter is completed. Each play request fades the camera to black and the master audio to
 * silence, starts the video after 0.8 s, and registers a done callback that fades both back. Show
 * records a close callback for ClosePanel and whether the screen was opened from the HUD.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using DG.Tweening;

public class MainMenuCinematicsScreen : MonoBehaviour 
{
	public UIPanel uiPanel;
	public VideoPlayer videoPlayer;
	public UIButton introButton;
	public UIButton outroButton;
	public UIButton extendedOutroButton;
	public NumberButton fragmentButton1;
	public NumberButton fragmentButton2;
	public NumberButton fragmentButton3;
	public NumberButton fragmentButton4;
	public NumberButton fragmentButton5;
	public IconButton closeButton;
	public SoundManager audioManager;
	public UIHider bgHider;

	private bool isFromHud;
	private UnityAction m_closeCallback;

	private bool initialized;
	
	void Awake()
	{
		Init();
	}

	private void Init()
	{
		if (initialized)
			return;
		

		// A missing flag reads as 0, which disables the button.
		introButton.isDisabled = PlayerPrefs.GetInt("VideoShown", 0) == 0;
		outroButton.isDisabled = PlayerPrefs.GetInt("OutroShown", 0) == 0;
		extendedOutroButton.isDisabled = PlayerPrefs.GetInt("LongOutroShown", 0) == 0;

		// Fragment N needs a lastCompletedChapter of at least N: with chapter 3, fragments 1 to 3
		// stay enabled and 4 and 5 are disabled. Buttons are only disabled here, never re-enabled.
		int currChapter = TrackingManager.tracker.lastCompletedChapter;
		if (currChapter <= 0)
			fragmentButton1.isDisabled = true;
		if (currChapter <= 1)
			fragmentButton2.isDisabled = true;
		if (currChapter <= 2)
			fragmentButton3.isDisabled = true;
		if (currChapter <= 3)
			fragmentButton4.isDisabled = true;
		if (currChapter <= 4)
			fragmentButton5.isDisabled = true;
	
		// Because Init runs only once, the buttons reflect progress at that moment and later
		// progress does not enable them while this object exists.
		initialized = true;

		Debug.Log("Curr chapter : " + currChapter);

	}

	public void Show(UnityAction closeCallback, bool fromHud = false)
	{
		Init();

		isFromHud = fromHud;
		// From the HUD, the background is reset to hidden and then shown; from the menu, it is
		// only hidden at once.
		if (isFromHud)
		{
			closeButton.UpdateIcon(0);
			bgHider.Hide(0f);
			bgHider.Show();
		}
		else
		{
			closeButton.UpdateIcon(-1);
			bgHider.Hide(0f);
		}

		m_closeCallback = closeCallback;
		uiPanel.Show();
	}

	public void Hide(float timeOverride = -1)
	{
		uiPanel.Hide(timeOverride);
		// Only the HUD path shows the background, so only that path hides it again.
		if (isFromHud)
			bgHider.Hide();
	}

	public void ClosePanel()
	{
		if (m_closeCallback != null)
			m_closeCallback();
	}

	public void ShowIntro()
	{
		// A new event replaces the player's previous intro callback on every call.
		UnityEvent introEvent = new UnityEvent();
		introEvent.AddListener(IntroDone);
		videoPlayer.introDoneCallback = introEvent;

		MainMenuEvents.UpdateCameraSolidFadeEvent(Color.clear, Color.black);
		// The 0.8 s delay matches the 0.8 s audio fade, so playback starts once the sound is
		// silent and the fade to black has been requested.
		StartCoroutine(WaitWithPlayIntroVideo(0.8f));
		audioManager.FadeMaster(0f, 0.8f);
	}

	IEnumerator WaitWithPlayIntroVideo(float delay)
	{
		yield return new WaitForSeconds(delay);
		videoPlayer.PlayIntro();
	}

	public void IntroDone()
	{
		MainMenuEvents.UpdateCameraSolidFadeEvent(Color.black, Color.clear);
		audioManager.FadeMaster(1f, 0.8f);
	}

	public void ShowOutro(bool extended)
	{
		UnityEvent outroEvent = new UnityEvent();
		outroEvent.AddListener(OutroDone);
		videoPlayer.outroDoneCallback = outroEvent;
		
		MainMenuEvents.UpdateCameraSolidFadeEvent(Color.clear, Color.black);
		StartCoroutine(WaitWithPlayOutroVideo(0.8f, extended));

		audioManager.FadeMaster(0f, 0.8f);
	}

	IEnumerator WaitWithPlayOutroVideo(float delay, bool extended)
	{
		yield return new WaitForSeconds(delay);
		videoPlayer.PlayOutro(extended);
	}

	public void OutroDone()
	{
		MainMenuEvents.UpdateCameraSolidFadeEvent(Color.black, Color.clear);
		audioManager.FadeMaster(1f, 0.8f);
	}

	public void ShowFragment(int idx)
	{
		// The same pattern as the intro and outro: a fresh done-callback, a fade to black, delayed
		// playback and muted audio, with idx passed straight to the player.
		UnityEvent cutsceneEvent = new UnityEvent();
		cutsceneEvent.AddListener(CutsceneDone);
		videoPlayer.cutsceneDoneCallback = cutsceneEvent;

		MainMenuEvents.UpdateCameraSolidFadeEvent(Color.clear, Color.black);
		StartCoroutine(WaitWithPlayCutsceneVideo(0.8f, idx));
		audioManager.FadeMaster(0f, 0.8f);
	}

	IEnumerator WaitWithPlayCutsceneVideo(float delay, int idx)
	{
		yield return new WaitForSeconds(delay);
		videoPlayer.PlayCutscene(idx);
	}

	public void CutsceneDone()
	{
		MainMenuEvents.UpdateCameraSolidFadeEvent(Color.black, Color.clear);
		audioManager.FadeMaster(1f, 0.8f);
	}
}
