/*
 * A foliage detail whose startup is exactly the DetailBase one.
 */
using UnityEngine;

public class DetailGreenFoliage : DetailBase {
    public override void Start() {
        base.Start();
    }
}
