/*
 * Spreads one marker line per value in tracker.stars[2] evenly across this rect's width. Lines are
 * rebuilt on enable, on Start, and when a level load completes, and each rebuild first destroys
 * the previous lines.
 */
using UnityEngine;

public class StarBarLineHolder : MonoBehaviour {

    public GameObject LinePrefab;

    float width;

    System.Collections.Generic.List<GameObject> lines = new System.Collections.Generic.List<GameObject>();

    void OnEnable() {
        // Subscribed in OnEnable and removed in OnDisable, so disabled holders do not rebuild on
        // level loads.
        SystemEvents.levelLoadEvent += HandleLevelLoadEvent;

        UpdateLines();
    }

    void OnDisable() {
        SystemEvents.levelLoadEvent -= HandleLevelLoadEvent;
    }

    void Start() {
		// On first enable OnEnable runs before Start, so the first rebuild sees width 0 and stacks
		// lines at x 0. Start then rebuilds with the real width.
		width = GetComponent<RectTransform>().rect.width;
		UpdateLines();
    }

	void HandleLevelLoadEvent ( SystemEvents.LevelLoadEventType type, string name) {
		if(type == SystemEvents.LevelLoadEventType.Completed) {
            UpdateLines();
        }
	}

    public void UpdateLines() {

        ClearLines();

        int numStars = TrackingManager.tracker.stars[2];

        for(int i = 0; i < numStars; ++i) {
            GameObject line = Instantiate(LinePrefab);
            RectTransform lineTR = line.GetComponent<RectTransform>();
            lineTR.SetParent(transform);
            lineTR.localScale = Vector3.one;

			// Horizontal offsets are kept and vertical offsets are zeroed, fitting the line to its
			// anchors at top and bottom.
			lineTR.offsetMin = new Vector2(lineTR.offsetMin.x, 0f);
            lineTR.offsetMax = new Vector2(lineTR.offsetMax.x, 0f);

            // Positions divide the width into numStars+1 equal gaps; for 3 lines t is 0.25, 0.5
            // and 0.75.
            float t = (i + 1f) / (numStars + 1f);
            float xPos = width * t;
            lineTR.transform.localPosition = new Vector3(xPos, 0f, 0f);

            lines.Add(line);
        }
    }

    void ClearLines() {
        if(lines.Count > 0) {
            foreach(GameObject go in lines) {
                Destroy(go);
            }
            lines.Clear();
        }
    }
}
