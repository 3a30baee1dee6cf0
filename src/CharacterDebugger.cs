using UnityEngine;

public class CharacterDebugger : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	
	}
	
	/// <summary>
	/// Only writes a log line, so an animation's completion can be seen in the console.
	/// </summary>
	public void AnimComplete()
	{
		Debug.Log ("AnimationComplete");
	}
}
