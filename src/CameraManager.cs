/*
 * Frames the whole room grid in the camera. On level creation or load completion it snaps the
 * camera into place; on an orientation change it tweens there. The level's bounds come from the
 * room manager's width and height in rooms. The camera is then placed on the negative Z side at
 * the distance where the bounds fit either vertically or horizontally, whichever limit the level
 * hits first for the current aspect.
 */
using UnityEngine;
using DG.Tweening;

public class CameraManager : MonoBehaviour
{
    public LevelManager levelManager;
    public float edgePadding = 1f;

    private Camera mainCamera;
    private Vector3 cameraPosition;

    private void Awake()
    {
        mainCamera = GetComponent<Camera>();

        if (levelManager == null)
        {
            // Falls back to a scene search when no reference was assigned.
            levelManager = FindObjectOfType<LevelManager>();
        }
    }

    private void OnEnable()
    {
        SystemEvents.levelLoadEvent += OnLevelLoad;
        SystemEvents.orientationChangeEvent += OnOrientationChange;
    }

    private void OnDisable()
    {
        SystemEvents.levelLoadEvent -= OnLevelLoad;
        SystemEvents.orientationChangeEvent -= OnOrientationChange;
    }

    void OnLevelLoad(SystemEvents.LevelLoadEventType type, string name)
    {
        switch(type)
        {
            case SystemEvents.LevelLoadEventType.Completed:
            case SystemEvents.LevelLoadEventType.Created:
                // Only Created and Completed reframe; any other load event type leaves the camera
                // alone.
                ZoomToBounds(GetLevelBounds());
                break;
        }
    }

    void OnOrientationChange(DeviceOrientation orientation)
    {
        ZoomToBounds(GetLevelBounds(), true);
    }

    Bounds GetLevelBounds()
    {
        int levelWidth = levelManager.roomManager.width;
        int levelHeight = levelManager.roomManager.height;
        float levelRoomSize = Room.roomSize + Room.roomPadding;
        // The center sits halfway across the room steps; e.g. width 3 with a room step of 2 puts
        // center x at 2.
        Vector3 centerLevel = new Vector3((levelWidth - 1) * (levelRoomSize / 2f), (levelHeight - 1) * (levelRoomSize / 2f), levelRoomSize / 2f);
        // Example: width 3, room step 2, padding 0.5 and edgePadding 1 give a bounds width of 3 *
        // 2 - 0.5 + 1 = 6.5.
        Vector3 sizeLevel = new Vector3(levelWidth * levelRoomSize - Room.roomPadding + edgePadding, levelHeight * levelRoomSize - Room.roomPadding + edgePadding, -Room.roomSize);
        return new Bounds(centerLevel, sizeLevel);
    }

    Vector3 FitVertically(Bounds objectBounds)
    {
        // formula: d = (h * 0.5f) / tan (fov * 0.5f)
        float dy = (objectBounds.extents.y / Mathf.Tan(mainCamera.fieldOfView * 0.5f * Mathf.Deg2Rad)) + (Room.roomSize / 2);
        return new Vector3(objectBounds.center.x, objectBounds.center.y, -dy);
    }

    Vector3 FitHorizontally(Bounds objectBounds)
    {
        float vFovInRads = mainCamera.fieldOfView * Mathf.Deg2Rad;
        // Converts the vertical FOV to horizontal through the aspect ratio; 60 degrees at 16:9
        // gives about 91.5 degrees.
        float hFovInRads = 2 * Mathf.Atan(Mathf.Tan(vFovInRads / 2) * mainCamera.aspect);
        float hFovInDeg = hFovInRads * Mathf.Rad2Deg;
        // formula: d = (h * 0.5f) / tan (fov * 0.5f)
        float dx = (objectBounds.extents.x / Mathf.Tan(hFovInDeg * 0.5f * Mathf.Deg2Rad)) + (Room.roomSize / 2f);
        return new Vector3(objectBounds.center.x, objectBounds.center.y, -dx);
    }

    Rect GetScreenSize(Bounds objectBounds)
    {
        Vector3 minScreen = mainCamera.WorldToScreenPoint(new Vector3(objectBounds.min.x, objectBounds.min.y, 0));
        Vector3 maxScreen = mainCamera.WorldToScreenPoint(new Vector3(objectBounds.max.x, objectBounds.min.y, 0));
        return new Rect(minScreen.x, minScreen.y - maxScreen.y, maxScreen.x - minScreen.x, Screen.height - minScreen.y);
    }

    public void ZoomToBounds(Bounds objectBounds, bool animated = false)
    {
        // An animated zoom glides from where the camera stands.
        if (!animated)
            mainCamera.transform.position = new Vector3(0, 0, -2);

        // The fit is chosen by the level's shape against the screen's aspect: in landscape a level
        // of exactly the screen's shape uses the vertical fit; in portrait it uses the horizontal
        // fit.
        if (Screen.width > Screen.height)
        {
            // Example: aspect 16:9 with half-height 4 fits vertically for any half-width up to
            // about 7.11; wider levels fit horizontally.
            if (objectBounds.extents.x <= objectBounds.extents.y * mainCamera.aspect)
            {
                // vertical fit
                cameraPosition = FitVertically(objectBounds);
            }
            else
            {
                // horizontal fit
                cameraPosition = FitHorizontally(objectBounds);
            }
        }
        else
        {
            if (objectBounds.extents.x < objectBounds.extents.y * mainCamera.aspect)
            {
                // vertical fit
                cameraPosition = FitVertically(objectBounds);
            }
            else
            {
                // horizontal fit
                cameraPosition = FitHorizontally(objectBounds);
            }
        }

        if (animated)
        {
            // The 0.2 second tween moves the camera to the new fit position.
            mainCamera.transform.DOMove(cameraPosition, 0.2f);
        }
        else
        {
            mainCamera.transform.position = cameraPosition;
        }
    }
}
