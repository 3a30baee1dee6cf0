/*
 * Turns the Cloth simulation on this GameObject on or off whenever the pony-tail event fires, and
 * listens only while enabled.
 */
using UnityEngine;

public class CharacterPonyTail : MonoBehaviour 
{
	Cloth cloth;
	// Use this for initialization
	void Awake () 
	{
		cloth = GetComponent<Cloth>();	
	}

	void OnEnable()
	{
		GameEvents.enablePonyTailEventHandler += EnableCloth;
	}

	void OnDisable()
	{
		GameEvents.enablePonyTailEventHandler -= EnableCloth;
	}

	void EnableCloth(bool enabled = true)
	{
		cloth.enabled = enabled;
	}
}
