/*
 * Keeps the engine quality level and the static qualityState in step with a saved preference.
 * Awake reads the stored level, defaulting to 2, and passes the result to SetQuality, which only
 * ever picks level 0 or 2 and saves that choice when it differs from the current level.
 */
using UnityEngine;

public class QualityManager : MonoBehaviour
{
    public enum QualityState
    {
        low = 0,
        medium = 1,
        high = 2
    }

    public static QualityState qualityState = QualityState.high;

    private void Awake()
    {
        // Any stored value other than 2, medium's 1 included, loads as low.
        if (PlayerPrefs.GetInt("Quality", 2) == 2)
            SetQuality(true);
        else
            SetQuality(false);
    }

    private void ChangeQuality()
    {
        int currentQuality = QualitySettings.GetQualityLevel();
        // Enum values double as quality level indices, so medium maps to level 1.
        int newQuality = (int) qualityState;
        Debug.Log("currentQuality : " + currentQuality + " newQuality : " + newQuality);
        if (newQuality != currentQuality)
        {
            QualitySettings.SetQualityLevel(newQuality, true);
        }
    }

    public static void SetQuality(bool high)
    {
        int currentQuality = QualitySettings.GetQualityLevel();
        // Only quality levels 0 and 2 are ever chosen here, and the state follows them; the
        // preference is written only when the level actually changes.
        int newQuality = high ? 2 : 0;
        qualityState = (QualityState) newQuality;
        if (newQuality != currentQuality)
        {
            QualitySettings.SetQualityLevel(newQuality);
            PlayerPrefs.SetInt("Quality", newQuality);
        }
    }
}
