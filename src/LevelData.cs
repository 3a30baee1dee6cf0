using UnityEngine;
using System;

//Holds information about a particular levels. Saved in JSON format


//This is kind of a sub array , could be a problem with JSONUtility.

[Serializable]
public class LevelData : DataBase
{
	//state data (for persistence)
	public string id;
	public string name;
	public ArrayMap<RoomData> roomData;
	public int width;
	public int height;
	
	/// <summary>
	/// Three slots, matching Defines.maxStarsPerLevel, all starting at zero.
	/// </summary>
	public int[] stars = new int[]{0,0,0};

}
