/*
 * Serializable grid coordinate of a room; Equals treats two positions as equal when both col and
 * row match.
 */
using System;
using UnityEngine;

[Serializable]
public struct RoomPos
{
	public int col;
	public int row;

	public RoomPos(int col, int row)
	{
		this.col = col;
		this.row = row;
	}

	public override bool Equals(object obj)
	{
		if (!(obj is RoomPos))
			return false;

		RoomPos otherPos = (RoomPos)obj;

		if(otherPos.col != col || otherPos.row != row)
			return false;

		return true;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
}
