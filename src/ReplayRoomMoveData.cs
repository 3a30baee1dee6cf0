/*
 * Replay record of a room move, given by a cell and a direction. The constructor sets its type,
 * and GetLog skips values left at -1 or Direction.None.
 */
using UnityEngine;



[System.Serializable]
public class ReplayRoomMoveData : ReplayMoveBase
{

	public InputManager.Direction direction;
	public int col = -1;
	public int row = -1;

	public ReplayRoomMoveData()
	{
		type = MoveType.roomMove;
	}

	/// <summary>
	/// Example: col 2 with the other fields unset logs "Room move", "Type : roomMove" and "Col : 2"
	/// on separate lines.
	/// </summary>
	public override string GetLog()
	{
		string result = "\nRoom move";

		result += "\nType : " + type.ToString();

		if(col != -1)
		{
			result+= "\nCol : " + col.ToString();
		}

		if(row != -1)
		{
			result+= "\nRow : " + row.ToString();
		}

		if(direction !=  InputManager.Direction.None)
		{
			result += "\nDirection : " + direction.ToString();
		}

		return result;
	}
}
