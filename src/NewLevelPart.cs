/*
 * Toggles the top plate group; calling ShowTopPlate with no argument hides it.
 */
using UnityEngine;

public class NewLevelPart : MonoBehaviour
{
    public GameObject topPlateGroup;

    // Use this for initialization
    void Start()
    {

    }

    public void ShowTopPlate(bool show = false)
    {
        topPlateGroup.SetActive(show);
    }
}
