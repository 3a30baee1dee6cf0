/*
 * Header credits entry with margins; UpdateType stamps its type tag as header.
 */
using UnityEngine;

public class CreditsHeaderData : CreditsDataBase 
{
	public string headerText;
	public float topMargin;
	public float bottomMargin;

	public void UpdateType()
	{
		type = CreditsDataType.header;
	}
}
