/*
 * One row of the debug list: it shows an entry's label and checkmark and applies its on/off state.
 * For GameObject entries the state is read from and written to the object's active flag; for
 * Callback entries it is read from defaultValue. Every change also fires the entry's callback,
 * saves defaultValue and updates the glow flags for the two matching labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectEnableRow : MonoBehaviour {
	public Text objectLabel;
	public GameObject checkmark;

	public ObjectEnableList.ObjectEnableListObject selectedObject;

	public bool objectEnabled = true;
	private ObjectEnableList.ObjectEnableListObject.ObjectEnableListObjectTypes type;

	void Start()
	{
	}

	void OnEnable()
	{
		type = selectedObject.type;
		if (selectedObject == null || (type == ObjectEnableList.ObjectEnableListObject.ObjectEnableListObjectTypes.GameObject && selectedObject.gameObject == null) || (type == ObjectEnableList.ObjectEnableListObject.ObjectEnableListObjectTypes.Callback && selectedObject.callback == null))
		{
			return;
		}

		// Re-reads the state each time the row is shown, so changes made elsewhere while it was
		// hidden appear.
		objectEnabled = (type == ObjectEnableList.ObjectEnableListObject.ObjectEnableListObjectTypes.GameObject) ? selectedObject.gameObject.activeSelf : ConfirmDefaultValue();
		UpdateEnabled();
	}

	public void Init()
	{
		if (selectedObject == null)
		{
			return;
		}
		type = selectedObject.type;
		// An empty label falls back to the GameObject's name.
		objectLabel.text = (selectedObject.label == string.Empty) ? selectedObject.gameObject.name : selectedObject.label;
		objectEnabled = (type == ObjectEnableList.ObjectEnableListObject.ObjectEnableListObjectTypes.GameObject) ? selectedObject.gameObject.activeSelf : ConfirmDefaultValue();
		UpdateEnabled();
	}

	public void ToggleEnabled()
	{
		objectEnabled = !objectEnabled;
		UpdateEnabled();
	}

	public void UpdateEnabled()
	{
		if (type == ObjectEnableList.ObjectEnableListObject.ObjectEnableListObjectTypes.GameObject)
		{
			selectedObject.gameObject.SetActive(objectEnabled);
		}
		checkmark.SetActive(objectEnabled);

		if (selectedObject.callback != null)
		{
			selectedObject.callback.Invoke(selectedObject.gameObject, objectEnabled);
		}

		// Stored so that a row rebuilt from the same entry starts in this state.
		selectedObject.defaultValue = objectEnabled;

		UpdateSpecialityValue();
	}

	private bool ConfirmDefaultValue()
	{
		// This entry takes its value from Defines.showDebugText rather than from the stored one.
		if (selectedObject.label == "Debug Texts Enabled")
		{
			selectedObject.defaultValue = Defines.showDebugText;
		}

		return selectedObject.defaultValue;
	}

	private void UpdateSpecialityValue()
	{
		if (selectedObject.label == "Character Glow")
		{
			Defines.showCharacterGlow = objectEnabled;
		}
		else if (selectedObject.label == "Character Glow Plane")
		{
			Defines.showCharacterGlowPlane = objectEnabled;
		}
	}


	public void ButtonDown ()
	{
		MainMenuEvents.UiInteractionEvent();
	}
}
