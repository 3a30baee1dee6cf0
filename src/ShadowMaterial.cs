/*
 * On start, passes alpha and -1 for the colour channels to ColorUtil.UpdateColor on this
 * renderer's material, but only when alpha differs.
 */
using UnityEngine;

public class ShadowMaterial : MonoBehaviour
{
	public float alpha = 1f;

	private void Start()
	{
		Material material = GetComponent<Renderer>().material;
		if (alpha != material.color.a)
		{
			material.color = ColorUtil.UpdateColor(material.color, -1f, -1f, -1f, alpha);
		}
	}
}
