/*
 * Scales this RectTransform to the screen height while keeping its aspect ratio, then places the
 * child image one full width to its left. It then scrolls both right, wrapping after one width, so
 * the child always covers the gap the parent leaves.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgScrollerUI : MonoBehaviour {

    public float scrollSpeed;
    public RectTransform childImage;

    float tileSizeZ;

    Vector3 startPosition;

    Transform TR;
    GameObject GO;

	// Use this for initialization
	void Start () {

        TR = transform;
        GO = gameObject;

        Vector2 screenSize = new Vector2(Screen.width, Screen.height);

        RectTransform tr = GetComponent<RectTransform>();

        Vector2 canvasSize = tr.sizeDelta;

        // A canvas of 800x600 on a screen 1200 pixels high gives scale 2, a 1600x1200 size and a
        // 1600-unit wrap distance.
        float scale = screenSize.y / canvasSize.y;

        Vector2 newCanvasSize = canvasSize * scale;

        tr.sizeDelta = newCanvasSize;

        tileSizeZ = newCanvasSize.x;

        childImage.sizeDelta = newCanvasSize;

        // Sitting exactly one width to the left, the child fills the space the parent vacates as
        // it moves right.
        childImage.localPosition = new Vector3 (-(newCanvasSize.x), 0, 0);

        startPosition = TR.localPosition;
    }
	
	// Update is called once per frame
	void Update () {

        if(GO.activeInHierarchy) {
            float newPosition = Mathf.Repeat(Time.time * scrollSpeed, tileSizeZ);
            TR.localPosition = startPosition + Vector3.right * newPosition;
        }
    }
}
