/*
 * On Start, uses its transform's instance id as unique id and moves to the saved offset.
 */
using UnityEngine;

public class ItemCollectible : ItemBase {

    void Start() {
        UniqueId = transform.GetInstanceID();

        transform.localPosition = positionOffset;
    }

    public Vector3 GetScreenPoint() {
        return Camera.main.WorldToScreenPoint(transform.position);
    }
}
