/*
 * Each time the object is enabled, it waits out a particle effect and then deactivates the object
 * for reuse, or destroys it when shouldDestroy is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;

public class ObjectPoolerParticleHelper : MonoBehaviour
{
    public ParticleSystem particle;
    public bool shouldDestroy;
    public float duration = -1f;

    void OnEnable()
    {
        if (particle == null)
            particle = GetComponent<ParticleSystem>();

        // Without a ParticleSystem no timer starts; a duration of -1 means the system's own
        // duration is used.
        if (particle != null)
            StartCoroutine(DisableObject(duration != -1f ? duration : particle.duration));
    }


    IEnumerator DisableObject(float duration)
    {
        yield return new WaitForSeconds(duration);

        if (!shouldDestroy)
            gameObject.SetActive(false);
        else
            Destroy(gameObject);
    }
}
