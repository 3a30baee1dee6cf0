/*
 * Directed, weighted edge between two rooms, with cost defaulting to 1 and type to Direct.
 * Equality and hash code use only the from and to rooms, so two connections that differ only in
 * type or cost count as the same in sets and dictionaries.
 */
using UnityEngine;


public class RoomConnection
{
	public Room from;
	public Room to;

	public enum ConnectionType{None, Direct, Lever, Cube, Switch, Teleporter, TeleporterAndCube, Exit, ClosedExit };

	public ConnectionType type = ConnectionType.Direct;

	public enum Direction { Left, Right, Up, Down, None };

	private int cost = 1;

	public RoomConnection(Room from, Room to, int cost = 1, ConnectionType type = ConnectionType.Direct)
	{
		this.from = from;
		this.to = to;
		this.type = type;
		this.cost = cost;
	}

	public int Cost
	{
		get{
			return cost;
		}
		set
		{
			cost = value;
		}
	}
	public ConnectionType Type
	{
		get{
			return type;
		}
		set
		{
			type = value;
		}
	}

	/// <summary>
	/// Columns are checked before rows. From col 2 to col 1 gives Left whatever the rows. A larger
	/// target row gives Up, and equal positions fall through to Up.
	/// </summary>
	public Direction GetDirection()
	{
		if( 	from.Position.col > to.Position.col)		return Direction.Left;
		else if(from.Position.col < to.Position.col)		return Direction.Right;
		else if(from.Position.row < to.Position.row)		return Direction.Up;
		else if(from.Position.row > to.Position.row)		return Direction.Down;

		return Direction.Up;
	}

    public override bool Equals(object obj)
    {
        if (!(obj is RoomConnection))
			return false;

		RoomConnection otherConnection = (RoomConnection)obj;

		if(otherConnection.from != from || otherConnection.to != to)
			return false;

		return true;
    }

    public override int GetHashCode()
    {
        return from.GetHashCode() ^ to.GetHashCode();
    }
}
