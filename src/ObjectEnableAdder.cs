/*
 * Registers its own GameObject, label and callback as one row of the shared ObjectEnableList,
 * once, on Start or when Instantiate is called. This happens only while generic debug objects are
 * shown, and it logs a warning when no list exists.
 */
using UnityEngine;
using UnityEngine.Events;

public class ObjectEnableAdder : MonoBehaviour {
	public string label;
	public ObjectEnableListEvent callback;

	private bool instantiated;

	#region MonoBehaviour

	void Start()
	{
		Instantiate();
	}

	#endregion MonoBehavior


	#region Public methods

	public void Instantiate()
	{
		if (!Defines.showGenericDebugObjects || instantiated)
		{
			return;
		}

		instantiated = true;

		if (ObjectEnableList.instance != null)
		{
			ObjectEnableList.instance.AddObject(label, gameObject, callback);
		}
		else
		{
			Debug.LogWarning("ObjectEnableAdder :: ObjectEnableList.instance is null, can't add " + ( label != string.Empty ? label : transform.name), this);
		}
	}

	#endregion Public methods
}
