/*
 * Subscribes to game-state changes while enabled and unsubscribes when disabled; its switch has
 * one edit-mode case that takes no action.
 */
using UnityEngine;

public class RoomInteraction : MonoBehaviour
{

	private void Start ()
	{

	}

	private void OnEnable()
	{
		GameEvents.gameStateEvent += GameStateEventHandler;
	}
	private void OnDisable()
	{
		GameEvents.gameStateEvent -= GameStateEventHandler;
	}
	private void GameStateEventHandler(GameEvents.GameState state)
	{
		switch(state)
		{
		case GameEvents.GameState.EditMode:
			{
				break;
			}
		}
	}

	private void Update ()
	{

	}

}
