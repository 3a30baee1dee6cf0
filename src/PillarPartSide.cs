/*
 * One face of a pillar part: SetStars keeps only the child at position stars, destroys the rest
 * and caches the kept child's renderer, SegmentSide and mesh filter. A material or index given
 * before that is stored and applied once a child is kept, which lets SetIndex run before SetStars.
 */
using UnityEngine;

public class PillarPartSide : MonoBehaviour
{
	public GameObject[] sides;

	private MeshFilter meshFilter;

	private Renderer sideRenderer;

	private SegmentSide segmentSide;

	private Material sideMaterial;

	private float horizontalOffset;

	private int index = -1;

	public void SetStars(int stars)
	{
		int sideCount = sides.Length;
		for (int i = 0; i < sideCount; i++)
		{
			// A stars value outside the array destroys every child and caches nothing.
			if (i != stars)
			{
				Destroy(sides[i]);
				continue;
			}
			sideRenderer = sides[i].GetComponent<Renderer>();
			segmentSide = sides[i].GetComponent<SegmentSide>();
			if (sideMaterial != null)
			{
				sideRenderer.material = sideMaterial;
				segmentSide.SetTopMaterial(sideMaterial);
			}
			if (meshFilter == null)
			{
				meshFilter = sides[i].GetComponent<MeshFilter>();
			}
			if (index != -1)
			{
				SetIndex(index, horizontalOffset);
			}
		}
	}

	public void SetMaterial(Material mat)
	{
		sideMaterial = mat;
		if (sideRenderer != null)
		{
			sideRenderer.material = sideMaterial;
			segmentSide.SetTopMaterial(sideMaterial);
		}
	}

	public void SetRenderEnabled(bool enabled)
	{
		sideRenderer.enabled = enabled;
	}

	public void SetTopMaterial(Material mat)
	{
		segmentSide.SetTopMaterial(mat);
	}

	public void SetRotation(float offset)
	{
		transform.localEulerAngles = new Vector3(0f, offset, 0f);
	}

	public void SetIndex(int idx, float hOffset)
	{
		index = idx;
		horizontalOffset = hOffset;
		if (meshFilter != null)
		{
			// Each call reads the mesh's current UVs. For a vertex at uv (0.2, 1) with index 4 and
			// offset 0.75, the result is (0.95, 0.55): y is halved, then raised by 0.0125 per
			// index.
			Vector2[] uv = meshFilter.mesh.uv;
			int vertexCount = meshFilter.mesh.vertexCount;
			Vector2[] offsetUV = new Vector2[vertexCount];
			for (int i = 0; i < vertexCount; i++)
			{
				Vector2 vector = default(Vector2);
				vector.x = uv[i].x + horizontalOffset;
				vector.y = uv[i].y * 0.5f + index * 0.0125f;
				offsetUV[i] = vector;
			}
			meshFilter.mesh.uv = offsetUV;
		}
	}

	public SegmentSide.SegmentData[] GetFirstSegmentPositions()
	{
		return segmentSide.GetFirstSegmentPositions();
	}

	public SegmentSide.SegmentData[] GetSecondSegmentPositions()
	{
		return segmentSide.GetSecondSegmentPositions();
	}

	public void RemoveTopPlates()
	{
		segmentSide.RemoveTopPlates();
	}

	public void RemoveBottomPlates()
	{
		segmentSide.RemoveBottomPlates();
	}
}
