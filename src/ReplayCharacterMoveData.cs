/*
 * Replay record of a character move to a target cell; the constructor sets its type, and GetLog
 * adds a line for each coordinate that is not -1.
 */
using UnityEngine;

[System.Serializable]
public class ReplayCharacterMoveData : ReplayMoveBase
{
	
	public int toCol = -1;
	public int toRow = -1;

	public ReplayCharacterMoveData()
	{
		type = MoveType.characterMove;
	}

	public override string GetLog()
	{
		string result = "\nCharacter move";
		
		result += "\nType : " + type.ToString();
		
		if(toCol != -1)
		{
			result+= "\nto Col : " + toCol.ToString();
		}
		
		if(toRow != -1)
		{
			result+= "\nto Row : " + toRow.ToString();
		}
		
		return result;
	}
}
