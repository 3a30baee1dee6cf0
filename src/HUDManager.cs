/*
 * Drives the in-game HUD from global events. It subscribes while enabled and toggles the HUD
 * holder on UI state changes. Its UIHider panels slide in when all rooms are shown and out on
 * exit, reset or level change, and its buttons are forwarded as system and game events. The editor
 * and hint buttons defer their work when moves have been made: they set a flag, fire a level
 * reset, and finish the request in HandleLevelLoadEvent or OnAllRoomsShown once the reload
 * completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HUDManager : MonoBehaviour{
	public GameObject HudHolder;
	public GameObject ShowEditorButton;

	public HintUIManager HintHolder;

	public Text levelNameLabel;
	public Text versionLabel;
	public UIHider[] hiders;
	public UIHider MovesHolderHider;
	public UIHider HintButtonHider;
	public CanvasGroup hudCnvsGrp;
	private bool hudShowing;
	private bool editorEnabled;
	private bool ShowEditorAfterLevelLoad;
	private bool ShowHintsAfterLevelLoad;

	private string versionNumber = string.Empty;

	void OnEnable ()
	{
		GameEvents.onAllRoomsShownEvent += OnAllRoomsShown;
		GameEvents.characterAtExitEvent += OnCharacterAtExitEvent;
		SystemEvents.levelLoadEvent += HandleLevelLoadEvent;
		UIEvents.uiStateEvent += HandleUIStateEvent;
		SystemEvents.levelResetEvent += OnLevelResetEvent;
		SystemEvents.nextLevelEvent += OnNextOrPrevLevelEvent;
		SystemEvents.previouseLevelEvent += OnNextOrPrevLevelEvent;
		GameEvents.exitSwirlAddedEvent += OnExitSwirlAdded;
		// On the listed device models, or with the test define set, the HUD rect is inset: its top
		// edge moves 38 units down and its bottom edge 25 units up.
		if (SystemInfo.deviceModel == "iPhone10,3" || SystemInfo.deviceModel == "iPhone10,6" || Defines.testIphoneX) {
			RectTransform rect = HudHolder.GetComponent<RectTransform> ();
			Vector2 offsetMax = rect.offsetMax;
			offsetMax.y = -38;

			rect.offsetMax = offsetMax;
			Vector2 offsetMin = rect.offsetMin;
			offsetMin.y = 25;
			rect.offsetMin = offsetMin;
		}
	}

	void OnDisable ()
	{
		GameEvents.onAllRoomsShownEvent -= OnAllRoomsShown;
		GameEvents.characterAtExitEvent -= OnCharacterAtExitEvent;
		SystemEvents.levelLoadEvent -= HandleLevelLoadEvent;
		UIEvents.uiStateEvent -= HandleUIStateEvent;
		SystemEvents.levelResetEvent -= OnLevelResetEvent;
		SystemEvents.nextLevelEvent -= OnNextOrPrevLevelEvent;
		SystemEvents.previouseLevelEvent -= OnNextOrPrevLevelEvent;
		GameEvents.exitSwirlAddedEvent -= OnExitSwirlAdded;
	}

	void Start ()
	{
		// The editor button needs both the configuration switch and the debug-menu define.
		editorEnabled = ConfigurationManager.EditorEnabled && Defines.showDebugMenu;

		ShowEditorButton.SetActive (editorEnabled);
		// With the editor off, the editor button's hider slot is nulled so the show and hide
		// loops, which skip nulls, never reveal it; only the first matching entry is cleared.
		if (!editorEnabled) {
			int count = hiders.Length;
			for (int i = 0; i < count; i++) {
				UIHider hider = hiders [i];
				if (hider.gameObject == ShowEditorButton) {
					hiders [i] = null;
					break;
				}
			}
		}
		// With no version resource the cast yields null and reading text throws, which is caught
		// and logged so Start still completes.
		try {
			versionNumber = "Version: " + (Resources.Load ("version") as TextAsset).text; 
			versionLabel.text = versionNumber;
		} catch (System.Exception) {
			Debug.LogWarning ("No version file found");
		}
	}

	void Update(){
		if (hudShowing && Input.GetKeyUp(KeyCode.J)){
			// J flips the canvas group between hidden and fully visible, only while the HUD is
			// showing; any alpha other than 1 becomes 1.
			hudCnvsGrp.alpha = hudCnvsGrp.alpha == 1 ? 0 : 1;
		}
	}

	void HandleUIStateEvent (UIEvents.UIState state)
	{ 
		// The HUD is visible only while the HUD state is showing or while hints are showing.
		hudShowing = state == UIEvents.UIState.hudShowing || state == UIEvents.UIState.hintShowing; 
		HudHolder.SetActive (hudShowing);
	}

	private void HandleLevelLoadEvent (SystemEvents.LevelLoadEventType type, string name)
	{ 
		levelNameLabel.text = name;
		// Failed hides the editor button, Completed clears hints and then finishes a pending
		// editor or hint request, and any other load type restores the button to the editor
		// setting.
		switch (type) {
		case SystemEvents.LevelLoadEventType.Failed: 
			ShowEditorButton.SetActive (false);
			break;
		case SystemEvents.LevelLoadEventType.Completed:
			HideHints ();
			// The editor request wins over the hint request; the hint flag stays set here so
			// OnAllRoomsShown can start the prepared hints once the rooms appear.
			if (ShowEditorAfterLevelLoad) {
				GameEvents.GameStateEvent (GameEvents.GameState.EditMode);
				ShowEditorAfterLevelLoad = false;
			} else if (ShowHintsAfterLevelLoad) {
				ShowHints(false);
			}
			break;
		default:
			ShowEditorButton.SetActive (editorEnabled);
			break;
		}
	}

	void OnAllRoomsShown ()
	{
		// With the intro, the panels appear after a delay and the intro hint follows; otherwise
		// everything shows at once, and a deferred hint request is started and cleared. The hint
		// button hider is shown only in the non-intro branch.
		if (Defines.playFirstLevelIntro) {
			StartCoroutine (WaitWithShowHud (Defines.firstLevelIntroUIDelay));
		} else {
			MovesHolderHider.Show ();
			HintButtonHider.Show ();
			foreach (UIHider hider in hiders) {
				if (hider != null) {
					hider.Show ();
				}
			}
			if (ShowHintsAfterLevelLoad) {
				HintHolder.StartHints ();
				ShowHintsAfterLevelLoad = false;
			}
		}
	}

	IEnumerator WaitWithShowHud (float delay)
	{
		yield return new WaitForSeconds (delay);
		MovesHolderHider.Show ();
		foreach (UIHider hider in hiders) {
			if (hider != null) {
				hider.Show ();
			}
		}
		// Input stays blocked for half a second before the intro hint opens; DelayStartIntroHint
		// releases the block under the same owner key.
		if (Defines.playFirstLevelIntro) {
			InputEvents.BlockInputEvent (true, "IntroHints", "StartWait");

			StartCoroutine (DelayStartIntroHint (0.5f));
		}
	}
	IEnumerator DelayStartIntroHint (float delay)
	{
		yield return new WaitForSeconds (delay);
		InputEvents.BlockInputEvent (false, "IntroHints", "StartIntroHinta");
		HintHolder.Show (true);
	}

	void OnCharacterAtExitEvent ()
	{
		// The moves panel stays up at the exit; only the hint button and the other hiders go away.
		HintButtonHider.Hide ();
		foreach (UIHider hider in hiders) {
			if (hider != null) {
				hider.Hide ();
			}
		}
	}

	void OnLevelResetEvent ()
	{
		MovesHolderHider.Hide ();
		HintButtonHider.Hide ();
		foreach (UIHider hider in hiders) {
			if (hider != null) {
				hider.Hide ();
			}
		}
		HideHints ();
	}

	void OnNextOrPrevLevelEvent ()
	{
		// Same panels as a reset, but each Hide receives 0 instead of its default arguments.
		MovesHolderHider.Hide (0);
		HintButtonHider.Hide (0);
		foreach (UIHider hider in hiders) {
			if (hider != null) {
				hider.Hide (0);
			}
		}
		HideHints ();
	}

	void OnExitSwirlAdded ()
	{
		MovesHolderHider.Hide (-1, 1);
	}

	public void ShowEditor ()
	{
		HideHints ();
		// After any move, or with the obsolete-parts define, the level is reset with editMode on
		// and the flag set, and HandleLevelLoadEvent enters edit mode after the reload; otherwise
		// edit mode starts at once.
		if (TrackingManager.tracker.moves > 0 || Defines.deleteObsoleteRoomParts) {
			Defines.editMode = true;
			ShowEditorAfterLevelLoad = true;
			SystemEvents.LevelResetEvent ();
		} else {
			GameEvents.GameStateEvent (GameEvents.GameState.EditMode);
		}
	}

	public void ResetLevel ()
	{
		SystemEvents.LevelResetEvent ();
	}

	public void PauseLevel ()
	{
		GameEvents.GameStateEvent (GameEvents.GameState.Paused);
	}

	public void LoadNextLevel ()
	{
		SystemEvents.NextLevelEvent ();
	}

	public void LoadPreviouseLevel ()
	{
		SystemEvents.PreviouseLevelEvent ();
	}

	public void StartHints ()
	{
		ShowHints ();
	}

	public void ShowHints(bool startImmediately = true){
		// A level with moves made is reset first and the request is replayed by
		// HandleLevelLoadEvent; from an untouched board the hints open directly.
		if (TrackingManager.tracker.moves > 0) {
			ShowHintsAfterLevelLoad = true;
			SystemEvents.LevelResetEvent ();
		} else {
			HintHolder.Show(false, startImmediately);
		}
	}

	public void HideHints(){
		HintHolder.Hide();
	}
}
