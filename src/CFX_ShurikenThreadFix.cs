/*
 * On enable, stops and clears every particle system on this object and its children, then restarts
 * them all one frame later.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
	private ParticleSystem[] systems;
	
	void OnEnable()
	{
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach(var system in systems)
		{
			system.Stop(true);
			system.Clear(true);
		}
		StartCoroutine("WaitFrame");
	}
	
	IEnumerator WaitFrame()
	{
		yield return null;
		foreach(var system in systems)
		{
			system.Play(true);
		}
	}
}
