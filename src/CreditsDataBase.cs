/*
 * Base asset for credits entries, whose hidden type tag each subclass's UpdateType sets.
 */
using UnityEngine;

public class CreditsDataBase : ScriptableObject
{
	public enum CreditsDataType
	{
		none,
		image,
		header,
		title,
		copyright
	}

	[HideInInspector]
	public CreditsDataType type;

}
