/*
 * Hides the exit's cube and door objects on request.
 */
using UnityEngine;

public class ItemExitAnimation : MonoBehaviour {

    public GameObject cube;
    public GameObject doors;

    public void DisableObsoleteItems() {
        cube.SetActive(false);
        doors.SetActive(false);
    }
}
