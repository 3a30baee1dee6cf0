/*
 * Each time it is enabled, emits a random number of particles between minParticles and
 * maxParticles inclusive, waiting first for the system's startDelay if it has one.
 */
using UnityEngine;
using System.Collections;

public class ParticleSystemBurstHelper : MonoBehaviour 
{
	public int minParticles;
	public int maxParticles;

	ParticleSystem particle;

	Coroutine waiter;

	void OnEnable () 
	{
		if(particle == null)
		{
			particle = GetComponent<ParticleSystem>();
		}

		if(particle.startDelay > 0f)
		{
			waiter = StartCoroutine(WaitEmitParticles(particle.startDelay));
		}
		else
		{
			EmitParticles();
		}
	}


	void OnDisable () 
	{
		// Stops a pending delayed emission so nothing is emitted while disabled; a later enable
		// starts a fresh wait.
		if(waiter != null)
		{
			StopCoroutine(waiter);
		}
	}

	IEnumerator WaitEmitParticles (float delay)
	{
		yield return new WaitForSeconds(delay);

		EmitParticles();
		waiter = null;
	}
	
	void EmitParticles ()
	{
		// The int Range excludes its upper bound, hence the +1; for example, 3 and 5 give 3, 4 or
		// 5.
		particle.Emit(Random.Range(minParticles, maxParticles + 1));
	}
}
