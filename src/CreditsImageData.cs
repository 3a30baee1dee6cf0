/*
 * Image credits entry with margins; UpdateType stamps its type tag as image.
 */
using UnityEngine;

public class CreditsImageData : CreditsDataBase
{
	public Sprite image;
	public float topMargin;
	public float bottomMargin;

	public void UpdateType()
	{
		type = CreditsDataType.image;
	}
}
