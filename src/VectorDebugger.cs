using UnityEngine;

/// <summary>
/// Component holding a debug flag, a distance offset that defaults to 0.05, and a mesh filter.
/// </summary>
public class VectorDebugger : MonoBehaviour
{
    public bool debugEnabled;
    public float distanceOffset = 0.05f;

    MeshFilter meshFilter;
}
