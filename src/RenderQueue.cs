/*
 * Gives this object's material a chosen render queue and, if asked, a color, then assigns that
 * same material to each additional renderer. The material is taken from this object's renderer, or
 * from the first additional renderer when this object has no renderer of its own.
 */
using UnityEngine;

public class RenderQueue : MonoBehaviour
{
    public int renderQueue = 3500;
    public Color color = Color.white;
    public Renderer[] additionalRenderers;

    public bool changeColor;

    private Material material;
    private int currRenderQueue;
    private Color currColor;

    void Start()
    {
        var renderer = GetComponent<Renderer>();
        if (renderer != null)
            material = renderer.material;
        else if (additionalRenderers.Length > 0)
            material = additionalRenderers[0].material;

        if (material)
            material.renderQueue = renderQueue;

        if (changeColor)
            MaterialColor = color;

        foreach (var r in additionalRenderers)
            r.material = material;

        currRenderQueue = renderQueue;
    }

    public void SetColor(Color newColor)
    {
        MaterialColor = newColor;
    }

    public Color MaterialColor
    {
        get => color;
        // Before Start has found a material, the setter only sets changeColor, so Start applies
        // the stored color later.
        set
        {
            color = currColor = value;
            if (material)
                material.color = color;
            else
                changeColor = true;
        }
    }
}
