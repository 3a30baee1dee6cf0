/*
 * Holds a button object reference alongside a DrawButtons method.
 */
using UnityEngine;

public class LevelEditorTypeSelector : MonoBehaviour
{
	public GameObject button;
	void OnEnabled()
	{
		DrawButtons();
	}

	void OnDisabled()
	{
		
	}

	public void DrawButtons()
	{
		
	}
}
