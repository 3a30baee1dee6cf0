/*
 * Every 5 to 10 seconds, fires the Start trigger on one randomly chosen wind animator, for as long
 * as enableWind is true.
 */
using UnityEngine;
using System.Collections;

public class WindTrigger : MonoBehaviour {

    public Animator[] WindAnimators;
    public bool enableWind = true;

    void Awake()
    {
        Debug.Log("WindAnimations awake");
        // The first trigger comes only after the first wait, so the resets below run before it.
        StartCoroutine(TriggerCoroutine());

        foreach (Animator a in WindAnimators)
        {
            a.ResetTrigger("Start");
        }
    }


    IEnumerator TriggerCoroutine()
    {
        while (enableWind)
        {
            yield return new WaitForSeconds(Random.Range(5f, 10f));

            // WindAnimators must hold at least one animator.
            Animator anim = WindAnimators[Random.Range(0, WindAnimators.Length)];
            // Resetting first clears any trigger still queued from an earlier pick.
            anim.ResetTrigger("Start");
            anim.SetTrigger("Start");
        }
    }

}
