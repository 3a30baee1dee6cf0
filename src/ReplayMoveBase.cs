/*
 * Base replay move: a type tag set by subclass constructors, and a GetLog that subclasses
 * override.
 */
using UnityEngine;

[System.Serializable]
public class ReplayMoveBase
{
	public MoveType type;

	public enum MoveType
	{
		none,
		roomMove,	
		characterMove	
	}

	public virtual string GetLog() {return null;}

}
