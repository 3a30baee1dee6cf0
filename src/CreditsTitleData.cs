/*
 * Title credits entry listing names with margins; UpdateType stamps its tag as title.
 */
using UnityEngine;

public class CreditsTitleData : CreditsDataBase 
{
	public string titleText;
	public string[] names;
	public float topMargin;
	public float bottomMargin;

	public void UpdateType()
	{
		type = CreditsDataType.title;
	}
}
