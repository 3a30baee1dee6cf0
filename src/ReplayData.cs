/*
 * Serializable replay holding a list of moves; GetLog joins each move's log after a header line.
 */
using System.Collections.Generic;

[System.Serializable]
public class ReplayData:DataBase
{
	public List<ReplayMoveBase> replayData;

	public string GetLog()
	{
		string result = "Replay Data";

		foreach (ReplayMoveBase move in replayData) 
		{
			// A move that returns null adds nothing, since string concatenation treats null as
			// empty.
			result += move.GetLog();
		}

		return result;
	}
}
