/*
 * Serializable wall: its type, id, variation and open or closed state, which defaults to Closed.
 */
using UnityEngine;
using System;


[System.Serializable]
public class WallData
{
	//Object subtypes
	
	public enum State
	{
		Open,
		Closed
	}
	
	public enum Type
	{
		Solid,
		Opening,
		Door,
		EnergyField,
		Back,
		none,
	}

	// user set

	public Type type;
	/// <summary>
	/// Both id and variation default to -1.
	/// </summary>
	public int id = -1;
	public int variation = -1;
	public State state = State.Closed;
}
