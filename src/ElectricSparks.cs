/*
 * Plays a reusable spark burst on each enable. It recentres on its parent, restarts every particle
 * system and the light animation, then detaches and deactivates itself after the longest particle
 * duration.
 */
using UnityEngine;
using System.Collections;

public class ElectricSparks : MonoBehaviour 
{
	public ParticleSystem[] particles;

	public Animation lightAnim;

	Transform tr;

	GameObject go;

	void OnEnable () 
	{
		if(tr == null)
		{
			tr = transform;
		}

		tr.localPosition = Vector3.zero;

		if(go == null)
		{
			go = gameObject;
		}

		float longestParticle = 0f;

		foreach(ParticleSystem ps in particles)
		{
			// Resetting time to zero restarts systems left mid-play by an earlier use.
			ps.time = 0f;
			ps.Play();

			// Example: durations 0.5 and 1.2 give a 1.2 s lifetime.
			if(ps.duration > longestParticle)
			{
				longestParticle = ps.duration;
			}
		}

		lightAnim.Rewind();
		lightAnim.Play();
	
		StartCoroutine(Kill(longestParticle));
	}

	IEnumerator Kill (float delay)
	{
		yield return new WaitForSeconds(delay);
		tr.parent = null;
		lightAnim.Stop();
		go.SetActive(false);
	}
}
