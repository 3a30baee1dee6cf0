/*
 * Moves the object back and forth forever between its starting local position and moveTo, using
 * speed as the length of each leg in seconds.
 */
using UnityEngine;
using System.Collections;
public class SlowPan : MonoBehaviour {

    public Vector3 moveTo;
    public float speed = 10f;

	void Start () 
    {
        StartCoroutine(StartMotion());
	}

    IEnumerator StartMotion()
    {
        Vector3 startAt = transform.localPosition;
        while (true)
        {//infinite loop
            yield return StartCoroutine(MoveObject(startAt, moveTo, speed));
            yield return StartCoroutine(MoveObject(moveTo, startAt, speed));
        }
    }

    IEnumerator MoveObject(Vector3 startPos, Vector3 endPos, float time) 
    { 
        // rate = 1 / time; with speed 10, i grows by 0.1 per second, so each leg takes 10 s.
        var i= 0.0f; var rate= 1.0f/time;
        while (i < 1.0f) 
        {
            i += Time.deltaTime *rate; 
            // Vector3.Slerp clamps i to 1, so the leg ends exactly at endPos; it blends angle and
            // length around the parent's origin, so the path arcs instead of running straight.
            transform.localPosition = Vector3.Slerp(startPos, endPos, i); yield return null;
        }
    }
}
