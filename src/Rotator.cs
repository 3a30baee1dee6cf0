/*
 * Spins the object at speed degrees per second on each axis while it is active.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public Vector3 speed;

    private Transform tr;
    private GameObject go;

    void Start()
    {
        tr = transform;
        go = gameObject;
    }

    void Update()
    {
        if(go.activeInHierarchy)
            tr.Rotate(speed * Time.deltaTime);
    }
}
