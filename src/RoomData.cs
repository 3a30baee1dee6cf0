/*
 * Serializable room: its grid position, six walls created with their defaults when a RoomData is
 * constructed, and lists of the items and details placed in it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//Holds information about a particular level room. Saved in JSON format
[System.Serializable]
public class RoomData
{
	public RoomPos pos;
	public WallData leftWallData = new WallData();
	public WallData rightWallData = new WallData();
	public WallData backWallData = new WallData();
	public WallData topWallData = new WallData();
	public WallData bottomWallData = new WallData();
	public WallData frontWallData = new WallData();

    /// <summary>
    /// Five wall sides; front is not among them.
    /// </summary>
    public enum Wall
    {
        Left,
        Right,
        Top,
        Bottom,
        Back
    }

    /// <summary>
    /// Both lists start empty on construction, not null.
    /// </summary>
    public List<ItemData> itemData = new List<ItemData>();
	public List<DetailData> detailData = new List<DetailData>();
}
