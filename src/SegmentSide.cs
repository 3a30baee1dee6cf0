using UnityEngine;

public class SegmentSide : MonoBehaviour
{
	/// <summary>
	/// Slots with haveObjects false are skipped when plates of stacked parts are matched.
	/// </summary>
	[System.Serializable]
	public class SegmentData
	{
		public GameObject top;

		public GameObject bottom;

		public bool haveObjects;
	}

	public SegmentData[] side1Segments = new SegmentData[5];

	public SegmentData[] side2Segments = new SegmentData[5];

	private void Start()
	{
	}

	/// <summary>
	/// Removes every top plate on both faces; a null entry or an already-destroyed plate is
	/// skipped.
	/// </summary>
	public void RemoveTopPlates()
	{
		SegmentData[] array = side1Segments;
		foreach (SegmentData segmentData in array)
		{
			if (segmentData.top != null)
			{
				Object.Destroy(segmentData.top);
			}
		}
		array = side2Segments;
		foreach (SegmentData segmentData2 in array)
		{
			if (segmentData2.top != null)
			{
				Object.Destroy(segmentData2.top);
			}
		}
	}

	public void RemoveBottomPlates()
	{
		SegmentData[] array = side1Segments;
		foreach (SegmentData segmentData in array)
		{
			if (segmentData.bottom != null)
			{
				Object.Destroy(segmentData.bottom);
			}
		}
		array = side2Segments;
		foreach (SegmentData segmentData2 in array)
		{
			if (segmentData2.bottom != null)
			{
				Object.Destroy(segmentData2.bottom);
			}
		}
	}

	public void SetTopMaterial(Material mat)
	{
	}

	public SegmentData[] GetFirstSegmentPositions()
	{
		return side1Segments;
	}

	public SegmentData[] GetSecondSegmentPositions()
	{
		return side2Segments;
	}
}
