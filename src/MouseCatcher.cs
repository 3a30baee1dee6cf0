/*
 * Turns a mouse release on this object, when the pointer is not over UI, into a request for the
 * level editor to clear all lists.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseCatcher : MonoBehaviour
{
	[HideInInspector]
	public LevelEditor levelEditor;

	void OnMouseUp()
	{
		// Don't handle clicks on UI
		if (EventSystem.current.IsPointerOverGameObject())
		{
            return;
		}

		Debug.Log("MouseCatcher mouse up");

		if(levelEditor != null)
		{
			levelEditor.ClearAllLists();
		}
	}
}
