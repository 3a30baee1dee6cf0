using UnityEngine;

/// <summary>
/// Marks a wall side of a room in the editor and finds its room from the parent hierarchy.
/// </summary>
public class EditorWall : MonoBehaviour {

    public RoomData.Wall direction;

    private Room room;

    void Start() {
        room = GetComponentInParent<Room>();
    }

    public Room GetRoom() {
        return room;
    }
}
