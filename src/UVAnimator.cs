/*
 * Sets tiling and offset for the main and bump textures of one material on this renderer, then
 * scrolls them over time. In Update the offset fields act as speeds, since the applied offset is
 * Time.time times the field: an offset of (0.1, 0) reads 0.5 after five seconds. A texture whose
 * offset is zero is not scrolled and keeps its Start value.
 */
using UnityEngine;

public class UVAnimator : MonoBehaviour
{
    public int materialIndex;
    public Vector2 colorTiling = new Vector2(1f, 1f);
    public Vector2 colorOffset = Vector2.zero;
    public Vector2 normalTiling = new Vector2(1f, 1f);
    public Vector2 normalOffset = Vector2.zero;
    public bool log;

    private Material mat;

    // Use this for initialization
    void Start()
    {
        // Renderer.materials returns per-object instances, so the changes affect only this
        // renderer.
        mat = GetComponent<Renderer>().materials[materialIndex];

        mat.SetTextureOffset("_MainTex", colorOffset);
        mat.SetTextureScale("_MainTex", colorTiling);

        mat.SetTextureOffset("_BumpMap", normalOffset);
        mat.SetTextureScale("_BumpMap", normalTiling);
    }
    
    void Update()
    {
        if (colorOffset.x != 0 || colorOffset.y != 0)
        {
            var newColorOffset = new Vector2(Time.time * colorOffset.x, Time.time * colorOffset.y);
            mat.SetTextureOffset("_MainTex", newColorOffset);
        }

        if (normalOffset.x != 0 || normalOffset.y != 0)
        {
            var newNormalOffset = new Vector2(Time.time * normalOffset.x, Time.time * normalOffset.y);
            mat.SetTextureOffset("_BumpMap", newNormalOffset);
            if (log)
            {
                Debug.Log(mat.name + "newNormalOffset "
                          + newNormalOffset.x + " Normal Offset : " + mat.GetTextureOffset("_BumpMap").x + " normal map enabled : " + mat.IsKeywordEnabled("_NORMALMAP") );
            }

            DynamicGI.UpdateEnvironment();

        }
    }
}
