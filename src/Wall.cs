using UnityEngine;

public class Wall : MonoBehaviour
{
	public WallBase[] wallTypes;
	private WallBase currentWall;

	public RoomData.Wall direction;
	[System.NonSerialized]
	public WallProperty property;
	[System.NonSerialized]
	public Material innerWallMat;

	private WallData.Type currentType = WallData.Type.none;

	/// <summary>
	/// Back walls keep their prefab type and ignore data.
	/// </summary>
	public void SetData(WallData wallData)
	{
		if(direction == RoomData.Wall.Back)
			return;

		SetWallType(wallData);
	}

	/// <summary>
	/// Two touching energy fields open each other and close again when they separate. Both walls
	/// must be energy fields; a back wall, which keeps no current wall, takes no part.
	/// </summary>
	private void OnTriggerEnter(Collider collider)
	{
		if(collider.tag == "Wall" && currentWall != null && currentWall.Type == WallData.Type.EnergyField)
		{
			Wall otherWall = collider.gameObject.GetComponent<Wall>();
			if(otherWall.currentWall != null && otherWall.currentWall.Type == WallData.Type.EnergyField)
			{
				currentWall.State = WallData.State.Open;
			}
		}
	}

	private void OnTriggerExit(Collider collider)
	{
		if(collider.tag == "Wall" && currentWall != null && currentWall.Type == WallData.Type.EnergyField)
		{
			Wall otherWall = collider.gameObject.GetComponent<Wall>();
			if(otherWall.currentWall != null && otherWall.currentWall.Type == WallData.Type.EnergyField)
			{
				currentWall.State = WallData.State.Closed;
			}
		}
	}

	/// <summary>
	/// Setting the same type again does nothing once a wall is chosen, so state and variation are
	/// kept. Other types are destroyed when obsolete parts are deleted outside edit mode, and only
	/// hidden otherwise.
	/// Switching to a destroyed type later finds nothing.
	/// </summary>
	public void SetWallType(WallData data)
	{
		if(data.type == currentType && currentWall != null)
			return;
		
		currentType = data.type;

		for(int i = 0; i < wallTypes.Length; i++)
		{
			WallBase wall = wallTypes[i];
			if(wall.Type == currentType)
			{
				currentWall = wall;
				currentWall.data = data;
				currentWall.SetInnerWallMaterial(innerWallMat);
				wall.Show();
				UpdateData(data);
			}
			else
			{
				if(Defines.deleteObsoleteRoomParts && !Defines.editMode)
				{
					Destroy(wall.gameObject);
				}
				else
				{
					wall.Hide();
				}
			}
		}
	}

	/// <summary>
	/// An id of -1 means the wall's default id. Every type except Opening starts closed.
	/// </summary>
	public void UpdateData(WallData data)
	{
		int id = data.id;
		if(id == -1)
			currentWall.Id = currentWall.defaultId;
		else
			currentWall.Id = id;

		if(currentWall.Type != WallData.Type.Opening)
		{
			currentWall.State = WallData.State.Closed;
		}
		else
		{
			currentWall.State = WallData.State.Open;
		}
		
		if(property != null)
		{
			property.UpdateData();
		}
		SetWallVariation(data.variation);
	}

	public void SetWallVariation(int index)
	{
		if(currentWall == null)
		{
			return;
		}

		currentWall.Variation = index;
	}

	/// <summary>
	/// Variation -1 picks a random variation without storing it in data.
	/// </summary>
	public void SetRandomVariation()
	{
		if(currentWall == null)
		{
			return;
		}

		currentWall.Variation = -1;
	}

	public WallData.Type GetWallType()
	{
		if(currentWall == null)
		{
			return WallData.Type.none;
		}
		else
		{
			return currentWall.Type;
		}
	}

	public WallBase GetWallData()
	{
		return currentWall;
	}

	public WallBase[] GetWallTypes()
	{
		return wallTypes;
	}

	public bool IsOpen()
	{
		if(currentWall.State == WallData.State.Open)
			return true;
		return false;
	}
}
