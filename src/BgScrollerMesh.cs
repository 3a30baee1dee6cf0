/*
 * Scrolls this object left from its starting local position at scrollSpeed times a global
 * multiplier, wrapping every tileSize units so a tiled background loops.
 */
using UnityEngine;

public class BgScrollerMesh : MonoBehaviour {

	public bool isEnabled = true;
	
    public float scrollSpeed;
    public float tileSize;

    private Vector3 startPosition;

	Transform TR;
	GameObject GO;

	float scrollSpeedMultiplier;

    void Start ()
    {
		TR = transform;
		GO = gameObject;

        startPosition = TR.localPosition;

		// Read once here, so later changes to the global multiplier don't reach an already started
		// scroller.
		scrollSpeedMultiplier = Defines.bgScrollSpeedMultiplier;
    }

    void Update ()
    {
		if (GO.activeInHierarchy && isEnabled) {

			// Repeat keeps the offset in [0, tileSize): with speed 2, multiplier 1 and tileSize
			// 10, at time 6 the offset is 12, wrapped to 2.
			float newPosition = Mathf.Repeat (Time.time * (scrollSpeed * scrollSpeedMultiplier), tileSize);
			TR.localPosition = startPosition + Vector3.left * newPosition;
		}
    }
}
