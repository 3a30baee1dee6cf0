/*
 * Top cap of a pillar, with a center renderer and 20 segment slots set in the inspector.
 */
using UnityEngine;

public class PillarRoof : MonoBehaviour
{
	public Renderer center;

	public SegmentSide.SegmentData[] segmentData = new SegmentSide.SegmentData[20];

	private void Start()
	{
	}

	public SegmentSide.SegmentData[] GetSegmentData()
	{
		return segmentData;
	}

	public void ClearUnusedSegments(SegmentSide.SegmentData[] prevPartSegments)
	{
		for (int i = 0; i < 20; i++)
		{
			// Where the previous part and the roof both have objects at a slot, the roof's bottom
			// and the previous part's top are destroyed.
			if (prevPartSegments[i].haveObjects && segmentData[i].haveObjects)
			{
				if (segmentData[i].bottom != null)
				{
					Destroy(segmentData[i].bottom);
				}
				if (prevPartSegments[i].top != null)
				{
					Destroy(prevPartSegments[i].top);
				}
			}
		}
	}
}
