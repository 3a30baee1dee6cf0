/*
 * Shows or hides this debug menu and toggles cubeChar the opposite way; GO caches gameObject on
 * first use.
 */
using UnityEngine;

public class ResultScreenDebugMenu : MonoBehaviour {

	public GameObject cubeChar;

	private GameObject _GO; public GameObject GO {get { if(_GO == null) _GO = gameObject; return _GO; }}

	public void Show () {

		GO.SetActive (true);
		cubeChar.SetActive (false);
	}

	public void Hide () {
		
		GO.SetActive (false);
		cubeChar.SetActive (true);
	}
}
