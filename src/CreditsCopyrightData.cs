using UnityEngine;

public class CreditsCopyrightData : CreditsDataBase
{
	public string text;
	public float topMargin;
	public float bottomMargin;

	public void UpdateType()
	{
		type = CreditsDataType.copyright;
	}
}
