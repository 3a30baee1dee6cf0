/*
 * Makes the Escape key act as a click on a button. While enabled, it listens to
 * GameEvents.escapePressedEvent and invokes the button's onClick. When no button is assigned, it
 * uses the Button on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackEventTrigger : MonoBehaviour {

	public Button button;

	// Use this for initialization
	void Start () {

		if (button == null) {
			button = GetComponent<Button> ();
		}

		if (button == null) {
			Debug.LogWarning ("No button component found", this);
			return;
		}
	}

	void OnEnable () {
		GameEvents.escapePressedEvent += GoBack;
	}

	void OnDisable () {
		GameEvents.escapePressedEvent -= GoBack;
	}

	void GoBack () {

		if (button != null && button.onClick != null) {
			button.onClick.Invoke ();
		}
	}
}
