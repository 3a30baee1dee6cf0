using UnityEngine;
using System;


//Holds information about a particular level item. Saved in JSON format
[Serializable]
public class ItemData
{
	//Object subtypes
	
	public enum State
	{
		Normal,
		Activated
	}
	
	/// <summary>
	/// JsonUtility stores enums as integers, so new values belong at the end.
	/// </summary>
	public enum Type
	{
		None,
		Button,
		Teleporter,
		Exit,
		SpawnPoint,
		PowerCore,
        PortalButton,
        Collectible
    }
	
    /// <summary>
    /// Kept out of JSON, so a loaded item starts with -1 until runtime code assigns an id.
    /// </summary>
    [NonSerialized]
    public int uniqueId = -1;

	public Type type;
	public int id = -1;
	public State state;

	public float offsetX;
	public float offsetY;
	public float offsetZ;

}
