/*
 * Records a player's progress through a level. A lazily created static Tracker holds the level id,
 * move count, tries and star state that other code reads; SoundManager, for one, reads
 * currChapter. Game and system events feed handlers that count moves, recompute the current star
 * and moves left, and append each row, column and character move both to an in-memory history and
 * to a ReplayData list that LogReplayData hands to the LevelManager. When debug objects are
 * enabled and the exit is reached in fewer moves than stars[0], the history is turned into text
 * and posted as a form.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrackingManager : MonoBehaviour
{
    /// <summary>
    /// Shared progress state, reachable through the static tracker property; the handlers below
    /// overwrite its fields as events arrive.
    /// </summary>
    public class Tracker
    {
        public int currLevel = 0;

        public int currChapter = 0;

        public int lastCompletedChapter = 0;

        public int lastUnlockedChapter = 0;

        public int moves = 0;

        public int movesLeft = 0;

        public int currStar = 0;

        /// <summary>
        /// Move thresholds for the three stars, read as ascending; currStar runs from 0 to 3, where
        /// 3 means every threshold has been reached.
        /// </summary>
        public int[] stars = new int[3] { 0, 0, 0 };

        public int totalStars = 0;

        public int tries = 0;

        public float levelStartTime = 0f;

        public float averageFPS = 0f;

        public bool usedHints = false;

        public bool haveReplayData = false;
        public bool runChapterAnimation = false;
        
        public bool fromGame = false;

        //name of the level
        public string levelID = "None";
    }
    /// <summary>
    /// One history entry; only the data field matching type is filled.
    /// </summary>
    class HistoryData
    {
        public enum HistoryType
        {
            roomMove,
            characterMove,
            exitReached,
            none
        };

        public RoomMoveData roomMoveData;
        public CharacterMoveData characterMoveData;
        public ExitData exitData;
        public HistoryType type = HistoryType.none;
    }

    class RoomMoveData
    {
        public InputManager.Direction direction;
        /// <summary>
        /// -1 marks the unused axis: a row move leaves col at -1 and a column move leaves row at
        /// -1, which LogHistory and CreateHistoryString rely on.
        /// </summary>
        public int row = -1;
        public int col = -1;
    }

    class CharacterMoveData
    {
        public RoomPos fromRoom;
        public RoomPos toRoom;
    }

    class ExitData
    {
        public int requiredMoves;
        public int moves;
        public string levelID;
    }

    List<HistoryData> history = new List<HistoryData>();

    public LevelManager levelManager;

    string currentLevelID = string.Empty;

    /// <summary>
    /// Running move count owned by this component. Each move handler copies it into tracker.moves,
    /// and only a register-move event with reset sets it back to 0.
    /// </summary>
    int moves;
    ReplayData replayData;


    static Tracker _instance;

    public static Tracker tracker
    {
        get
        {
            // Created on first access and kept in a static field, so it outlives any one
            // TrackingManager.
            if (_instance == null)
            {
                _instance = new Tracker();
            }
            return _instance;
        }
    }

   

    void OnEnable()
    {
        SystemEvents.levelLoadEvent += HandleLevelLoadEvent;
        GameEvents.registerMoveEvent += HandleRegisterMoveEvent;
        GameEvents.undoMoveEvent += HandleUndoMoveEvent;
        GameEvents.addMovesEvent += HandleAddMovesEvent;
        SystemEvents.levelResetEvent += HandleLevelResetEvent;
        GameEvents.onPathFoundEvent += HandleOnPathFoundEvent;
        GameEvents.onRowMovedEvent += HandleRowMovedEvent;
        GameEvents.onColMovedEvent += HandleColMovedEvent;
        GameEvents.exitReachedEvent += HandleExitReachedEvent;
        SystemEvents.saveReplayDataEvent += LogReplayData;
    }

    void OnDisable()
    {
        SystemEvents.levelLoadEvent -= HandleLevelLoadEvent;
        GameEvents.registerMoveEvent -= HandleRegisterMoveEvent;
        GameEvents.undoMoveEvent -= HandleUndoMoveEvent;
        GameEvents.addMovesEvent -= HandleAddMovesEvent;
        SystemEvents.levelResetEvent -= HandleLevelResetEvent;
        GameEvents.onPathFoundEvent -= HandleOnPathFoundEvent;
        GameEvents.onRowMovedEvent -= HandleRowMovedEvent;
        GameEvents.onColMovedEvent -= HandleColMovedEvent;
        GameEvents.exitReachedEvent -= HandleExitReachedEvent;
        SystemEvents.saveReplayDataEvent -= LogReplayData;
    }

    void Start()
    {

    }

    void HandleLevelLoadEvent(SystemEvents.LevelLoadEventType type, string name)
    {
        if (type == SystemEvents.LevelLoadEventType.Started)
        {
            // A level start zeroes the per-level counters and begins empty history and replay
            // lists; tries starts at 1, and Completed may raise it.
            tracker.levelStartTime = Time.time;
            history.Clear();
            tracker.moves = 0;
            tracker.tries = 1;
            tracker.currStar = 0;
            replayData = new ReplayData();
            replayData.replayData = new List<ReplayMoveBase>();
        }
        else if (type == SystemEvents.LevelLoadEventType.Completed)
        {
            // Loading the same level ID again counts as another try; note that Started first sets
            // tries back to 1.
            if (name == currentLevelID)
            {
                tracker.tries++;
            }
            currentLevelID = name;
            tracker.levelID = currentLevelID;
        }
    }

    void HandleRegisterMoveEvent(bool reset = false, bool atExit = false)
    {
        // The increment comes first, so a reset call ends at 0 moves rather than 1.
        moves++;
        if (reset)
        {
            moves = 0;
            tracker.movesLeft = 0;
        }
        tracker.moves = moves;
        // Advances at most one star per move. With stars {5, 8, 12}, at 5 moves the diff is 0, so
        // currStar becomes 1 and movesLeft 3. At 12 moves currStar becomes 3 and movesLeft -1,
        // after which movesLeft is no longer updated.
        if (tracker.currStar < 3)
        {
            int moveDiff = tracker.stars[tracker.currStar] - moves;
            if (moveDiff <= 0)
            {
                tracker.currStar++;
                if (tracker.currStar < 3)
                {
                    moveDiff = tracker.stars[tracker.currStar] - moves;
                }
                else
                {
                    tracker.currStar = 3;
                    moveDiff = -1;
                }
            }
            tracker.movesLeft = moveDiff;
        }
        GameEvents.OnMovesUpdatedEvent(moves, atExit, reset);
    }

    void HandleUndoMoveEvent()
    {
        moves--;
        int starLength = tracker.stars.Length;
        // Picks the first threshold not below the new count. With {5, 8, 12}, undoing from 9 to 8
        // gives currStar 1, and the check below then moves it to 2 with movesLeft 4. If every
        // threshold is below the count, currStar keeps its value.
        for (int i = 0; i < starLength; i++)
        {
            int star = tracker.stars[i];
            if (moves <= star)
            {
                tracker.currStar = i;
                break;
            }
        }

        tracker.moves = moves;
        if (tracker.currStar < 3)
        {
            int moveDiff = tracker.stars[tracker.currStar] - moves;
            if (moveDiff <= 0)
            {
                tracker.currStar++;
                if (tracker.currStar < 3)
                {
                    moveDiff = tracker.stars[tracker.currStar] - moves;
                }
                else
                {
                    tracker.currStar = 3;
                    moveDiff = -1;
                }
            }
            tracker.movesLeft = moveDiff;
        }
        GameEvents.OnMovesUpdatedEvent(moves, false, false);
    }

    void HandleAddMovesEvent(int newMoves)
    {
        // Extra moves are granted by lowering the count, which can go below zero: 2 moves plus 5
        // gives -3, currStar 0 and movesLeft 8.
        moves -= newMoves;
        int starLength = tracker.stars.Length;
        for (int i = 0; i < starLength; i++)
        {
            int star = tracker.stars[i];
            if (moves <= star)
            {
                tracker.currStar = i;
                break;
            }
        }
        Debug.Log("tracker.currStar " + tracker.currStar);
        tracker.moves = moves;
        if (tracker.currStar < 3)
        {
            int moveDiff = tracker.stars[tracker.currStar] - moves;
            if (moveDiff <= 0)
            {
                tracker.currStar++;
                if (tracker.currStar < 3)
                {
                    moveDiff = tracker.stars[tracker.currStar] - moves;
                }
                else
                {
                    tracker.currStar = 3;
                    moveDiff = -1;
                }
            }
            Debug.Log("movesLeft " + moveDiff + " currStar " + tracker.currStar);
            tracker.movesLeft = moveDiff;
        }
        GameEvents.OnMovesUpdatedEvent(moves, false, false);
    }

    void HandleLevelResetEvent()
    {
        // Clears the recorded moves for a restart; the replay holder is replaced with a new object
        // rather than emptied.
        history.Clear();
        tracker.moves = 0;
        replayData = null;
        replayData = new ReplayData();
        replayData.replayData = new List<ReplayMoveBase>();
    }

    void HandleOnPathFoundEvent(Room fromRoom, Room toRoom)
    {
        HistoryData data = new HistoryData();
        data.type = HistoryData.HistoryType.characterMove;
        data.characterMoveData = new CharacterMoveData();
        data.characterMoveData.fromRoom = new RoomPos(fromRoom.Position.col, fromRoom.Position.row);
        data.characterMoveData.toRoom = new RoomPos(toRoom.Position.col, toRoom.Position.row);
        history.Add(data);

        ReplayCharacterMoveData replayCharacterMoveData = new ReplayCharacterMoveData();
        // The replay keeps only the destination room, while the history entry also keeps the
        // starting room.
        replayCharacterMoveData.toCol = toRoom.Position.col;
        replayCharacterMoveData.toRow = toRoom.Position.row;
        replayData.replayData.Add(replayCharacterMoveData);
    }

    void HandleRowMovedEvent(int row, InputManager.Direction dir)
    {
        HistoryData data = new HistoryData();
        data.type = HistoryData.HistoryType.roomMove;
        data.roomMoveData = new RoomMoveData();
        data.roomMoveData.row = row;
        data.roomMoveData.direction = dir;
        history.Add(data);

        ReplayRoomMoveData roomMoveData = new ReplayRoomMoveData();
        roomMoveData.row = row;
        roomMoveData.direction = dir;
        replayData.replayData.Add(roomMoveData);
    }

    void HandleColMovedEvent(int col, InputManager.Direction dir)
    {

        HistoryData data = new HistoryData();
        data.type = HistoryData.HistoryType.roomMove;
        data.roomMoveData = new RoomMoveData();
        data.roomMoveData.col = col;
        data.roomMoveData.direction = dir;
        history.Add(data);

        ReplayRoomMoveData roomMoveData = new ReplayRoomMoveData();
        roomMoveData.col = col;
        roomMoveData.direction = dir;
        replayData.replayData.Add(roomMoveData);
    }

    void HandleExitReachedEvent()
    {
        // Recording the exit and uploading happen only with debug objects shown; otherwise the
        // history is not cleared here either.
        if (!Defines.showGenericDebugObjects) { return; }

        HistoryData data = new HistoryData();
        data.type = HistoryData.HistoryType.exitReached;
        data.exitData = new ExitData();
        data.exitData.requiredMoves = tracker.stars[0];
        data.exitData.moves = moves;
        data.exitData.levelID = currentLevelID;
        history.Add(data);
        // Uploads only when the exit came in under stars[0] moves. The text is built before
        // history.Clear, and the coroutine receives the finished string.
        if (moves < tracker.stars[0])
        {
            StartCoroutine(UploadData(CreateHistoryString()));
        }

        history.Clear();
    }

    /// <summary>
    /// Hands the current level's replay to the LevelManager and logs its text form.
    /// </summary>
    public void LogReplayData()
    {
        levelManager.SaveReplay(replayData);
        Debug.Log(replayData.GetLog());
    }

    IEnumerator UploadData(string data)
    {
        // Posts the history text and a fixed token as form fields, then logs either the request
        // error or a success message; a failure is not retried.
        WWWForm form = new WWWForm();
        form.AddField("data", data);
        form.AddField("token", "YOUR_UPLOAD_TOKEN");

        WWW w = new WWW("http://tracking.example/", form);
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            print(w.error);
        }
        else
        {
            print("Finished Uploading data");
        }
    }

    public void LogHistory()
    {
        Debug.Log(string.Empty);
        Debug.Log("HISTORY :: LOG :");
        int index = 0;
        foreach (HistoryData data in history)
        {
            Debug.Log("\tindex : " + index);
            Debug.Log("\tType : " + data.type.ToString());
            if (data.type == HistoryData.HistoryType.roomMove)
            {
                RoomMoveData roomMoveData = data.roomMoveData;
                // Row is checked first; an entry with both axes at -1 logs only its direction.
                if (roomMoveData.row != -1)
                {
                    Debug.Log("\t\tRow : " + roomMoveData.row);
                }
                else if (roomMoveData.col != -1)
                {
                    Debug.Log("\t\tCol : " + roomMoveData.col);
                }
                Debug.Log("\t\tDirection : " + roomMoveData.direction.ToString());
            }
            else if (data.type == HistoryData.HistoryType.characterMove)
            {
                CharacterMoveData charMoveData = data.characterMoveData;
                Debug.Log("\t\tFrom room :: row : " + charMoveData.fromRoom.row + " :: col : " + charMoveData.fromRoom.col);
                Debug.Log("\t\tTo room :: row : " + charMoveData.toRoom.row + " :: col : " + charMoveData.toRoom.col);
            }
            else if (data.type == HistoryData.HistoryType.exitReached)
            {
                ExitData exitData = data.exitData;
                Debug.Log("\t\tExit level");
                Debug.Log("\t\tTotal Moves : " + exitData.moves);
                Debug.Log("\t\tLevel ID : " + exitData.levelID);
            }
            index++;
        }
        Debug.Log("HISTORY :: LOG :: END");
        Debug.Log(string.Empty);
    }

    public string CreateHistoryString()
    {
        // Entries are joined only by the ". " that each move entry ends with; the exit entry adds
        // no trailing period.
        string history_string = string.Empty;
        foreach (HistoryData data in history)
        {
            if (data.type == HistoryData.HistoryType.roomMove)
            {
                RoomMoveData roomMoveData = data.roomMoveData;
                if (roomMoveData.row != -1)
                {
                    history_string += "Room moved :: row : " + roomMoveData.row;
                }
                else if (roomMoveData.col != -1)
                {
                    history_string += "Room moved :: col : " + roomMoveData.col;
                }
                history_string += " Direction : " + roomMoveData.direction.ToString() + ". ";
            }
            else if (data.type == HistoryData.HistoryType.characterMove)
            {
                CharacterMoveData charMoveData = data.characterMoveData;
                history_string += "Character moved from room :: row : " + charMoveData.fromRoom.row + " :: col : " + charMoveData.fromRoom.col + " to room :: row : " + charMoveData.toRoom.row + " :: col : " + charMoveData.toRoom.col + ". ";
            }
            else if (data.type == HistoryData.HistoryType.exitReached)
            {
                ExitData exitData = data.exitData;
                history_string += "Exit level :: Requried moves : " + exitData.requiredMoves + " :: Total moves : " + exitData.moves + " :: Level ID : " + exitData.levelID;
            }
        }
        return history_string;
    }
}
