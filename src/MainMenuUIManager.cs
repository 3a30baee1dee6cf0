/*
 * Coordinates the main menu panels. Awake hides the HUD, start screen and settings, then
 * initialises the popup, debug and level pack panels. State events switch between the start screen
 * and the HUD, and the remaining public methods pair up showing one panel with hiding another. The
 * last state received decides what closing settings brings back.
 */
using System.Collections;
using UnityEngine;

public class MainMenuUIManager : MonoBehaviour
{
	// Inspector Assigned
	public MainMenuHUD HUD;
	public MainMenuStartScreen StartScreen;
	public MainMenuSettings SettingsScreen;
	public GameObject settingsButton;
	public PopupManager popupManger;
	public MainMenuDebugPanel debugPanel;
	public MainMenuCinematicsScreen cinematicsScreen;
	public LevelPackPanel levelPackPanel;
	public LevelPackInfoPanel levelPackInfoPanel;

	/// <summary>
	/// Last state from a state event; ShowSettings and HideSettings read it to choose between the
	/// start screen and the HUD.
	/// </summary>
	private MainMenuEvents.MainMenuState currState;

	private void OnEnable()
	{
		MainMenuEvents.mainMenuStateEvent += HandleMainMenuState;
	}

	private void OnDisable()
	{
		MainMenuEvents.mainMenuStateEvent -= HandleMainMenuState;
	}

	private void Awake()
	{
		HideHud();
		// The start screen is null-checked here and in HandleMainMenuState, but the settings
		// methods use it unchecked when the state is PressStart.
		if (StartScreen != null)
			StartScreen.Hide();
		SettingsScreen.Hide();

		popupManger.Init();
		debugPanel.Init();
		levelPackPanel.Init();
		levelPackInfoPanel.Init();
	}

	/// <summary>
	/// Only PressStart, ChapterSelect and LevelSelect change panels; time and data are not used.
	/// </summary>
	private void HandleMainMenuState(MainMenuEvents.MainMenuState state, float time, Hashtable data)
	{
		currState = state;
		if (currState == MainMenuEvents.MainMenuState.PressStart)
		{
			if (StartScreen != null)
				StartScreen.Show(false);
			HideHud();
		}
		else if (currState == MainMenuEvents.MainMenuState.ChapterSelect || currState == MainMenuEvents.MainMenuState.LevelSelect)
		{
			ShowHud();
			if (StartScreen != null)
				StartScreen.Hide(false);
		}
	}

	public void SetTotalStars(int stars)
	{
		HUD.SetTotalStars(stars);
	}

	public void HideHud()
	{
		HUD.Hide();
	}

	public void ShowHud()
	{
		HUD.Show();
	}

	public void ShowSettings()
	{
		// Input is blocked under the key "ShowSettings", and HideSettings releases the same key;
		// the screen underneath hides instantly.
		MainMenuEvents.BlockInputEvent(true, "ShowSettings", "Showing Settings");
		settingsButton.SetActive(false);
		SettingsScreen.Show();
		if (currState == MainMenuEvents.MainMenuState.PressStart)
			StartScreen.Hide();
		else
			HideHud();
	}

	public void HideSettings()
	{
		SettingsScreen.Hide();
		settingsButton.SetActive(true);
		// The title screen or the HUD comes back, and the block from ShowSettings is released.
		if (currState == MainMenuEvents.MainMenuState.PressStart)
		{
			StartScreen.Show();
		}
		else
		{
			ShowHud();
		}
		MainMenuEvents.BlockInputEvent(false, "ShowSettings", "Hide Settings");
	}

	public void ShowCinematics()
	{
		MainMenuEvents.BlockInputEvent(true, "ShowCinematics", "Showing cinematics");
		HideHud();
		// HideCinematics is passed in as a callback, so the cinematics screen can close itself and
		// release the input block.
		cinematicsScreen.Show(HideCinematics);
	}

	public void HideCinematics()
	{
		MainMenuEvents.BlockInputEvent(false, "ShowCinematics", "Hide cinematics");
		ShowHud();
		cinematicsScreen.Hide();
	}

	public void ShowLevelPackScreen()
	{
		HideHud();
		levelPackPanel.Show(true);
	}

	public void HideLevelPackScreen()
	{
		ShowHud();
		levelPackPanel.Hide(false, true);
	}

	/// <summary>
	/// The info panel replaces the level pack panel, and HideLevelPackInfoScreen swaps them back.
	/// </summary>
	public void ShowLevelPackInfoScreen(LevelPackData data)
	{
		levelPackPanel.Hide();
		levelPackInfoPanel.Show(data);
	}

	public void HideLevelPackInfoScreen()
	{
		levelPackInfoPanel.Hide(true);
		levelPackPanel.Show();
	}

	/// <summary>
	/// Raises the UI interaction event, which also clears the start screen's pending press.
	/// </summary>
	public void ButtonDown()
	{
		MainMenuEvents.UiInteractionEvent();
	}

	private void OnDestroy()
	{
		// Unsubscribes these panels from their events when this manager goes away.
		popupManger.WillBeDestroyed();
		debugPanel.WillBeDestroyed();
	}

}
