/*
 * Keeps a pooled entry effect alive only while its aura particle system is still running. Every
 * half second a coroutine checks the aura, and when it has finished, or a level reset fires, Kill
 * detaches the object and deactivates it. Deactivation also stops the coroutine and removes the
 * event subscription.
 */
using UnityEngine;
using System.Collections;

public class CharacterEnterWorldFX : MonoBehaviour 
{
	public ParticleSystem aura;

	// Use this for initialization
	void OnEnable () 
	{
		SystemEvents.levelResetEvent += LevelResetEvent;
		StartCoroutine("CheckIfAlive");
	}

	void OnDisable()
	{
		SystemEvents.levelResetEvent -= LevelResetEvent;
	}

	void LevelResetEvent ()
	{
		Kill();
	}

	IEnumerator CheckIfAlive()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);

			if(!aura.IsAlive())
			{
				Kill();
			}
		}
	}
	
	public void SetParent(Transform tr)
	{
		transform.parent = tr;
	}

	public void Kill()
	{
		if(transform.parent != null)
		{
			transform.parent = null;
		}

		gameObject.SetActive(false);
	}
}
