/*
 * Switches the in-game UI from game state changes. On Awake it sets up the fader and popups and
 * activates all four panels, so components under them run their enable-time setup. Start fades in
 * and shows the HUD. Each game state then maps to a UI state and an input block: Paused,
 * Cinematic, result screen and edit mode block input, and Playing or any other state releases it.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {

	public GameObject HUD;
	public GameObject Editor;
	public GameObject pauseMenu;
	public GameObject resultScreen;

    public LoadingFader fader;

    public PopupManager popupManager;

	void OnEnable () {

		GameEvents.gameStateEvent += HandleGameStateEvent;
	}

	void OnDisable () {

		GameEvents.gameStateEvent -= HandleGameStateEvent;
	}

	void Awake () {

		fader.Initialize();
        popupManager.Init();

        // Everything starts active; the UI state events raised below decide what is actually
        // visible.
        HUD.SetActive (true);
		Editor.SetActive (true);
		pauseMenu.SetActive (true);
		resultScreen.SetActive (true);
	}

	// Use this for initialization
	void Start () {
		fader.FadeOut (0.1f, 0.8f);
		UIEvents.UIStateEvent(UIEvents.UIState.hudShowing);
	}

	void HandleGameStateEvent (GameEvents.GameState state) {

		switch (state) {

		case GameEvents.GameState.Playing:
			UIEvents.UIStateEvent(UIEvents.UIState.hudShowing);
			break;

		case GameEvents.GameState.Paused:
			UIEvents.UIStateEvent(UIEvents.UIState.pauseMenuShowing);
			InputEvents.BlockInputEvent (true, "UIManager", "HandleGameStateEvent :: GameState.Paused");
			return;

		// Cinematic only blocks input; it leaves the current UI state as it is.
		case GameEvents.GameState.Cinematic:
			InputEvents.BlockInputEvent (true, "UIManager", "HandleGameStateEvent :: GameState.Cinematic");
			return;

		case GameEvents.GameState.InResultScreen:
			UIEvents.UIStateEvent(UIEvents.UIState.resultScreenShowing);
			InputEvents.BlockInputEvent (true, "UIManager", "HandleGameStateEvent :: GameState.InResultScreen");
			return;

		case GameEvents.GameState.EditMode:
			UIEvents.UIStateEvent(UIEvents.UIState.editModeShowing);
			InputEvents.BlockInputEvent (true, "UIManager", "HandleGameStateEvent :: GameState.EditMode");
			return;
		}

		// The states above keep their block; any other state releases it.
		InputEvents.BlockInputEvent (false, "UIManager", "HandleGameStateEvent :: " + state.ToString());
	}

	/// <summary>
	/// Lets the popup manager tidy up before this object goes away.
	/// </summary>
	void OnDestroy()
    {
		popupManager.WillBeDestroyed();
	}
	
}
