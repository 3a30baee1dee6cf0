/*
 * On Awake, removes this object when it is turned off for the current QualityManager state, either
 * destroying it or only deactivating it according to destroy.
 */
using UnityEngine;

public class QualityEnabler : MonoBehaviour
{
    public bool enabledOnLow = true;
    public bool enabledOnMedium = true;
    public bool enabledOnHigh = true;
    public bool destroy = true;

    void Awake()
    {
        var state = QualityManager.qualityState;
        var setInactive = false;

        // A state other than low, medium or high leaves the object untouched.
        if (state == QualityManager.QualityState.low && !enabledOnLow) setInactive = true;
        else if (state == QualityManager.QualityState.medium && !enabledOnMedium) setInactive = true;
        else if (state == QualityManager.QualityState.high && !enabledOnHigh) setInactive = true;

        if (setInactive)
        {
            if (destroy) Destroy(gameObject);
            else gameObject.SetActive(false);
        }
    }
}
