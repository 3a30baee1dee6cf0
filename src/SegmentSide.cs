/*
 * Holds two lists of top and bottom plate pairs for a pillar face and destroys all tops or all
 * bottoms on request; SetTopMaterial does nothing.
 */
using UnityEngine;

public class SegmentSide : MonoBehaviour
{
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

	public void RemoveTopPlates()
	{
		foreach (SegmentData segmentData in side1Segments)
		{
			if (segmentData.top != null)
			{
				Destroy(segmentData.top);
			}
		}
		foreach (SegmentData segmentData in side2Segments)
		{
			if (segmentData.top != null)
			{
				Destroy(segmentData.top);
			}
		}
	}

	public void RemoveBottomPlates()
	{
		foreach (SegmentData segmentData in side1Segments)
		{
			if (segmentData.bottom != null)
			{
				Destroy(segmentData.bottom);
			}
		}
		foreach (SegmentData segmentData in side2Segments)
		{
			if (segmentData.bottom != null)
			{
				Destroy(segmentData.bottom);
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
