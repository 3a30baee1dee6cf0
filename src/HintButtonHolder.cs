/*
 * Keeps a hint icon button in step with hints by calling UpdateButton on enable, on each hint
 * update event and from SetHints.
 */
using UnityEngine;
using DG.Tweening;

public class HintButtonHolder : MonoBehaviour {
	public IconButton hintButton;

	void OnEnable(){
		GameEvents.hintUpdateEvent += OnHintUpdate;
		UpdateButton ();
	}

	void OnDisable(){
		GameEvents.hintUpdateEvent -= OnHintUpdate;
	}

	void OnHintUpdate (int totalHints)
	{
		UpdateButton ();
	}
	
	public void SetHints (int amount)
	{
		UpdateButton ();
	}

	public void UpdateButton(){
	}
}
