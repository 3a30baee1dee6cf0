/*
 * Rewrites a mesh's UVs by multiplying each original coordinate by tiling and adding offset.
 * Vertices listed in excludes keep their original UVs. This runs on Awake and again on each
 * Refresh, always starting from the UVs captured on the first run, so repeated calls don't
 * compound.
 */
using UnityEngine;

public class UVHelper : MonoBehaviour
{
    /// <summary>
    /// Vertex indices to leave unchanged; they are matched in order, so they must be ascending.
    /// </summary>
    public int[] excludes;
    public Vector2 tiling = new Vector2(1f,1f);
    public Vector2 offset = Vector2.zero;


    MeshFilter meshFilter;
    Vector2[] originalUVs;

    Vector2 currTiling = new Vector2(1f, 1f);
    Vector2 currOffset = Vector2.zero;



    void Awake()
    {
        MoveUVs();
    }

    public void Refresh()
    {
        MoveUVs();
    }

    void MoveUVs()
    {
        currTiling = tiling; currOffset = offset;

        if(meshFilter == null)
            meshFilter = GetComponent<MeshFilter>();

        // Captured once; later runs transform these saved values, not UVs that were already
        // shifted.
        if (originalUVs == null)
            originalUVs = meshFilter.mesh.uv;

        var vertCount = meshFilter.mesh.vertexCount;

        var excludeIndex = 0;

        var newUvs = new Vector2[vertCount];

        for (int i = 0; i < vertCount; i++)
        {
            var newNormed = new Vector2();

            // Once the last exclude matches, excludeIndex stays on it, so no later vertex can
            // match again.
            if (excludes.Length > 0 && i == excludes[excludeIndex]) // Skip if contained in Excludes array. This is usually used to protect some bits of the mesh from being affected. 
            {
                excludeIndex++;
                if (excludeIndex >= excludes.Length)
                    excludeIndex = excludes.Length - 1;

                newNormed.x = originalUVs[i].x;
                newNormed.y = originalUVs[i].y;
            }
            else
            {
                newNormed.x = originalUVs[i].x * currTiling.x + currOffset.x;
                newNormed.y = originalUVs[i].y * currTiling.y + currOffset.y;
            }

            newUvs[i] = newNormed;
        }

        meshFilter.mesh.uv = newUvs;
    }
}
