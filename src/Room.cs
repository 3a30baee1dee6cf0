/*
 * Drives one square cell of a sliding grid puzzle: it builds the cell's four walls, back and front
 * panels, items and details from a RoomData, and turns drag, undo, wrap, intro and exit events
 * into DOTween moves of the cell. The data object is the shared state: item, detail, wall and
 * position edits go to both the spawned objects and `data`, so the two stay in step. Connection
 * flooding starts only at the room that holds the character, spreads through open wall pairs and
 * matching teleporters, and lights the inner wall material of every room it reaches. Rooms talk to
 * each other only through the static event hubs and RoomManager lookups.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

public class Room : MonoBehaviour
{
    /// <summary>
    /// Grid pitch is roomSize + roomPadding = 1.08 world units, so cell (col 2, row 1) sits at
    /// (2.16, 1.08, 0); all position math below uses this pitch.
    /// </summary>
    public static float roomSize = 1f;
    public static float roomPadding = .08f;

    public RoomPos roomPosTemp; // temporary storage for inspecting purposes
    [HideInInspector] public RoomData data;
    [HideInInspector] public RoomManager roomManager;

    /// <summary>
    /// Filled by UpdateConnections and emptied by OnClearconnectionsEvent; GetConnections hands out
    /// this same list, not a copy.
    /// </summary>
    [HideInInspector] public List<RoomConnection> connections = new List<RoomConnection>();
    [HideInInspector] public bool hasCharacter;
    /// <summary>
    /// Visited flag for the connection flood; it is set before neighbours are walked, so mutual
    /// recursion between two rooms stops after one visit each.
    /// </summary>
    [HideInInspector] public bool connectionsChecked;
    [HideInInspector] public bool hasCollectible;
    /// <summary>
    /// Half range, in degrees, of the random tilt SetAmbientMovement puts on the holder; the
    /// default of 2 gives each axis a value in [-2, 2].
    /// </summary>
    public float rotationVelocity = 2f;

    public Transform holder;
    public GameObject wallPrefab;
    public GameObject itemPrefab;
    public GameObject detailPrefab;
    public GameObject characterPrefab;
    public GameObject levelExitSwirlPrefab;
    public GameObject frontWall;

    public GameObject[] editorWalls;

    private Wall leftWall;
    private Wall rightWall;
    private Wall bottomWall;
    private Wall topWall;

    public GameObject staticBackWall;
    public GameObject[] staticObjects;

    private List<Item>      items   = new List<Item>();
    private List<Detail>    details = new List<Detail>();

    public Material innerWallMaterial;
    /// <summary>
    /// Per-room copy of the shared material, so that the color tweens in IsConnected light or dim
    /// only this room; OnDestroy destroys it.
    /// </summary>
    private Material innerWallMaterialInstance;

    public Color innerWallDarkColor;

    private BoxCollider boxCollider;

    public AnimationCurve showFinalPosCurve;

    /// <summary>
    /// The offset from the last Move call and the sign (+1, -1 or 0) of the last sway direction,
    /// used to fire a sway event only when the drag changes direction; ClearMoveData resets both
    /// once a move settles.
    /// </summary>
    private Vector2 lastMoveOffset = Vector2.zero;
    private int lastDirection = 0;

    /// <summary>
    /// Set only when the Show intro sequence finishes; until then a character arriving in this room
    /// gets no bounce tween.
    /// </summary>
    private bool shown;
    public RoomSoundHandler roomSound;

    private CharacterEnterWorldFX charEnterFX;

    /// <summary>
    /// Each listener added here is removed in OnDisable, so a disabled or destroyed room stops
    /// reacting to drags, state changes and connection rebuilds.
    /// </summary>
    void OnEnable()
    {
        InputEvents.dragEvent += HandleOnDragEvent;
        InputEvents.undoDragEvent += HandleUndoDragEvent;
        GameEvents.onCharacterMoveEvent += HandleOnCharacterMoveEvent;
        GameEvents.gameStateEvent += GameStateChanged;
        SystemEvents.levelLoadEvent += HandleLevelLoadEvent;
        GameEvents.rebuildConnectionsEvent += OnRebuildConnectionsEvent;
        GameEvents.clearConnectionsEvent += OnClearconnectionsEvent;

        // Set the main collision
        if (boxCollider == null)
        {
            boxCollider = GetComponent<BoxCollider>();
        }
    }

    void OnDisable()
    {
        InputEvents.dragEvent -= HandleOnDragEvent;
        InputEvents.undoDragEvent -= HandleUndoDragEvent;

        GameEvents.onCharacterMoveEvent -= HandleOnCharacterMoveEvent;
        GameEvents.gameStateEvent -= GameStateChanged;
        SystemEvents.levelLoadEvent -= HandleLevelLoadEvent;
        GameEvents.rebuildConnectionsEvent -= OnRebuildConnectionsEvent;
        GameEvents.clearConnectionsEvent -= OnClearconnectionsEvent;
    }

    /// <summary>
    /// The material is copied before SetInnerWall runs, so the static objects get the per-room
    /// instance rather than the shared asset; Build and AddItem later hand the same instance to
    /// walls and items.
    /// </summary>
    void Awake ()
    {
        if (roomSound == null)
        {
            roomSound = GetComponent<RoomSoundHandler>();
        }
        // Set innerWall material instance
        innerWallMaterialInstance = Instantiate(innerWallMaterial);
        // The field is replaced by the copy, so every later use of innerWallMaterial in this class
        // (walls, items, tweens) refers to this room's instance.
        innerWallMaterial = innerWallMaterialInstance;
        // Emission starts black; only the base color is tweened later by IsConnected.
        innerWallMaterial.SetColor("_EmissionColor", Color.black);
        SetInnerWall();
    }

    /// <summary>
    /// Swaps only the material slots whose name contains "innerWall_mat" on each static object and
    /// keeps the other slots, so a renderer with slots [frame, innerWall_mat] ends up as [frame,
    /// instance].
    /// </summary>
    void SetInnerWall()
    {
        foreach (GameObject go in staticObjects)
        {
            Renderer rend = go.GetComponent<Renderer>();
            if (rend == null)
            {
                Debug.Log("Couldn't find renderer : " + go.name);
                continue;
            }

            bool hasInnerWallMat = false;

            // sharedMaterials is read so that the check itself does not instantiate per-renderer
            // copies; the array is written back through materials only when a match was found.
            int numMat = rend.sharedMaterials.Length;

            Material[] replaceMats = new Material[numMat];
            for (int j = 0; j < numMat; j++ )
            {
                Material mat = rend.sharedMaterials[j];
                if (mat.name.Contains("innerWall_mat"))
                {
                    hasInnerWallMat = true;
                    replaceMats[j] = innerWallMaterial;
                }else{
                    replaceMats[j] = mat;
                }
            }

            if (hasInnerWallMat)
            {
                rend.materials = replaceMats;
            }
        }
    }

    //-------- Event Handlers ------//

    void HandleUndoDragEvent()
    {
        // Undo snaps without flick rounding and without raising row or column moved events, and
        // passes isUndo so SetPosition skips its chime on a wrap.
        SnapToPosition(false, false, true);
    }

    /// <summary>
    /// The target argument is not checked, so every enabled room that has a roomManager reacts to
    /// each drag event, not just the dragged one.
    /// </summary>
    void HandleOnDragEvent(Room target, bool isDragging = false, bool flicked = false)
    {
        if (roomManager == null)
        {
            return;
        }
        // Releasing a drag snaps the room to the nearest cell, with a flick pushing it one cell
        // over (see SnapToPosition).
        if (!isDragging)
        {
            SnapToPosition(flicked);

        }
        else
        {
            // While a drag is still going, any running tween on the transform jumps to its end, so
            // a snap or wrap tween does not fight the drag's direct position writes.
            transform.DOComplete();
        }
    }

    /// <summary>
    /// Every room gets every move event, so this both sets the flag on the target room and clears
    /// it on all other rooms, which keeps at most one room marked as holding the character.
    /// </summary>
    void HandleOnCharacterMoveEvent(Room room)
    {
        if (room == this)
        {
            hasCharacter = true;
            if (shown)
            {
                Sequence s = DOTween.Sequence();
                s.AppendCallback(PlayBounceSFX);
                s.AppendInterval(.05f);
                // Bounce of the holder only: it rises to z .15 in .1 s, then falls back to z 0 in
                // .2 s after a .05 s pause; the room transform itself is not moved.
                s.Append(holder.DOMoveZ(.15f, .1f).SetEase(Ease.InCirc));
                s.Append(holder.DOMoveZ(0f, .2f).SetEase(Ease.OutCirc));
                SoundManager.PlayChime();
            }
        }
        else
        {
            hasCharacter = false;
        }
    }

    void PlayBounceSFX()
    {
        SoundManager.LogAudioTriggered("Room Character bounce");
    }

    //-------- Event Interaction ------//

    public void TriggerItemInteraction(Item item)
    {
        // Items of type None and SpawnPoint raise no proximity event; every other type forwards
        // its type, id and unique id.
        if (item == null)
        {
            return;
        }
        if (item.Type != ItemData.Type.None && item.Type != ItemData.Type.SpawnPoint)
        {
            GameEvents.ProximityTriggerEvent(item.Type, item.Id, item.UniqueId);
        }
    }

    //-------- Build/Destroy ------//


    public IEnumerator Build(RoomData roomData)
    {
        // Runs as a coroutine and yields at the end of a frame after the side walls, after the top
        // and bottom walls, and after each item and detail, so the caller must start it with
        // StartCoroutine and a large room spreads its setup over several frames.
        this.data = roomData;
        
        // Create walls
        GameObject leftWallGo = Instantiate(wallPrefab, transform.position, Quaternion.Euler(0, 0, 180));
        // Each wall is the same prefab turned about z (180 left, 0 right, 90 top, 270 bottom) and
        // parented to the holder, so the holder's tilt and bounce move all four.
        leftWallGo.transform.SetParent(holder);
        leftWallGo.name = "Left";
        leftWall = leftWallGo.GetComponent<Wall>();
        leftWall.innerWallMat = innerWallMaterial;
        leftWall.SetData(data.leftWallData);
        leftWall.direction = RoomData.Wall.Left;

        GameObject rightWallGo = Instantiate(wallPrefab, transform.position, Quaternion.Euler(0, 0, 0));
        rightWallGo.transform.SetParent(holder);
        rightWallGo.name = "Right";
        rightWall = rightWallGo.GetComponent<Wall>();
        rightWall.innerWallMat = innerWallMaterial;
        rightWall.SetData(data.rightWallData);
        rightWall.direction = RoomData.Wall.Right;

        yield return new WaitForEndOfFrame();

        GameObject topWallGo = Instantiate(wallPrefab, transform.position, Quaternion.Euler(0, 0, 90));
        topWallGo.transform.SetParent(holder);
        topWallGo.name = "Top";
        topWall = topWallGo.GetComponent<Wall>();
        topWall.innerWallMat = innerWallMaterial;
        topWall.SetData(data.topWallData);
        topWall.direction = RoomData.Wall.Top;

        GameObject bottomWallGo = Instantiate(wallPrefab, transform.position, Quaternion.Euler(0, 0, 270));
        bottomWallGo.transform.SetParent(holder);
        bottomWallGo.name = "Bottom";
        bottomWall = bottomWallGo.GetComponent<Wall>();
        bottomWall.innerWallMat = innerWallMaterial;
        bottomWall.SetData(data.bottomWallData);
        bottomWall.direction = RoomData.Wall.Bottom;

        yield return new WaitForEndOfFrame();
        
        UVHelper backWallUvHelper = staticBackWall.GetComponent<UVHelper>();
        Vector2 backWallUvOffset = backWallUvHelper.offset;

        int backWallVariation = data.backWallData.variation;
        // A variation of -1 means "pick one": Random.Range with ints gives 0 to 3, and the x
        // offset becomes variation * .25, for example 2 gives 0.5.
        if (backWallVariation == -1) { backWallVariation = Random.Range(0, 4); }

        backWallUvOffset.x = backWallVariation * .25f;
        backWallUvHelper.offset = backWallUvOffset;
        backWallUvHelper.Refresh();

        if (data.frontWallData != null)
        {
            UVHelper frontWallUvHelper = frontWall.GetComponent<UVHelper>();
            int frontWallVariation = data.frontWallData.variation;
            if (frontWallVariation == -1) { frontWallVariation = Random.Range(0, 11); }

            // Maps the variation onto offset columns and rows of .25: variation 6 gives x = .25 *
            // (6 % 4) = 0.5 and y = -.25 * (floor(1.5) % 4) = -0.25; a random pick is 0 to 10
            // because the int upper bound is exclusive.
            frontWallUvHelper.offset = new Vector2(.25f * (frontWallVariation % 4), -.25f * (Mathf.Floor(frontWallVariation * .25f) % 4));
            frontWallUvHelper.Refresh();
        }
        else
        {
            // With no stored front wall data, a variation is only chosen when the room qualifies
            // for a front wall; its visibility itself is set later by UpdateFrontWallVisibility.
            if (ShouldShowFrontWall())
            {
                int frontWallVariation = Random.Range(0, 11);
                UVHelper frontWallUvHelper = frontWall.GetComponent<UVHelper>();
                frontWallUvHelper.offset = new Vector2(.25f * (frontWallVariation % 4), -.25f * (Mathf.Floor(frontWallVariation * .25f) % 4));
                frontWallUvHelper.Refresh();
            }
        }

        // Copies are walked, since an item or detail of type None clears the room's lists.
        foreach (ItemData itemData in data.itemData.ToArray())
        {
            this.AddItem(itemData);
            yield return new WaitForEndOfFrame();
        }

        if (data.detailData != null){
            foreach (DetailData detailData in data.detailData.ToArray())
            {
                this.AddDetail(detailData);
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// gameObject is checked first, then the object is destroyed through Unity's Object.Destroy,
    /// which removes it at the end of the current frame.
    /// </summary>
    public void Destroy()
    {
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    //-------- Item ------//

    public void AddItem(ItemData itemData, bool fromEditor = false)
    {
        // A None item acts as a reset: every item is destroyed, a spawned character is removed
        // when this room holds it, both the stored item list and the live list are cleared, and
        // the static back wall comes back.
        if (itemData.type == ItemData.Type.None)
        {
            Debug.LogWarning("Item.type = none");
            foreach (Item i in items)
            {
                if (i.Type == ItemData.Type.SpawnPoint && hasCharacter)
                {
                    Destroy( GameObject.FindObjectOfType<Character>().gameObject );
                    hasCharacter = false;
                }
                i.Destroy();
            }
            data.itemData.Clear();
            items.Clear();
            staticBackWall.SetActive(true);
            return;
        }

        // At most one item per type is kept in a room; a second item of the same type is logged
        // and dropped, and it is not removed from data.itemData.
        if (GetItem(itemData.type) != null)
        {
            Debug.LogWarning( "Found duplicate item of type: " + itemData.type + " in " + this );

            return;
        }

        GameObject itemGo = Instantiate(itemPrefab, transform.position, Quaternion.identity);
        Transform itemTr = itemGo.transform;
        itemGo.transform.SetParent(holder);
        // Scale, rotation and position are reset after parenting, so the item takes the holder's
        // frame rather than its world placement.
        itemTr.localScale = Vector3.one;
        itemTr.localEulerAngles = Vector3.zero;
        itemTr.localPosition = Vector3.zero;

        itemGo.name = "Item (" + itemData.type + ")";
        Item item = itemGo.GetComponent<Item>();
        item.SetData(itemData, this);
        item.SetInnerWallMaterial(innerWallMaterial);

        // A spawn point also creates the character here; it is shown at once only for editor adds,
        // and the spawn event tells listeners which room holds it.
        if (item.Type == ItemData.Type.SpawnPoint)
        {
            GameObject charaGo = Instantiate(characterPrefab, transform.position, Quaternion.identity);
            Character chara = charaGo.GetComponent<Character>();
            chara.roomManager = roomManager;
            if (fromEditor) { chara.Show(); }

            GameEvents.CharacterSpawnEvent(this);
        }
        else if (item.Type == ItemData.Type.Collectible)
        {
            // hasCollectible is only ever set here and is never cleared in this class, even when
            // the collectible is removed.
            hasCollectible = true;
        }
        else
        {
            // Any other type except PowerCore hides the static back wall; RemoveItem later shows
            // it again for those same types.
            if (item.Type != ItemData.Type.PowerCore && item.Type != ItemData.Type.Collectible)
            {
                staticBackWall.SetActive(false);
            }
        }

        // The Item is added to the live list last, so GetItem inside the branches above does not
        // yet see it.
        items.Add(item);
    }

    public void AddItemData(ItemData itemData)
    {
        // Editor path: duplicates are rejected before anything is written, so data.itemData gets
        // no duplicate entry.
        if (GetItem(itemData.type) != null)
        {
            return;
        }
        // Only one spawn point may exist, so remove any existing ones first
        if (itemData.type == ItemData.Type.SpawnPoint)
        {
            // The spawn point is unique across the whole grid: every room holding one is asked to
            // remove it before this one is added, which also destroys its character.
            Item[] _spawnPoints = roomManager.GetItemsOfType(ItemData.Type.SpawnPoint);
            if (_spawnPoints.Length > 0)
            {
                foreach (Item t in _spawnPoints)
                {
                        t.Parent.RemoveItem(ItemData.Type.SpawnPoint);
                    }
            }
        }
         // The data entry is added before AddItem runs, so a None item here is added to the list
         // and then cleared together with it.
         data.itemData.Add(itemData);
        AddItem(itemData, true);
    }

    public void RemoveItem(ItemData.Type type)
    {
        // Looks up the first item of the given type; asking for a type the room lacks does
        // nothing.
        Item itemToRemove = GetItem(type);
        if (itemToRemove == null)
        {
            return;
        }

        // Mirrors AddItem: PowerCore and SpawnPoint never hid the back wall, so only other types
        // bring it back on removal.
        if (type != ItemData.Type.PowerCore && type != ItemData.Type.SpawnPoint)
        {
            staticBackWall.SetActive(true);
        }
        // Removing the spawn point also removes the character, but only when this room currently
        // holds it.
        if (type == ItemData.Type.SpawnPoint && hasCharacter)
        {
            Destroy(GameObject.FindObjectOfType<Character>().gameObject);
            hasCharacter = false;
        }
        itemToRemove.Destroy();
        // The stored entry is removed through the data the Item reports back, so the ItemData list
        // and the live list shrink together.
        data.itemData.Remove( itemToRemove.GetItem().data );
        items.Remove(itemToRemove);
    }

    public Item GetItem(int index)
    {
        // No range check: an index outside 0 to items.Count - 1 throws.
        return items[index];
    }

    public Item GetItem(ItemData.Type type)
    {
        // Linear scan that returns the first match; since AddItem rejects duplicates, there is at
        // most one per type.
        foreach (Item i in items)
        {
            if (i.Type == type)
            {
                return i;
            }
        }

        return null;
    }

    public Item[] GetItems()
    {
        return items.ToArray();
    }

    public Vector3 GetCollectiblePosition()
    {
        // Falls back to Vector3.zero when the room has no collectible; the cast assumes the
        // collectible item's inner object is an ItemCollectible.
        Item i = GetItem(ItemData.Type.Collectible);
        if (i != null)
        {
            return ((ItemCollectible)i.GetItem()).GetScreenPoint();
        }
        return Vector3.zero;
    }

    //-------- Details ------//

    public void AddDetail(DetailData detailData)
    {
        // Same reset as for items: a None detail clears every detail and the stored detail list.
        if (detailData.type == DetailData.Type.None)
        {
            Debug.LogWarning("detail.type = none");
            foreach (Detail i in details)
            {
                i.Destroy();
            }
            data.detailData.Clear();
            details.Clear();
            return;
        }

        // One detail per type, as with items.
        if (GetDetail(detailData.type) != null)
        {
            Debug.LogWarning("Found duplicate detail of type: " + detailData.type + " in " + this);

            return;
        }

        GameObject detailGo = Instantiate(detailPrefab, transform.position, Quaternion.identity);
        detailGo.transform.SetParent(holder);
        detailGo.name = "Detail (" + detailData.type + ")";
        Detail detail = detailGo.GetComponent<Detail>();
        detail.SetData(detailData, this);
        // Unlike items, details keep the prefab's scale and rotation and are placed at the room's
        // world position before parenting.
        details.Add(detail);
    }

    public void AddDetailData(DetailData detailData)
    {

        // Editor path for details; the stored list is created on demand because rooms built
        // without details can have a null detailData.
        if (GetDetail(detailData.type) != null)
        {
            return;
        }

        if (this.data.detailData == null) {
            this.data.detailData = new List<DetailData>();
        }

        this.data.detailData.Add(detailData);
        AddDetail(detailData);
    }

    public void RemoveDetail(DetailData.Type type)
    {
        // Removes the live detail and its stored data entry; asking for a type that is not present
        // does nothing.
        Detail detailToRemove = GetDetail(type);
        if (detailToRemove == null)
        {
            return;
        }

        detailToRemove.Destroy();
        data.detailData.Remove(detailToRemove.GetDetail().data);
        details.Remove(detailToRemove);
    }

    public Detail GetDetail(int index)
    {
        return details[index];
    }

    public Detail GetDetail(DetailData.Type type)
    {
        foreach (Detail i in details)
        {
            if (i.Type == type)
            {
                return i;
            }
        }

        return null;
    }

    public Detail[] GetDetails()
    {
        return details.ToArray();
    }

    //-------- Wall ------//

    public void SetWallType(RoomData.Wall wall, WallData.Type type)
    {
        // A fresh WallData with only the type set replaces the stored one, so any other fields of
        // the old wall data are dropped.
        WallData data = new WallData();
        data.type = type;

        // Updates both the live wall and the matching field of the room's data; other directions,
        // such as Back, change nothing.
        switch (wall)
        {
            case RoomData.Wall.Left:
                leftWall.SetWallType(data);
                this.data.leftWallData = data;
                break;
                
            case RoomData.Wall.Right:
                rightWall.SetWallType(data);
                this.data.rightWallData = data;
                break;
                
            case RoomData.Wall.Top:
                topWall.SetWallType(data);
                this.data.topWallData = data;
                break;

            case RoomData.Wall.Bottom:
                bottomWall.SetWallType(data);
                this.data.bottomWallData = data;
                break;
        }
    }

    public Wall GetWall(RoomData.Wall wall)
    {
        // Back and any other value return null, since only four side walls are built.
        switch (wall)
        {
            case RoomData.Wall.Left:
                return leftWall;

            case RoomData.Wall.Right:
                return rightWall;

            case RoomData.Wall.Top:
                return topWall;

            case RoomData.Wall.Bottom:
                return bottomWall;
        }

        return null;
    }

    public Wall GetWall(int index)
    {
        // Casts straight to the enum, so the index must follow RoomData.Wall's numbering.
        return GetWall((RoomData.Wall)index );
    }

    public Wall[] GetWalls()
    {
        // Order is left, right, top, bottom; UpdateConnections walks this array.
        return new Wall[] {leftWall, rightWall, topWall, bottomWall};
    }

    //-------- Position ------//

    public void SetPosition(RoomPos actualPosition, RoomPos desiredPosition, float animTime = .2f, bool isUndo = false)
    {
        // The data position is written first, so the room's name, the moved event and later
        // neighbour lookups already see the new cell while the tween is still running.
        data.pos = actualPosition;
        roomPosTemp = data.pos;
        name = "Room (" + data.pos.col + ", " + data.pos.row + ")";
        // Example: cell (col 3, row 0) gives finalPos (3.24, 0, 0).
        Vector3 finalPos = new Vector3(data.pos.col * (roomSize + roomPadding), data.pos.row * (roomSize + roomPadding), 0);

        // A mismatch means SnapToPosition wrapped the room across an edge: desiredPosition is the
        // off-grid cell it was pushed to and actualPosition is the cell on the opposite side.
        if (!actualPosition.Equals(desiredPosition))
        {
            Vector3 desiredPos = new Vector3(desiredPosition.col * (roomSize + roomPadding), desiredPosition.row * (roomSize + roomPadding), 0);
            // The wrap path runs from the off-grid cell, pulls back to z -1 at the current x and
            // y, crosses at z -1 to the target, dips to z .1 just behind it, and settles at z 0;
            // Catmull-Rom smooths those five points over .5 s.
            Vector3 middlePos = new Vector3(transform.position.x, transform.position.y, -1f);
            Vector3 middlePos2 = new Vector3(finalPos.x, finalPos.y, -1f);
            Vector3 middlePos3 = finalPos + new Vector3(0, 0, .1f);

            Vector3[] path = new Vector3[] {desiredPos, middlePos, middlePos2, middlePos3, finalPos};

            // Move data is cleared in OnWrapMoveComplete, after the path ends, rather than here.
            transform.DOPath(path, 0.5f, PathType.CatmullRom, PathMode.Full3D, 3, Color.red).SetEase(Ease.InOutCirc).OnComplete(OnWrapMoveComplete);

            roomSound.Swish();
            // The holder tilt is tweened to a new random angle over the same .5 s as the wrap
            // path.
            SetAmbientMovement(true, .5f, Ease.InOutCirc);
            GameEvents.OnRoomWillWrapEvent();
            // The character wrap event fires only for the room holding the character, so the
            // character can follow its room across the edge.
            if (hasCharacter)
            {   
                GameEvents.TriggerCharacterWrapEvent();
            }

            if (!isUndo)
            {
                SoundManager.PlayChime();
            }
        }
        else
        {
           
            // Plain snap to the cell center over animTime with no event delay; the move data is
            // cleared at once.
            transform.DOMove(finalPos, animTime).SetEase(Ease.InOutCirc);
            ClearMoveData();
        }

        // Raised on both branches, before any tween has finished.
        GameEvents.OnRoomGotNewPosEvent(this, data.pos);
    }

    public void OnWrapMoveComplete()
    {
        // Fires the room move event only once the wrap path has finished, with true as its second
        // argument.
        GameEvents.OnRoomMoveEvent(this, true);
        ClearMoveData();
    }

    public void Show(RoomPos desiredPosition, int maxRows, int maxCols, int randOffset, bool firstRun)
    {
        // Unlike SetPosition, no moved event is raised; the cell is stored and the room flies in
        // from a spread-out point.
        data.pos = desiredPosition;
        roomPosTemp = data.pos;

        // Pushes rooms outward from the grid middle: with maxCols 4, column 0 gets -.75 and column
        // 3 gets +.75, so the first stop is a looser grid than the final one.
        float additionalOffset = desiredPosition.col * .5f - .25f * (maxCols - 1);
        float additionalOffset2 = desiredPosition.row * .5f - .25f * (maxRows - 1);

        // Random z between -1 and 3 gives each room its own depth on the first stop.
        Vector3 center = new Vector3(data.pos.col * (roomSize + roomPadding) + additionalOffset, data.pos.row * (roomSize + roomPadding) + additionalOffset2, Random.Range(-1f, 3f));

        float r = 12;
        // Random start tilt of up to 12 degrees on each axis; the later SetAmbientMovement call
        // tweens it back to a small tilt.
        Vector3 startRot = new Vector3(Random.Range(-r, r), Random.Range(-r, r), Random.Range(-r, r));
        holder.localEulerAngles = startRot;

        // Rows count down from the top, so the top row (row = maxRows - 1) gives 0 and starts
        // first.
        int rowsFromBottom = maxRows - 1 - desiredPosition.row;

        Sequence s = DOTween.Sequence();

        // On the first run every room waits an extra .25 s before its sequence starts.
        if (firstRun)
        {
            s.AppendInterval(.25f);
        }

        // Lower rows get a longer lead: with maxRows 4, row 0 adds .6 plus a random 0 to .2, and
        // the top row adds only the random part.
        float pathRandomOffset = Random.Range(0f, .2f) + ((maxRows - 1 - desiredPosition.row) * .2f);
        float delay = (.1f * rowsFromBottom) + pathRandomOffset;

        float time1 = .4f;
        float time2 = .45f;

        // The tilt is eased over the whole intro span; this callback runs at the start (after the
        // optional first-run wait), so it overlaps the moves.
        s.AppendCallback(() =>
       {
           SetAmbientMovement(true, time1 + time2 + delay + ((maxRows - 1 - desiredPosition.row) * .1f + time1 - delay), Ease.Linear);
       });

        // SetDelay on a tween inside a sequence delays that step, so the fly-in to the first stop
        // starts after delay and takes .4 s.
        s.Append(transform.DOMove(center, time1).SetDelay(delay).SetEase(Ease.OutQuart));

        // Waits so that rooms settle in step: for the top row, delay is the random r (0 to .2), so
        // the wait is .4 - r and the room's pause before settling is fixed at 0.4 s.
        s.AppendInterval((maxRows - 1 - desiredPosition.row) * .1f + time1 - delay);

        s.AppendCallback(TurnOnSFX);

        Vector3 endPos = new Vector3(data.pos.col * (roomSize + roomPadding), data.pos.row * (roomSize + roomPadding), 0);

        // The final settle to the real grid cell uses the inspector curve, then ShowComplete marks
        // the room as shown.
        s.Append(transform.DOMove(endPos, time2).SetEase(showFinalPosCurve));
        s.AppendCallback(ShowComplete);
    }

    void TurnOnSFX()
    {
        // Lifts the block on these two effect names once a room has reached its first stop.
        SoundManager.RemoveSfxFromBlackList("energyFieldOpen");
        SoundManager.RemoveSfxFromBlackList("energyFieldClose");
    }

    void ShowComplete()
    {
        // RoomManager is told about each room that finishes, and shown is set, which allows
        // character bounces from then on.
        roomManager.OnRoomShowCompleteEvent();
        shown = true;
    }

    public float Hide(int index, float timePerRoom)
    {

        // Kill the character intro FX if it's still active.
        if (charEnterFX != null)
        {
            // Stops any character intro effect still parented to the holder before the room flies
            // away.
            charEnterFX.Kill();
        }

        // The collapse point is the grid middle (with roomSize 1, width 4 gives x = 1.5) pushed
        // 1.5 toward +z.
        float delay = .2f;
        Vector3 center = new Vector3(); // Center on Exit
        center.x = (roomManager.width - 1) * (roomSize / 2f);
        center.y = (roomManager.height - 1) * (roomSize / 2f);
        center.z += 1.5f;

        Sequence s = DOTween.Sequence();
        Vector3 localPos = transform.position;


        Vector3 tweenPos = localPos;
        Vector3 directionalDif = localPos - center;

        // The room first springs away from the middle: the rounded distance on each axis is scaled
        // by a random factor, so a room two units left of the middle moves a further 0.2 to 1 unit
        // left, and one in the middle column does not move in x.
        tweenPos.x += Mathf.Round(directionalDif.x) * Random.Range(.1f, .5f);
        tweenPos.y += Mathf.Round(directionalDif.y) * Random.Range(.5f, 1f);
        float zOffset = -.5f;

        // If room is in same position as exit, add different offsets
        if (System.Math.Round(tweenPos.x, System.MidpointRounding.AwayFromZero) == System.Math.Round(center.x, System.MidpointRounding.AwayFromZero) && System.Math.Round(tweenPos.y, System.MidpointRounding.AwayFromZero) == System.Math.Round(center.y, System.MidpointRounding.AwayFromZero))
        {
            // A room already sitting at the collapse point is lifted .5 in y and pulled further
            // toward -z so that it still has a visible first move.
            tweenPos.y += .5f;
            zOffset = -1;
        }

        // The total z offset is the base offset minus a random .5 to 1.5, so the spring-out also
        // moves the room toward the camera side.
        tweenPos.z += zOffset - Random.Range(.5f, 1.5f);

        // Later indexes take longer: index 0 gets timePerRoom and index 2 gets three times that,
        // for both the spring-out and the fall inward.
        float contractTime = (index + 1) * timePerRoom;

        s.Append(transform.DOLocalMove(tweenPos, contractTime).SetEase(Ease.OutQuint).SetDelay(delay));
        // The scale-to-zero starts once the spring-out is done and runs for contractTime on its
        // own, alongside the path into the middle, and then destroys the room.
        s.AppendCallback(() =>
       {
           RunScaleTween(contractTime, Ease.InCirc);
       });

        // The path goes from the spring-out point to the middle at its original depth and ends at
        // the collapse point 1.5 further along z.
        Vector3[] path = {tweenPos, center - new Vector3(0, 0, 1.5f), center};
        s.Append(transform.DOLocalPath(path, contractTime, PathType.CatmullRom, PathMode.Full3D, 5, Color.red).SetEase(Ease.InCirc));
        // s.Duration() is read before the insert, so the spin covers the full move and falls back
        // to 0 to 45 degrees either way.
        s.Insert(0, holder.DOLocalRotate(new Vector3(0, 0, Random.Range(-45, 45)), s.Duration()).SetDelay(delay));
        // The total length is returned so the caller can time the end of the level against it.
        return s.Duration();
    }

    public void HideExit(float totalTime, float timePerRoom)
    {
        // Input stays blocked from here until ExitHidden unblocks it after the exit room has
        // shrunk away.
        InputEvents.BlockInputEvent(true, "Room", "ExitReached");

        float scaleToZeroTime = .3f;

        float delay = .2f;
        Vector3 center = new Vector3(); // Center on Exit
        center.x = (roomManager.width - 1) * (roomSize / 2f);
        center.y = (roomManager.height - 1) * (roomSize / 2f);

        // The swirl appears .4 s in, at the grid middle with z 0.
        StartCoroutine(AddWarpFX(delay + .2f, center));

        Sequence s = DOTween.Sequence();

        // x and y reach the middle in .4 s after a .2 s delay, while z keeps sliding 2 units back
        // for totalTime - .3 + .2 s, so with totalTime 1 the z move takes .9 s.
        s.Append(transform.DOLocalMoveX(center.x, 0.4f).SetEase(Ease.OutQuad).SetDelay(delay));
        s.Join(transform.DOLocalMoveY(center.y, 0.4f).SetEase(Ease.OutQuad));
        s.Join(transform.DOLocalMoveZ(center.z + 2f, (totalTime - scaleToZeroTime) + .2f).SetEase(Ease.InQuad));

        // Appended after the longest joined tween, so the shrink starts once the z slide ends.
        s.AppendCallback(() =>
        {
            RunScaleExitTween(scaleToZeroTime, Ease.InBack);
        });
        // The spin spans the move plus the .3 s shrink.
        s.Insert(0, holder.DOLocalRotate(new Vector3(0, 0, Random.Range(-45, 45)), s.Duration() + scaleToZeroTime).SetDelay(delay));
    }

    private IEnumerator AddWarpFX(float delay, Vector3 center)
    {
        // Waits the given delay, then raises the swirl event and places the effect.
        yield return new WaitForSeconds(delay);

        GameEvents.ExitSwirlAddedEvent();

        GameObject fxGO = Instantiate(levelExitSwirlPrefab);
        Transform fxTR = fxGO.transform;
        // Placed in world space at the given point, since the effect is not parented to the room.
        fxTR.position = center;

        fxGO.SetActive(true);
    }

    void RunScaleTween(float animTime, Ease ease)
    {
        // Shrinks to zero, then destroys the room object; Hide relies on this for removal.
        transform.DOScale(Vector3.zero, animTime).SetEase(ease).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    void RunScaleExitTween(float animTime, Ease ease)
    {
        Sequence s = DOTween.Sequence();
        // Shrinks, waits .2 s, then ends the level through ExitHidden.
        s.Append(transform.DOScale(Vector3.zero, animTime).SetEase(ease));
        s.AppendInterval(.2f);
        s.AppendCallback(() =>
        {
            ExitHidden();
        });
    }

    void ExitHidden()
    {
        // Level completion is raised before input is unblocked and the room is destroyed.
        GameEvents.LevelCompleteEvent();
        InputEvents.BlockInputEvent(false, "Room", "ExitHidden");

        Destroy(gameObject);
    }

    void ClearMoveData()
    {
        // Resets sway tracking so the next drag starts with no direction.
        lastDirection = 0;
        lastMoveOffset = Vector2.zero;
    }

    public RoomPos Position{
        get{
            return data.pos;
        }
    }

 
    public void Move(Vector2 offset)
    {   
        // Dragging writes the position directly, with no tween: offset (0.5, 0) from cell (1, 0)
        // puts the room at (1.62, 0, 0).
        Vector3 finalPos = new Vector3((data.pos.col + offset.x) * (roomSize + roomPadding), (data.pos.row + offset.y) * (roomSize + roomPadding), 0);
        transform.position = finalPos;

        if (hasCharacter)
        {
            // Sway tracking runs only in the room holding the character, and only when the offset
            // has changed.
            if (offset != lastMoveOffset)
            {
                Vector2 diff = offset - lastMoveOffset;
                float xDif = Mathf.Abs(diff.x);
                float yDif = Mathf.Abs(diff.y);

                // Steps under .05 on both axes are ignored, and lastMoveOffset is still updated
                // below, so slow drags never add up to a sway.
                if (Mathf.Max(xDif, yDif) > .05f)
                {

                    int dir = lastDirection;
                    // Any positive component counts as +1, otherwise any negative one counts as
                    // -1; a diagonal (+, -) therefore counts as +1.
                    if (diff.x > 0 || diff.y > 0)
                    {
                        dir = 1;
                    }
                    else if (diff.x < 0 || diff.y < 0)
                    {
                        dir = -1;
                    }

                    // The sway event fires only when the sign flips, for example when going from
                    // +1 to -1, not on every frame of motion in one direction.
                    if (dir != lastDirection)
                    {
                        lastDirection = dir;
                        GameEvents.TriggerCharacterSwayEvent(diff);
                    }
                }
            }
        }

        // Updated on every call, including in rooms without the character.
        lastMoveOffset = offset;
    }

    public void SnapToPosition(bool flicked, bool invokeMovedEvent = true, bool isUndo = false)
    {
        // Rounded to two decimals only, as in RefreshPosition, so a flick below still sees which way
        // the room was dragged.
        float propX = (float)System.Math.Round(transform.position.x - (roomPadding * data.pos.col), 2);
        // Example: a room at cell col 1 rests at x 1.08, giving propX 1.0; dragged to x 1.5 it
        // gives propX 1.42, which rounds to 1.
        float propY = (float)System.Math.Round(transform.position.y - (roomPadding * data.pos.row), 2);

        int posX = Mathf.RoundToInt(propX);
        int posY = Mathf.RoundToInt(propY);


        // A flick that would round back to the start cell is pushed one cell in the drag
        // direction: propX 1.42 against col 1 is larger, so the ceiling gives 2, while 0.8 would
        // floor to 0.
        if (posX == data.pos.col && posY == data.pos.row && flicked)
        {
            // x and y are floored or ceiled together, and y already equals the row on a horizontal
            // flick, so it keeps its value.
            if (propX < data.pos.col || propY < data.pos.row)
            {
                posX = Mathf.FloorToInt(propX);
                posY = Mathf.FloorToInt(propY);
            }
            else if (propX > data.pos.col || propY > data.pos.row)
            {
                posX = Mathf.CeilToInt(propX);
                posY = Mathf.CeilToInt(propY);
            }
        }

        // desiredPosition keeps the raw, possibly off-grid cell for the wrap path; posX and posY
        // are wrapped below.
        RoomPos desiredPosition = new RoomPos(posX, posY);
        InputManager.Direction dir = InputManager.Direction.None;

        // Wraps to the opposite edge: with width 4, posX 4 becomes 0 (Right) and -1 becomes 3
        // (Left).
        if (posX >= roomManager.width)
        {
            posX = 0;
            dir = InputManager.Direction.Right;
        }
        else if (posX < 0)
        {
            posX = roomManager.width - 1;
            dir = InputManager.Direction.Left;
        }

        // Vertical wrap; if both axes wrap, the vertical direction overwrites the horizontal one.
        if (posY >= roomManager.height)
        {
            posY = 0;
            dir = InputManager.Direction.Up;
        }
        else if (posY < 0)
        {
            posY = roomManager.height - 1;
            dir = InputManager.Direction.Down;
        }

        RoomPos actualPosition = new RoomPos(posX, posY);

        // Row or column moved events are raised only when a wrap happened and the caller asked for
        // events; they use the position before SetPosition updates it.
        if (invokeMovedEvent && !actualPosition.Equals(desiredPosition))
        {
            if (dir == InputManager.Direction.Left || dir == InputManager.Direction.Right)
            {
                GameEvents.OnRowMovedEvent(Position.row, dir);
            }
            else if (dir == InputManager.Direction.Up || dir == InputManager.Direction.Down)
            {
                GameEvents.OnColMovedEvent(Position.col, dir);
            }
        }

        // SetPosition compares the two cells again and picks the wrap path or a plain snap.
        SetPosition(actualPosition, desiredPosition, .2f, isUndo);
    }

    public void RefreshPosition()
    {
        // Same rounding and wrapping as SnapToPosition, but with no flick rule, no events and no
        // tween; it only updates the stored cell and the name from where the transform already is.
        float propX = (float)System.Math.Round( transform.position.x - (roomPadding * data.pos.col), 2 );
        float propY = (float)System.Math.Round( transform.position.y - (roomPadding * data.pos.row), 2);

        int posX = Mathf.RoundToInt(propX);
        int posY = Mathf.RoundToInt(propY);

        if (posX >= roomManager.width)
        {
            posX = 0;
        }
        else if (posX < 0)
        {
            posX = roomManager.width - 1;
        }

        if (posY >= roomManager.height)
        {
            posY = 0;
        }
        else if (posY < 0)
        {
            posY = roomManager.height - 1;
        }

        RoomPos actualPosition = new RoomPos(posX, posY);

        data.pos = actualPosition;
        roomPosTemp = data.pos;

        name = "Room (" + data.pos.col + ", " + data.pos.row + ")";
    }



    public void SetAmbientMovement(bool animate = false, float time = .5f, Ease ease = Ease.InOutCirc)
    {
        // A fresh random tilt each call, within ±rotationVelocity on every axis.
        Vector3 rot = new Vector3(Random.Range(-rotationVelocity, rotationVelocity), Random.Range(-rotationVelocity, rotationVelocity), Random.Range(-rotationVelocity, rotationVelocity));
        // Without animation the tilt is applied at once; with it, the holder is tweened there over
        // time.
        if (!animate)
        {
            holder.localEulerAngles = rot;
        }
        else
        {
            holder.DOLocalRotate(rot, time).SetEase(ease);
        }
    }

    void OnClearconnectionsEvent()
    {
        // Every room dims and clears its connections, so a following rebuild starts from scratch;
        // both handlers do nothing while roomManager.canUpdateConnection is false.
        if(!roomManager.canUpdateConnection)
            return;
        
        IsConnected(false);

        connectionsChecked = false;
        connections.Clear();

    }

    void OnRebuildConnectionsEvent()
    {
        // Only the room with the character starts the flood; other rooms are reached through
        // UpdateConnections recursion and are skipped here once checked.
        if(!roomManager.canUpdateConnection || connectionsChecked)
            return;

        if (hasCharacter)
        {
            UpdateConnections();
            // The character's room is lit even when it links to nothing.
            if (connections.Count == 0)
            {
                IsConnected(true);
            }
        }
    }

    //-------- Connection ------//

    public void UpdateConnections()
    {
        // Flood fill: a room is visited once per rebuild, and visiting marks it before any
        // neighbour is processed.
        if (connectionsChecked)
        {
            return;
        }

        connectionsChecked = true;

        Wall[] walls = GetWalls();
        foreach (Wall wall in walls)
        {
            if (wall.direction == RoomData.Wall.Back)
            {
                continue;
            }
			
            // A link needs both walls open: this side's wall and the facing wall of the neighbour,
            // for example this room's Left against the neighbour's Right.
            if (wall.IsOpen())
            {
                Room adjacent = GetAdjacentRoom(wall.direction);

                if (adjacent == null)
                {
                    continue;
                }

                Wall adjacentWall = null;

                switch (wall.direction)
                {
                    case RoomData.Wall.Left:
                        adjacentWall = adjacent.GetWall(RoomData.Wall.Right);
                        break;
                    case RoomData.Wall.Right:
                        adjacentWall = adjacent.GetWall(RoomData.Wall.Left);
                        break;
                    case RoomData.Wall.Top:
                        adjacentWall = adjacent.GetWall(RoomData.Wall.Bottom);
                        break;
                    case RoomData.Wall.Bottom:
                        adjacentWall = adjacent.GetWall(RoomData.Wall.Top);
                        break;
                }

                if (adjacentWall != null && adjacentWall.IsOpen())
                {
                    // The type is taken from this room's items, not the neighbour's.
                    RoomConnection.ConnectionType connType = GetConnectionType();
                    connections.Add(new RoomConnection(this, adjacent, 1, connType));

                    // The flood continues through the neighbour, and each room reached this way
                    // lights itself through IsConnected.
                    if (!adjacent.connectionsChecked)
                    {
                        adjacent.UpdateConnections();
                    }

                    IsConnected(true);
                }
            }
        }

        // Teleporters link across the grid: an active teleporter here links to every teleporter
        // with the same Id, and the link becomes TeleporterAndCube when this room holds an
        // inactive PowerCore.
        if (items.Count > 0)
        {
            Item item = GetItem(ItemData.Type.Teleporter);
            if (item != null && item.Active)
            {
                Item[] portals = roomManager.GetItemsOfType(ItemData.Type.Teleporter);
                foreach (Item portal in portals)
                {
                    if (portal.Id == item.Id)
                    {
                        RoomConnection.ConnectionType portalConnType = RoomConnection.ConnectionType.Teleporter;

                        RoomConnection.ConnectionType curConnType = GetConnectionType();

                        if (curConnType == RoomConnection.ConnectionType.Cube)
                        {
                            portalConnType = RoomConnection.ConnectionType.TeleporterAndCube;
                        }


                        RoomConnection connection = new RoomConnection(this, portal.Parent, 1, portalConnType);
                        // Contains avoids adding the same teleporter link twice to this room's
                        // list.
                        if (!connections.Contains(connection))
                        {
                            connections.Add(connection);

                            Room r = portal.Parent;
                            if (!r.connectionsChecked)
                            {
                                r.UpdateConnections();
                            }

                            IsConnected(true);
                        }
                    }
                }
            }
        }
    }

    RoomConnection.ConnectionType GetConnectionType()
    {
        // Items are scanned in order and each match overwrites the type, so the last matching item
        // in the list decides; with no matching item the result is Direct.
        RoomConnection.ConnectionType connType = RoomConnection.ConnectionType.Direct;

        Item[] its = GetItems();
        foreach (Item i in its)
        {
            if (i.Type == ItemData.Type.Exit)
            {

                if (i.Active)
                {
                    connType = RoomConnection.ConnectionType.Exit;
                }
                else
                {
                    connType = RoomConnection.ConnectionType.ClosedExit;
                }
            }
            else if (i.Type == ItemData.Type.Button && !i.Active)
            {
                connType = RoomConnection.ConnectionType.Lever;
            }
            else if (i.Type == ItemData.Type.PowerCore && !i.Active)
            {
                connType = RoomConnection.ConnectionType.Cube;
            }
            else if (i.Type == ItemData.Type.PortalButton && !i.Active)
            {
                connType = RoomConnection.ConnectionType.Switch;
            }
        }

        return connType;
    }

    /// <summary>
    /// Returns the adjacent room in the specified direction, or null if there is no adjacent room.
    /// </summary>
    /// <param name="direction">The Direction in which you wish to return the adjacent room.</param>
    /// <returns></returns>
    public Room GetAdjacentRoom(RoomData.Wall direction)
    {
        // No wrapping here: a step off the grid returns null when roomManager.InRange rejects the
        // cell, so edge rooms have no neighbour on that side.
        int colPos = data.pos.col;
        int rowPos = data.pos.row;

        switch (direction)
        {
            case RoomData.Wall.Left:
                colPos--;
                break;

            case RoomData.Wall.Right:
                colPos++;
                break;

            case RoomData.Wall.Top:
                rowPos++;
                break;

            case RoomData.Wall.Bottom:
                rowPos--;
                break;

            case RoomData.Wall.Back:
                return null;
        }

        if (!roomManager.InRange(colPos, rowPos))
        {
            return null;
        }

        return roomManager.GetRoom(colPos, rowPos);
    }

    
    public void EnablePhysics()
    {
        StartCoroutine(DelayCoroutine());
    }

    IEnumerator DelayCoroutine()
    {
        // Rooms lower on the grid can wait longer before dropping: with height 4, row 0 waits up
        // to 0.8 s and row 3 up to 0.2 s.
        yield return new WaitForSeconds((roomManager.height - data.pos.row) * Random.Range(0, .2f));

        // Get hidden rigidbody on parent
        Rigidbody rigidBody = GetComponent<Rigidbody>();
        // A random center of mass inside the unit cube makes each room tumble in its own way once
        // it is no longer kinematic.
        rigidBody.centerOfMass = new Vector3(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
        rigidBody.isKinematic = false;
    }

    //-------- Collider ------//

    void GameStateChanged(GameEvents.GameState state)
    {
        // Edit mode shows the editor walls, shrinks the collider to a thin slab (.2 deep at z .4),
        // shows the back wall and hides the front wall.
        if (state == GameEvents.GameState.EditMode)
        {
            foreach (GameObject go in editorWalls)
            {
                go.SetActive(true);
            }

            boxCollider.center = new Vector3(0f, 0f, .4f);
            boxCollider.size = new Vector3(1f, 1f, .2f);
            staticBackWall.SetActive(true);
            frontWall.SetActive(false);
        }
        else if (state == GameEvents.GameState.Playing)
        {
            foreach (GameObject go in editorWalls)
            {
                go.SetActive(false);
            }

            // Play mode restores the full unit collider and decides front and back wall visibility
            // from the room's current contents.
            boxCollider.center = Vector3.zero;
            boxCollider.size = Vector3.one;

            UpdateFrontWallVisibility();
        }
    }

    void HandleLevelLoadEvent(SystemEvents.LevelLoadEventType type, string name)
    {
        // Only Created loads set up editor colliders; other load types are ignored.
        if (type == SystemEvents.LevelLoadEventType.Created)
        {
            Debug.Log("Level load event : " + type.ToString());
            foreach (GameObject go in editorWalls)
            {
                go.SetActive(true);
            }

            boxCollider.center = new Vector3(0f, 0f, .4f);
            boxCollider.size = new Vector3(1f, 1f, .2f);

            frontWall.SetActive(false);
        }
    }


    void UpdateFrontWallVisibility()
    {
        frontWall.SetActive(ShouldShowFrontWall());
        // The back wall is only ever turned off here, when it was on and the front wall is now
        // shown; it is never turned back on by this method.
        if (staticBackWall.activeSelf)
        {
            staticBackWall.SetActive(!frontWall.activeSelf);
        }
    }

    bool ShouldShowFrontWall()
    {
        bool show = true;
        // The front wall shows only for an empty room whose walls are all none except a solid
        // bottom.
        show = (((data.leftWallData.type == WallData.Type.none &&
            data.rightWallData.type == WallData.Type.none &&
            data.topWallData.type == WallData.Type.none &&
            data.bottomWallData.type == WallData.Type.Solid)));

        // The front wall also needs an empty item list; an empty room with a solid bottom and no
        // other walls qualifies.
        return show && data.itemData.Count == 0;
    }

    public void SwitchColliders(bool mainColliderActive)
    {
        // The main box collider and the editor walls are kept mutually exclusive: exactly one of
        // the two is active after each call.
        if (mainColliderActive)
        {
            boxCollider.enabled = true;
            foreach (GameObject go in editorWalls)
            {
                go.SetActive(false);
            }
        }
        else
        {
            boxCollider.enabled = false;
            foreach (GameObject go in editorWalls)
            {
                go.SetActive(true);
            }
        }
    }

    //-------- Misc ------//
    void IsConnected(bool connected)
    {
        // Running color tweens on the material are stopped where they are first, so quick clear
        // and rebuild events do not stack tweens.
        DOTween.Kill(innerWallMaterial, false);
        innerWallMaterial.DOColor((connected) ? Color.white : innerWallDarkColor, .4f);

        foreach(Detail detail in details) {
            // Details tween to the same target color over the same .4 s as the inner walls.
            DOTween.To(()=> detail.color, x=> detail.color = x, (connected) ? Color.white : innerWallDarkColor, .4f);
        }
    }

    public bool IsDirectlyConnectedToRoom(Room targetRoom)
    {
        // Checks this room's own list only; a link that exists only in the target room's list is
        // not found.
        RoomConnection connectionToRoom = new RoomConnection(this, targetRoom, 1, RoomConnection.ConnectionType.Direct);


        foreach(RoomConnection connection in connections)
        {
            if(connection.Equals(connectionToRoom))
            {
                return true;
            }
        }
        return false;
    }

    public void AddCharacterIntroFX(CharacterEnterWorldFX fx)
    {
        // The effect is stored so that Hide and OnDestroy can stop it, and is parented to the
        // holder so it tilts and bounces with the room.
        charEnterFX = fx;
        charEnterFX.SetParent(holder);
    }

    public List<RoomConnection> GetConnections()
    {
        // Returns the live list itself, so callers see later clears and rebuilds.
        return connections;
    }

    private void OnDestroy()
    {
        if(charEnterFX != null)
        {
            charEnterFX.Kill();
        }
        // The copied material belongs to this room and is destroyed with it.
        Destroy(innerWallMaterialInstance);
    }

}
