using UnityEngine;

/// <summary>
/// Level-scene input. Direction is the edge a room wrapped past when a row or column was slid; it
/// is saved in replays, so its members keep their order.
/// </summary>
public class InputManager : MonoBehaviour
{
	public enum Direction
	{
		None,
		Left,
		Right,
		Up,
		Down
	}
}
