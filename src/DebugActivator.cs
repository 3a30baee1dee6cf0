/*
 * Shows, hides or destroys its GameObject according to the Defines flag matching its debugType,
 * and follows later debugModeChangedEvent changes for that type.
 */
using UnityEngine;

public class DebugActivator : MonoBehaviour {

	public Defines.debugTypes debugType;

	public bool destroy;

	void Awake () 
	{
		// The none type matches no flag, so its object starts hidden.
		bool state = false;

		if(debugType == Defines.debugTypes.debugMenu && Defines.showDebugMenu)
		{
			state = true;
		}
		else if(debugType == Defines.debugTypes.debugText && Defines.showDebugText)
		{
			state = true;
		}
		else if(debugType == Defines.debugTypes.genericDebugObject && Defines.showGenericDebugObjects)
		{
			state = true;
		}

		
		UpdateVisibility(debugType, state);
		// Subscribed in Awake and removed in OnDestroy, so the object hears changes even while
		// inactive.
		SystemEvents.debugModeChangedEvent += UpdateVisibility;
	}

	void UpdateVisibility(Defines.debugTypes type, bool debugEnabled)
	{
		if(type != debugType) return;

		if(!debugEnabled && destroy)
		{
			// Destroy takes effect at the end of the frame, so the SetActive below still runs
			// first.
			Destroy(gameObject);
		}

		gameObject.SetActive(debugEnabled);
	}

	void OnDestroy()
	{
		SystemEvents.debugModeChangedEvent -= UpdateVisibility;
	}

}
