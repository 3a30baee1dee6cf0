using UnityEngine;
using UnityEngine.UI;

public class PositionPropertyField : PropertyFieldBase
{
	public PositionStepper xPos;
	public PositionStepper yPos;
	public PositionStepper zPos;

	private Transform objectTR;
	private PropertyBase.PositionProperty posProp;

	/// <summary>
	/// Per-axis distance from the room centre used by the snap buttons.
	/// </summary>
	private Vector3 offset = new Vector3
	(
		0.379f,  // Left Right Offset
		0.379f,  // Up Down Offset
		0.378f   // Forward Back Offset
	);

	/// <summary>
	/// A cube of unit directions. The index is the snap button id, and the centre (0,0,0) is
	/// absent.
	/// </summary>
	private Vector3[] snapPositions = new Vector3[]
	{
		new Vector3(-1,  1, -1), // 0 // Back Left  Up
		new Vector3( 0,  1, -1), // 1 // Back      Up
		new Vector3( 1,  1, -1), // 2 // Back Right Up
		new Vector3(-1,  1,  0), // 3 // Left Up
		new Vector3( 0,  1,  0), // 4 // Middle Up
		new Vector3( 1,  1,  0), // 5 // Right Up
		new Vector3(-1,  1,  1), // 6 // Front Left  Up
		new Vector3( 0,  1,  1), // 7 // Front      Up
		new Vector3( 1,  1,  1), // 8 // Front Right Up
		new Vector3(-1,  0, -1), // 9  // Back Left
		new Vector3(-1,  0,  0), // 10 // Left
		new Vector3(-1,  0,  1), // 11 // Front Left
		new Vector3( 0,  0,  1), // 12 // Front
		new Vector3( 1,  0,  1), // 13 // Front Right
		new Vector3( 1,  0,  0), // 14 // Right
		new Vector3( 1,  0, -1), // 15 // Back Right
		new Vector3(-1, -1, -1), // 16 // Back Left  down
		new Vector3( 0, -1, -1), // 17 // Back      down
		new Vector3( 1, -1, -1), // 18 // Back Right down
		new Vector3(-1, -1,  0), // 19 // Left down
		new Vector3( 0, -1,  0), // 20 // Middle down
		new Vector3( 1, -1,  0), // 21 // Right down
		new Vector3(-1, -1,  1), // 22 // Front Left  down
		new Vector3( 0, -1,  1), // 23 // Front      down
		new Vector3( 1, -1,  1), // 24 // Front Right down
	};

	public override void SetData (PropertyBase.PropertyData data)
	{
		posProp = (PropertyBase.PositionProperty)data;
		objectTR = posProp.transform;
		UpdateLabel();
	}

	public void SnappToSide(int idx)
	{
		Debug.Log("Snap to : " + idx);
		// Example: index 8 gives (0.379, 0.379, 0.378); index 12 gives (0, 0, 0.378).
		objectTR.localPosition = ConvertOffset(idx);
		UpdateLabel();
		UpdatePosData();
	}

	public void UpdateAxisValue(int id, float value)
	{
		Vector3 newPosition = objectTR.localPosition;
		switch(id)
		{
			case 0:
				newPosition.x = value;
				break;
			case 1:
				newPosition.y = value;
				break;
			case 2:
				newPosition.z = value;
				break;
		}

		objectTR.localPosition = newPosition;
		UpdatePosData();
	}

	void UpdateLabel()
	{
		xPos.SetValue(objectTR.localPosition.x);
		yPos.SetValue(objectTR.localPosition.y);
		zPos.SetValue(objectTR.localPosition.z);
	}

	void UpdatePosData()
	{
		// Writes back into the property data so the offset survives beyond this panel's lifetime.
		posProp.positionOffset = objectTR.localPosition;
	}

	Vector3 ConvertOffset(int idx)
	{
		Vector3 result = offset;
		Vector3 snap = snapPositions[idx];

		result.x *= snap.x;
		result.y *= snap.y;
		result.z *= snap.z;

		return result;
	}
}
