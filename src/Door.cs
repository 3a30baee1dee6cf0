/*
 * Drives an animated door from button events. When an event carries this wall's id, setting State
 * runs UpdateState, which fires the matching Animator trigger and asks listeners to clear and
 * rebuild room connections.
 */
using UnityEngine;
using DG.Tweening;

public class Door : WallBase
{
	public Animator doorAnimator;

	private void OnEnable()
	{
		GameEvents.buttonTriggerEvent += HandleButtonEvent;
	}
	private void OnDisable()
	{
		GameEvents.buttonTriggerEvent -= HandleButtonEvent;
	}

	/// <summary>
	/// The State setter in WallBase calls UpdateState only when the new value differs from the
	/// stored one.
	/// </summary>
	private void HandleButtonEvent(int doorId, WallData.State doorState)
	{
		if(doorId == data.id)
		{
			State = doorState;
		}
	}

	public override void UpdateState()
	{
		switch(data.state)
		{
		case WallData.State.Open:
		{
			OpenDoor();
			break;
		}
		case WallData.State.Closed:
		{
			CloseDoor();
			break;
		}
		}
	}

	private void OpenDoor()
	{
		if(doorAnimator == null)
		{
			Debug.LogError("Door animation missing : ", this);
			return;
		}
		doorAnimator.SetTrigger("OpenDoor");

		GameEvents.ClearConnectionsEvent();
		GameEvents.RebuildConnectionsEvent();
	}

	private void CloseDoor()
	{
		doorAnimator.SetTrigger("CloseDoor");

		GameEvents.ClearConnectionsEvent();
		GameEvents.RebuildConnectionsEvent();
	}
}
