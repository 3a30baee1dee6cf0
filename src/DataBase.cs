using UnityEngine;
using System;


//This exists so we can load files encoded with a previous version of this spec. it is the in memory representation of the json file
[System.Serializable]
public class DataBase
{
	/// <summary>
	/// Every saved type deriving from this carries the version number it was written with.
	/// </summary>
	public float version;
}
