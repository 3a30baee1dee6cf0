/*
 * Turns a path of room connections into a queue of animator steps for the character and plays them
 * one at a time, while also handling the intro, idle variations, the idle sway and cancelable exit
 * and cube animations. ConnectionsToDirection builds the queue in `directions`, and Move and
 * OnMoveFinished consume it from index 0. Public callbacks such as AnimStarted, AnimComplete,
 * SwayComplete and IdleAnimComplete advance that queue, report progress to Character, and raise or
 * release the named input blockers. While the character is not moving, the SwayUpdate coroutine
 * follows the current room's world movement and offsets the character's local position; it is
 * stopped when a path starts and restarted when the queue empties. The character stays hidden
 * until OnAllRoomsShown runs once, either from the event or from Show.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Animator-facing controller for one character; it relies on `character` to find the current room
/// and on `charAudio` for movement and idle sounds.
/// </summary>
public class CharacterAnimation : MonoBehaviour
{
    /// <summary>
    /// Each value except the four interaction markers (leverActive, cubeActive, switchActive,
    /// locomotionDefaultState) is sent to the animator by name through ToString in Move, so
    /// renaming a member changes the trigger it fires. In transition names the first part is the
    /// side the character arrives on and the second is the next travel direction: moving Right and
    /// then Up gives leftUp.
    /// </summary>
    public enum Direction : int
    {
        startLeft = 0,
        leftRight,
        leftUp,
        leftDown,
        leftStop,
        startRight,
        rightLeft,
        rightUp,
        rightDown,
        rightStop,
        startUp,
        upDown,
        upLeft,
        upRight,
        upStop,
        startDown,
        downUp,
        downLeft,
        downRight,
        downStop,
        startTeleport,
        leftTeleport,
        rightTeleport,
        upTeleport,
        downTeleport,
        teleportLeft,
        teleportRight,
        teleportUp,
        teleportDown,
        teleportStop,
        teleportCubeLeft,
        teleportCubeRight,
        teleportCubeUp,
        teleportCubeDown,
        teleportCubeStop,
        leftExit,
        rightExit,
        upExit,
        downExit,
        idle,
        leverActive,
        cubeActive,
        switchActive,
        locomotionDefaultState,
        none,
        
    };

    /// <summary>
    /// Receives the triggers plus the "LocomotionVariation", "variation", "entryVariation" and sway
    /// parameters used throughout this class.
    /// </summary>
    public Animator animator;
    public Character character;
    public CharacterAudio charAudio;
    /// <summary>
    /// LateUpdate places the glow plane at this bone, and AddSparks parents the sparks to it, so
    /// both follow the animated pose.
    /// </summary>
    public Transform hipBone;
    public GameObject characterGeo;
    public GameObject ponyTail;
    public GameObject glow;
    public GameObject glowPlane;

    /// <summary>
    /// Cached in Start; PlayIntro and ResetLocalposition depend on it, so neither may run before
    /// Start.
    /// </summary>
    private Transform tr;
    private Transform glowPlaneTR;
    /// <summary>
    /// Step queue whose head (index 0) is the step currently playing. ConnectionsToDirection
    /// returns this same list, so the caller sees it shrink as OnMoveFinished removes entries.
    /// </summary>
    private List<Direction> directions = new List<Direction>();
    /// <summary>
    /// Counts the steps started with triggerCharacter 0 during the current path. It is reset in
    /// ConnectionsToDirection and passed to Character.OnMoveUpdate.
    /// </summary>
    private int currentDirection;

    /// <summary>
    /// Seconds of plain idle that IdleAnimComplete waits before it requests a nonzero idle
    /// variation.
    /// </summary>
    public float VariationDelay = 10.0f;
    private float lastVariationTime;
    /// <summary>
    /// Position in the idle variation cycle that IdleAnimComplete walks through; ResetVariationTime
    /// sets it back to 0.
    /// </summary>
    private int currentVariation;
    /// <summary>
    /// True from the moment a path is queued until the queue empties or ExitReached runs. While it
    /// is set, sway, wrap, hint-error and intro completion do not return the character to idle.
    /// </summary>
    private bool moving;

    public bool enableSway = true;
    /// <summary>
    /// Seconds the sway coroutine waits between samples.
    /// </summary>
    public float swayUpdateFrequency = 0.1f;
    public float swayMultiplier = 2.0f;
    /// <summary>
    /// Lerp factor per sample is Time.deltaTime times this value. At a 0.016 s frame that is 0.24,
    /// so each sample moves the character about a quarter of the way to its target.
    /// </summary>
    public float swayCorrectionSpeed = 15.0f;
    /// <summary>
    /// Per-axis bound on the scaled room movement before it is turned into a local offset.
    /// </summary>
    public Vector3 swayLimits = new Vector3(0.8f, 0.2f, 0.3f);

    /// <summary>
    /// Local position at Start; the rest pose that sway offsets are measured from and that
    /// ResetLocalposition tweens back to.
    /// </summary>
    private Vector3 startPos;
    /// <summary>
    /// Room world position at the previous sway sample. It is re-seeded before each restart of
    /// SwayUpdate so the first delta is zero.
    /// </summary>
    private Vector3 lastPosition = Vector3.zero;
    private float horizontalSway;
    private float verticalSway;
    /// <summary>
    /// Cleared once the glow plane is found destroyed, after which LateUpdate stops touching it.
    /// </summary>
    private bool glowPlaneExists = true;

    /// <summary>
    /// Set when Show is called before Start; Start then runs the intro itself.
    /// </summary>
    private bool showFromStart;
    private bool started;
    /// <summary>
    /// Guard that lets the intro play only once, whichever of the event or Show arrives first.
    /// </summary>
    private bool allRoomsShown;
    /// <summary>
    /// Seconds into the current animator state that a cancel should jump to. The value -1 means no
    /// jump and is the reset value.
    /// </summary>
    private float cancelAnimBreakTime = -1.0f;
    /// <summary>
    /// Set while a cube-interaction cancelable blocker is raised; Move releases the blocker when
    /// the next movement trigger fires.
    /// </summary>
    private bool cubeInteractionRegistered = false;

    /// <summary>
    /// Hides every visual until PlayIntro. The glow plane transform is cached here rather than in
    /// Start because LateUpdate reads it every frame, even while the plane is inactive.
    /// </summary>
    private void Awake()
    {
        characterGeo.SetActive(false);
        ponyTail.SetActive(false);
        glow.SetActive(false);
        glowPlane.SetActive(false);
        glowPlaneTR = glowPlane.transform;
    }

	/// <summary>
	/// Captures the rest position before anything can run the intro, then honours a Show call that
	/// arrived before Start.
	/// </summary>
	private void Start ()
    {
        tr = transform;
        startPos = tr.localPosition;

        if (showFromStart)
            OnAllRoomsShown();

        started = true;
    }

    /// <summary>
    /// GameEvents subscriptions are paired with OnDisable; the cancel handlers are added later, by
    /// AnimStarted.
    /// </summary>
    private void OnEnable()
    {
        GameEvents.gameStateEvent += GameStateChanged;
        GameEvents.triggerCharacterSwayEventHandler += TriggerCharacterSway;
        GameEvents.triggerCharacterWrapEventHandler += TriggerCharacterWrap;
        GameEvents.onAllRoomsShownEvent += OnAllRoomsShown;
    }

    /// <summary>
    /// Besides the OnEnable subscriptions, this also removes any cancel handler that AnimStarted
    /// added and releases both named blockers, so disabling or destroying the character does not
    /// leave input blocked.
    /// </summary>
    private void OnDisable()
    {
        GameEvents.gameStateEvent -= GameStateChanged;
        GameEvents.triggerCharacterSwayEventHandler -= TriggerCharacterSway;
        GameEvents.triggerCharacterWrapEventHandler -= TriggerCharacterWrap;
        GameEvents.onAllRoomsShownEvent -= OnAllRoomsShown;

        GameEvents.cancelActionEvent -= CancelExit;
        GameEvents.cancelActionEvent -= CancelCubeInteract;

        InputEvents.BlockInputEvent(false, "CancelableBlocker", "OnDisable");
        InputEvents.BlockInputEvent(false, "CharacterAnimation", "OnDisable");
    }

    /// <summary>
    /// Runs once. With Defines.playFirstLevelIntro the intro starts after a one-second delay;
    /// otherwise it starts immediately.
    /// </summary>
    private void OnAllRoomsShown()
    {
        if (allRoomsShown)
            return;

        allRoomsShown = true;

        Debug.Log("CharacterAnimation :: All rooms shown");

        if (Defines.playFirstLevelIntro)
            StartCoroutine(WaitWithPlayIntro());
        else
            PlayIntro();
    }

    /// <summary>
    /// If Start has not run yet, only the flag is stored and Start calls OnAllRoomsShown later,
    /// because PlayIntro needs `tr`.
    /// </summary>
    public void Show()
    {
        showFromStart = true;
        if (started)
            OnAllRoomsShown();
    }

    private System.Collections.IEnumerator WaitWithPlayIntro()
    {
        yield return new WaitForSeconds(1.0f);

        PlayIntro();
    }

    /// <summary>
    /// Spawns the pooled enter effect at the character, hands it to the current room, shows the
    /// character and its optional glow, then triggers the entry animation and starts the sway.
    /// </summary>
    private void PlayIntro()
    {
        GameObject fx = ObjectPooler.instance.GetPooledObject("CharacterEnterFX");
        Transform fxTr = fx.transform;
        character.GetCurrentRoom().AddCharacterIntroFX(fx.GetComponent<CharacterEnterWorldFX>());
        fxTr.position = tr.position;
        fx.SetActive(true);

        characterGeo.SetActive(true);
        ponyTail.SetActive(true);
        glow.SetActive(Defines.showCharacterGlow);
        glowPlane.SetActive(Defines.showCharacterGlowPlane);
        if (Defines.showGenericDebugObjects)
        {
            glow.GetComponent<ObjectEnableAdder>().Instantiate();
            glowPlane.GetComponent<ObjectEnableAdder>().Instantiate();
        }

        // Random.Range with int arguments excludes the upper bound, so this gives 2 or 3. Level 0
        // overrides it: chapter 0 gives 0 with its own clip, and any other chapter gives 1.
        int variation = Random.Range(2, 4);
        string audioClipName = "CharacterEnterLevel";

        if (TrackingManager.tracker.currLevel == 0)
        {
            if (TrackingManager.tracker.currChapter == 0)
            {
                variation = 0;
                audioClipName = "CharacterEnterFirstLevel";
            }
            else
                variation = 1;
        }

        SoundManager.PlaySFXClip(audioClipName);

        animator.SetInteger("entryVariation", variation);
        animator.SetTrigger("entry");

        // Seeds the room position first so the first sway sample sees no movement. The coroutine
        // is started by name so that StopCoroutine("SwayUpdate") can stop it.
        lastPosition = character.GetCurrentRoom().transform.position;
        StartCoroutine("SwayUpdate");
    }

    /// <summary>
    /// Runs after animation has posed the skeleton each frame, so the glow plane follows the final
    /// hip position. The null check relies on Unity reporting destroyed objects as null.
    /// </summary>
    private void LateUpdate()
    {
        if (glowPlaneExists)
        {
            if (glowPlane == null)
            {
                glowPlaneExists = false;
                return;
            }

            glowPlaneTR.position = hipBone.position;
        }
    }

    /// <summary>
    /// Each sample takes the room's movement since the last sample, scales and clamps it, and eases
    /// the local position toward startPos minus that movement, so the character lags opposite to
    /// the room. For example, a room move of +0.1 on x with multiplier 2 gives 0.2, which is within
    /// the 0.8 limit, so the target x is startPos.x − 0.2. The loop ends for good once enableSway
    /// is false.
    /// </summary>
    System.Collections.IEnumerator SwayUpdate()
    {
        while (enableSway)
        {
            Vector3 currentPosition = character.GetCurrentRoom().transform.position;
            Vector3 positionDelta = (currentPosition - lastPosition) * swayMultiplier;
            lastPosition = currentPosition;
            positionDelta.x = Mathf.Clamp(positionDelta.x, -swayLimits.x, swayLimits.x);
            positionDelta.y = Mathf.Clamp(positionDelta.y, -swayLimits.y, swayLimits.y);
            positionDelta.z = Mathf.Clamp(positionDelta.z, -swayLimits.z, swayLimits.z);

            Vector3 targetPosition = startPos - positionDelta;

            // The animator sway parameters are updated only while the position has not yet reached
            // the target.
            if (transform.localPosition != targetPosition)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, Time.deltaTime * swayCorrectionSpeed);
                // Eases toward the absolute local target clamped to [-1, 1], not toward the offset
                // alone, so a nonzero startPos also feeds these parameters.
                horizontalSway = Mathf.Lerp(horizontalSway, Mathf.Clamp(targetPosition.x, -1.0f, 1.0f), Time.deltaTime * swayCorrectionSpeed);
                verticalSway = Mathf.Lerp(verticalSway, Mathf.Clamp(targetPosition.y, -1.0f, 1.0f), Time.deltaTime * swayCorrectionSpeed);

                animator.SetFloat("horizontalSway", horizontalSway);
                animator.SetFloat("verticalSway", verticalSway);
            }
            yield return new WaitForSeconds(swayUpdateFrequency);
        }
    }

    private void SwayBackComplete()
    {
    }

    /// <summary>
    /// Entering Playing restarts the idle timer and the variation cycle.
    /// </summary>
    private void GameStateChanged(GameEvents.GameState state)
    {
        if (state == GameEvents.GameState.Playing)
            ResetVariationTime();
    }

    private void TriggerCharacterSway(Vector2 offset)
    {
        if (moving)
            return;
    
    }

    /// <summary>
    /// Ignored while moving. Any item interaction still recorded in LocomotionVariation is
    /// completed first, so that wrapping does not drop it.
    /// </summary>
    private void TriggerCharacterWrap()
    {
        if (moving)
            return;

        FinishItemInteraction();
        ResetLocalposition();
        animator.SetTrigger("swayWrap");
    }

    /// <summary>
    /// A 0.1 s linear DOTween back to the rest position, skipped when the character is already
    /// there.
    /// </summary>
    private void ResetLocalposition()
    {
        if (tr.localPosition != startPos)
            tr.DOLocalMove(startPos, 0.1f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Builds the step queue for a path and starts playing it. The queue holds a start entry, then
    /// for each connection any interaction marker and a transition, and then one terminal entry.
    /// For example, [Right Direct, Up Direct] gives startRight, leftUp, downStop. Null or empty
    /// input logs an error and returns null without touching state. ClosedExit entries in the
    /// passed array are overwritten.
    /// </summary>
    public List<Direction> ConnectionsToDirection(RoomConnection[] path)
    {
        if (path == null || path.Length <= 0)
        {
            Debug.LogError("No path found!");
            return null;
        }

        if (directions.Count > 0)
            directions.Clear();

        ResetLocalposition();
        ResetVariationTime();

        RoomConnection.ConnectionType type = path[0].Type;
        RoomConnection.Direction nextDir = path[0].GetDirection();

        // For the start entry ClosedExit counts as walking; teleporter types start with
        // startTeleport.
        if (type == RoomConnection.ConnectionType.Direct || type == RoomConnection.ConnectionType.Exit || type == RoomConnection.ConnectionType.ClosedExit || type == RoomConnection.ConnectionType.Lever || type == RoomConnection.ConnectionType.Cube || type == RoomConnection.ConnectionType.Switch)
        {
            switch (path[0].GetDirection())
            {
                case RoomConnection.Direction.Left:
                    directions.Add(Direction.startLeft);
                    break;
                case RoomConnection.Direction.Right:
                    directions.Add(Direction.startRight);
                    break;
                case RoomConnection.Direction.Up:
                    directions.Add(Direction.startUp);
                    break;
                case RoomConnection.Direction.Down:
                    directions.Add(Direction.startDown);
                    break;
            }
        }
        else
            directions.Add(Direction.startTeleport);

        bool cubeInteract = false;

        for (int i = 0; i < path.Length; i++)
        {
            type = path[i].Type;
            nextDir = path[i].GetDirection();

            RoomConnection.Direction nextDirection = RoomConnection.Direction.None;
            RoomConnection.ConnectionType nextType = RoomConnection.ConnectionType.Direct;

            // A ClosedExit becomes Exit only if an earlier non-final connection was a Cube;
            // otherwise it becomes Direct. The change is written back into the path array, so the
            // caller's data is changed too.
            if (type == RoomConnection.ConnectionType.ClosedExit)
            {
                if (cubeInteract)
                {
                    path[i].type = RoomConnection.ConnectionType.Exit;
                    type = path[i].Type;
                }
                else
                {
                    path[i].type = RoomConnection.ConnectionType.Direct;
                    type = path[i].Type;
                }
            }

            // Lookahead: on the last connection nextDirection stays None and nextType stays
            // Direct, so the switch below adds nothing and the terminal entry is added after the
            // loop.
            if (i < path.Length - 1)
            {
                nextDirection = path[i+1].GetDirection();
                nextType = path[i + 1].type;
                if (nextType == RoomConnection.ConnectionType.ClosedExit)
                    nextType = RoomConnection.ConnectionType.Direct;
            }

            if (type == RoomConnection.ConnectionType.Direct || type == RoomConnection.ConnectionType.Exit || type == RoomConnection.ConnectionType.Lever || type == RoomConnection.ConnectionType.Cube || type == RoomConnection.ConnectionType.Switch)
            {
                // Interaction markers on a non-final connection are queued before its transition,
                // and locomotionDefaultState is queued after it. A Cube here also makes any later
                // ClosedExit count as an Exit.
                if (i < path.Length - 1)
                {
                    if (type == RoomConnection.ConnectionType.Lever)
                        directions.Add(Direction.leverActive);
                    else if (type == RoomConnection.ConnectionType.Cube)
                    {
                        directions.Add(Direction.cubeActive);
                        cubeInteract = true;
                    }
                    else if (type == RoomConnection.ConnectionType.Switch)
                        directions.Add(Direction.switchActive);
                }

                // The transition combines the arrival side, which is the opposite of nextDir, with
                // the next connection's direction. A reversal, such as Left followed by Right,
                // matches no case and adds no entry.
                switch (nextDir)
                {
                    case RoomConnection.Direction.Left:
                        if (nextType == RoomConnection.ConnectionType.Direct || nextType == RoomConnection.ConnectionType.Exit || nextType == RoomConnection.ConnectionType.Lever || nextType == RoomConnection.ConnectionType.Cube || nextType == RoomConnection.ConnectionType.Switch)
                        {
                            switch (nextDirection)
                            {
                                case RoomConnection.Direction.Left:
                                    directions.Add(Direction.rightLeft);
                                    break;
                                case RoomConnection.Direction.Up:
                                    directions.Add(Direction.rightUp);
                                    break;
                                case RoomConnection.Direction.Down:
                                    directions.Add(Direction.rightDown);
                                    break;
                            }
                        }
                        else if (nextType == RoomConnection.ConnectionType.Teleporter || nextType == RoomConnection.ConnectionType.TeleporterAndCube)
                            directions.Add(Direction.rightTeleport);
                        break;
                    case RoomConnection.Direction.Right:
                        if (nextType == RoomConnection.ConnectionType.Direct || nextType == RoomConnection.ConnectionType.Exit || nextType == RoomConnection.ConnectionType.Lever || nextType == RoomConnection.ConnectionType.Cube || nextType == RoomConnection.ConnectionType.Switch)
                        {
                            switch (nextDirection)
                            {
                                case RoomConnection.Direction.Right:
                                    directions.Add(Direction.leftRight);
                                    break;
                                case RoomConnection.Direction.Up:
                                    directions.Add(Direction.leftUp);
                                    break;
                                case RoomConnection.Direction.Down:
                                    directions.Add(Direction.leftDown);
                                    break;
                            }
                        }
                        else if (nextType == RoomConnection.ConnectionType.Teleporter || nextType == RoomConnection.ConnectionType.TeleporterAndCube)
                            directions.Add(Direction.leftTeleport);
                        break;
                    case RoomConnection.Direction.Up:
                        if (nextType == RoomConnection.ConnectionType.Direct || nextType == RoomConnection.ConnectionType.Exit || nextType == RoomConnection.ConnectionType.Lever || nextType == RoomConnection.ConnectionType.Cube || nextType == RoomConnection.ConnectionType.Switch)
                        {
                            switch (nextDirection)
                            {
                                case RoomConnection.Direction.Left:
                                    directions.Add(Direction.downLeft);
                                    break;
                                case RoomConnection.Direction.Right:
                                    directions.Add(Direction.downRight);
                                    break;
                                case RoomConnection.Direction.Up:
                                    directions.Add(Direction.downUp);
                                    break;
                            }
                        }
                        else if (nextType == RoomConnection.ConnectionType.Teleporter || nextType == RoomConnection.ConnectionType.TeleporterAndCube)
                            directions.Add(Direction.downTeleport);
                        break;
                    case RoomConnection.Direction.Down:
                        if (nextType == RoomConnection.ConnectionType.Direct || nextType == RoomConnection.ConnectionType.Exit || nextType == RoomConnection.ConnectionType.Lever || nextType == RoomConnection.ConnectionType.Cube || nextType == RoomConnection.ConnectionType.Switch)
                        {
                            switch (nextDirection)
                            {
                                case RoomConnection.Direction.Left:
                                    directions.Add(Direction.upLeft);
                                    break;
                                case RoomConnection.Direction.Right:
                                    directions.Add(Direction.upRight);
                                    break;
                                case RoomConnection.Direction.Down:
                                    directions.Add(Direction.upDown);
                                    break;
                            }
                        }
                        else if (nextType == RoomConnection.ConnectionType.Teleporter || nextType == RoomConnection.ConnectionType.TeleporterAndCube)
                            directions.Add(Direction.upTeleport);
                        break;
                    case RoomConnection.Direction.None:
                        break;
                }

                if (i < path.Length - 1)
                {
                    if (type == RoomConnection.ConnectionType.Lever || type == RoomConnection.ConnectionType.Cube || type == RoomConnection.ConnectionType.Switch)
                        directions.Add(Direction.locomotionDefaultState);
                }
            }
            else if (type == RoomConnection.ConnectionType.Teleporter)
            {
                switch (nextDirection)
                {
                    case RoomConnection.Direction.Left:
                        directions.Add(Direction.teleportLeft);
                        break;
                    case RoomConnection.Direction.Right:
                        directions.Add(Direction.teleportRight);
                        break;
                    case RoomConnection.Direction.Down:
                        directions.Add(Direction.teleportDown);
                        break;
                    case RoomConnection.Direction.Up:
                        directions.Add(Direction.teleportUp);
                        break;
                }
            }
            else if (type == RoomConnection.ConnectionType.TeleporterAndCube)
            {
                switch (nextDirection)
                {
                    case RoomConnection.Direction.Left:
                        directions.Add(Direction.teleportCubeLeft);
                        break;
                    case RoomConnection.Direction.Right:
                        directions.Add(Direction.teleportCubeRight);
                        break;
                    case RoomConnection.Direction.Down:
                        directions.Add(Direction.teleportCubeDown);
                        break;
                    case RoomConnection.Direction.Up:
                        directions.Add(Direction.teleportCubeUp);
                        break;
                }
            }
        }
        // After the loop, type and nextDir hold the last connection's values, which choose the
        // terminal entry: a stop for walking types (with any marker around it), teleportStop,
        // teleportCubeStop, or an exit animation.
        if (type == RoomConnection.ConnectionType.Direct || type == RoomConnection.ConnectionType.Lever || type == RoomConnection.ConnectionType.Cube || type == RoomConnection.ConnectionType.Switch)
        {
            if (type == RoomConnection.ConnectionType.Lever)
                directions.Add(Direction.leverActive);
            else if (type == RoomConnection.ConnectionType.Cube)
                directions.Add(Direction.cubeActive);
            else if (type == RoomConnection.ConnectionType.Switch)
                directions.Add(Direction.switchActive);

            switch (nextDir)
            {
                case RoomConnection.Direction.Left:
                    directions.Add(Direction.rightStop);
                    break;
                case RoomConnection.Direction.Right:
                    directions.Add(Direction.leftStop);
                    break;
                case RoomConnection.Direction.Up:
                    directions.Add(Direction.downStop);
                    break;
                case RoomConnection.Direction.Down:
                    directions.Add(Direction.upStop);
                    break;
            }

            if (type == RoomConnection.ConnectionType.Lever || type == RoomConnection.ConnectionType.Cube || type == RoomConnection.ConnectionType.Switch)
                directions.Add(Direction.locomotionDefaultState);
        }
        else if (type == RoomConnection.ConnectionType.Teleporter)
            directions.Add(Direction.teleportStop);
        else if (type == RoomConnection.ConnectionType.TeleporterAndCube)
            directions.Add(Direction.teleportCubeStop);
        else if (type == RoomConnection.ConnectionType.Exit)
        {
            switch (nextDir)
            {
                case RoomConnection.Direction.Left:
                    directions.Add(Direction.rightExit);
                    break;
                case RoomConnection.Direction.Right:
                    directions.Add(Direction.leftExit);
                    break;
                case RoomConnection.Direction.Down:
                    directions.Add(Direction.upExit);
                    break;
                case RoomConnection.Direction.Up:
                    directions.Add(Direction.downExit);
                    break;
            }
        }

        // Resets the step counter and marks the character as moving before the first step plays.
        // It also halts sway so the coroutine does not move the character during the path, and
        // blocks input until AnimStarted, SwayComplete, IdleAnimComplete or ExitReached releases
        // it.
        currentDirection = 0;
        moving = true;
        StopCoroutine("SwayUpdate");
        InputEvents.BlockInputEvent(true, "CharacterAnimation", "ConnectionsToDirection");
        StartAnimationSequence();
        charAudio.Move();

        return directions;
    }

    /// <summary>
    /// Clears any pending idle trigger so it cannot pre-empt the first movement, then plays the
    /// head of the queue.
    /// </summary>
    public void StartAnimationSequence()
    {
        if (directions.Count <= 0 || directions == null)
        {
            Debug.LogError("Found no directions!", this);
            return;
        }

        animator.ResetTrigger("idle");
        Move(directions[0]);
    }

    /// <summary>
    /// Marker entries only set LocomotionVariation (1 lever, 2 cube, 3 switch, 0 default) and
    /// advance at once through OnMoveFinished, so consecutive markers are consumed in one call. Any
    /// other entry resets and then sets the trigger with its own name, so a stale copy of that
    /// trigger cannot fire twice.
    /// </summary>
    private void Move(Direction direction)
    {
        if (direction == Direction.leverActive)
        {
            animator.SetInteger("LocomotionVariation", 1);
            OnMoveFinished();
        }
        else if (direction == Direction.cubeActive)
        {
            animator.SetInteger("LocomotionVariation", 2);
            OnMoveFinished();
        }
        else if(direction == Direction.switchActive)
        {
            animator.SetInteger("LocomotionVariation", 3);
            OnMoveFinished();
        }
        else if (direction == Direction.locomotionDefaultState)
        {
            animator.SetInteger("LocomotionVariation", 0);
            OnMoveFinished();
        }
        else
        {
            animator.ResetTrigger(direction.ToString());
            animator.SetTrigger(direction.ToString());
            if (cubeInteractionRegistered)
            {
                cubeInteractionRegistered = false;
                InputEvents.BlockInputEvent(false, "CancelableBlocker", "CharacterAnimation:AnimStarted:cubeInteraction");
            }
        }
    }

    /// <summary>
    /// LocomotionVariation records which item interaction is under way. This completes it on the
    /// current room and sets the value back to 0 so the same interaction is not triggered twice.
    /// </summary>
    public void FinishItemInteraction()
    {
        int gameLocomotionState = animator.GetInteger("LocomotionVariation");

        if (gameLocomotionState != 0)
        {
            if (gameLocomotionState == 1)
                ItemInteract("Lever");
            else if (gameLocomotionState == 2)
                ItemInteract("Cube");
            else if (gameLocomotionState == 3)
                ItemInteract("Switch");

            animator.SetInteger("LocomotionVariation", 0);
        }
    }

    /// <summary>
    /// Removes the finished head, so the queue must not be empty here: List.RemoveAt(0) throws on
    /// an empty list. When the last step finishes it stops movement audio and re-seeds lastPosition
    /// so the whole path's room motion is not read as one sway jump. It then restarts sway, returns
    /// to idle and notifies Character.
    /// </summary>
    public void OnMoveFinished()
    {
        directions.RemoveAt(0);
        if (directions.Count > 0)
            Move(directions[0]);
        else
        {
            charAudio.StopMove();
            Vector3 currentPosition = character.GetCurrentRoom().transform.position;
            lastPosition = currentPosition;
            StartCoroutine("SwayUpdate");
            moving = false;
            ResetVariationTime();
            animator.SetInteger("LocomotionVariation", 0);
            animator.SetTrigger("idle");

            character.OnMoveComplete();
            Debug.Log("cubeInteractionRegistered " + cubeInteractionRegistered);
        }
    }

    /// <summary>
    /// Ignored during a path; otherwise returns to idle and releases the movement blocker.
    /// </summary>
    public void SwayComplete()
    {
        if (moving)
            return;

        ResetVariationTime();
        animator.SetTrigger("idle");
        InputEvents.BlockInputEvent(false, "CharacterAnimation", "SwayComplete");
    }

    /// <summary>
    /// Called as the step at the head of the queue begins. Exit steps store a cancel jump time,
    /// announce the exit, swap the cancel handler from cube to exit and raise the cancelable
    /// blocker. Teleport steps play their sound. The input blocker is released for the final
    /// non-exit step. During a cube interaction (LocomotionVariation 2) the step's cancel time is
    /// stored and a cube cancel is registered.
    /// </summary>
    public void AnimStarted(int triggerCharacter)
    {
        if (directions.Count > 0)
        {
            Direction dir = directions[0];
            bool exitReached = false;
            if (dir == Direction.leftExit || dir == Direction.upExit || dir == Direction.rightExit || dir == Direction.downExit)
            {
                switch (dir)
                {
                    case Direction.leftExit:
                        cancelAnimBreakTime = 3.02f;
                        break;
                    case Direction.rightExit:
                        cancelAnimBreakTime = 2.0f;
                        break;
                    case Direction.upExit:
                        cancelAnimBreakTime = 2.0f;
                        break;
                    case Direction.downExit:
                        cancelAnimBreakTime = 3.01f;
                        break;
                }
                exitReached = true;
                GameEvents.CharacterAtExitEvent();
                // Removing before adding keeps the exit handler subscribed once, and leaves no
                // cube handler alongside it.
                GameEvents.cancelActionEvent -= CancelCubeInteract;
                GameEvents.cancelActionEvent += CancelExit;
                InputEvents.BlockInputEvent(true, "CancelableBlocker", "CharacterAnimation:AnimStarted:atExit");
            }
            else if (dir == Direction.downTeleport || dir == Direction.upTeleport || dir == Direction.leftTeleport || dir == Direction.rightTeleport || dir == Direction.startTeleport)
                SoundManager.PlaySFXClip("teleporting");

            // Character receives the count before the increment at the end of this method, so the
            // first reported step is 0.
            if (triggerCharacter == 0)
                character.OnMoveUpdate(currentDirection, exitReached);

            // "Final step" means one entry left, or two entries where the second is the trailing
            // locomotionDefaultState. For example, [rightStop, locomotionDefaultState] releases
            // input here.
            if (!exitReached && (directions.Count == 1 || (directions.Count == 2 && directions[1] == Direction.locomotionDefaultState)))
                InputEvents.BlockInputEvent(false, "CharacterAnimation", "AnimStarted");
            else if (animator.GetInteger("LocomotionVariation") == 2)
            {
                // Seconds into the current state where a cube cancel resumes. Steps not listed,
                // such as teleports and exits, get -1, so cancelling then only releases the
                // blocker.
                switch (dir)
                {
                    case Direction.leftRight:
                        cancelAnimBreakTime = 6.15f;
                        break;
                    case Direction.leftUp:
                        cancelAnimBreakTime = 6.17f;
                        break;
                    case Direction.leftDown:
                        cancelAnimBreakTime = 6.17f;
                        break;
                    case Direction.leftStop:
                        cancelAnimBreakTime = 6.0f;
                        break;
                    case Direction.rightLeft:
                        cancelAnimBreakTime = 6.17f;
                        break;
                    case Direction.rightUp:
                        cancelAnimBreakTime = 6.17f;
                        break;
                    case Direction.rightDown:
                        cancelAnimBreakTime = 6.18f;
                        break;
                    case Direction.rightStop:
                        cancelAnimBreakTime = 6.0f;
                        break;
                    case Direction.upDown:
                        cancelAnimBreakTime = 6.18f;
                        break;
                    case Direction.upLeft:
                        cancelAnimBreakTime = 6.18f;
                        break;
                    case Direction.upRight:
                        cancelAnimBreakTime = 6.15f;
                        break;
                    case Direction.upStop:
                        cancelAnimBreakTime = 6.0f;
                        break;
                    case Direction.downUp:
                        cancelAnimBreakTime = 6.15f;
                        break;
                    case Direction.downLeft:
                        cancelAnimBreakTime = 6.14f;
                        break;
                    case Direction.downRight:
                        cancelAnimBreakTime = 6.13f;
                        break;
                    case Direction.downStop:
                        cancelAnimBreakTime = 6.0f;
                        break;
                    default:
                        cancelAnimBreakTime = -1.0f;
                        break;
                }

                cubeInteractionRegistered = true;
                InputEvents.BlockInputEvent(true, "CancelableBlocker", "CharacterAnimation:AnimStarted:cubeInteraction");
                GameEvents.cancelActionEvent += CancelCubeInteract;
            }
        }

        if (triggerCharacter == 0)
            currentDirection++;
    }

    /// <summary>
    /// Advances to the next queued step.
    /// </summary>
    public void AnimComplete()
    {
        OnMoveFinished();
    }

    /// <summary>
    /// One-shot: it unsubscribes itself and releases the cancelable blocker. If a break time is
    /// stored and the state's elapsed time (length × normalizedTime) is still below it, the same
    /// state is cross-faded over 0.2 s to that time. For example, leftExit stores 3.02, and a 4 s
    /// state at normalizedTime 0.5 has elapsed 2.0, so it jumps to 3.02 s. The break time is not
    /// cleared here; ExitReached clears it.
    /// </summary>
    private void CancelExit()
    {
        GameEvents.cancelActionEvent -= CancelExit;
        InputEvents.BlockInputEvent(false, "CancelableBlocker", "CharacterAnimation:ExitReached");
        if (cancelAnimBreakTime == -1.0f)
            return;
        Debug.Log("Character animation :: cancel exit animation " + cancelAnimBreakTime);
        AnimatorStateInfo currentInfo = animator.GetCurrentAnimatorStateInfo(0);
        Debug.Log("CurrTime : " + (currentInfo.length * currentInfo.normalizedTime) + " cancelAnimBreakTime " + cancelAnimBreakTime);
        if ((currentInfo.length * currentInfo.normalizedTime) < cancelAnimBreakTime)
            animator.CrossFadeInFixedTime(currentInfo.fullPathHash, 0.2f, 0, cancelAnimBreakTime);
    }

    /// <summary>
    /// Works like CancelExit, but it finishes the pending item interaction before skipping ahead,
    /// so the item still reacts. It also always clears the break time afterwards.
    /// </summary>
    private void CancelCubeInteract()
    {
        GameEvents.cancelActionEvent -= CancelCubeInteract;
        InputEvents.BlockInputEvent(false, "CancelableBlocker", "CharacterAnimation:CubeInteractionCanceled");
        if (cancelAnimBreakTime == -1.0f)
            return;
        Debug.Log("Character animation :: cancel cube interaction " + cancelAnimBreakTime);
        AnimatorStateInfo currentInfo = animator.GetCurrentAnimatorStateInfo(0);
        Debug.Log("CurrTime : " + (currentInfo.length * currentInfo.normalizedTime) + " cancelAnimBreakTime " + cancelAnimBreakTime);
        if ((currentInfo.length * currentInfo.normalizedTime) < cancelAnimBreakTime)
        {
            FinishItemInteraction();
            animator.CrossFadeInFixedTime(currentInfo.fullPathHash, 0.1f, 0, cancelAnimBreakTime);
        }
        cancelAnimBreakTime = -1.0f;
    }

    public void RunHintError()
    {
        animator.SetTrigger("wrongHint");
    }

    /// <summary>
    /// Clears the interaction variation even mid-path, but only returns to idle when no path is
    /// playing.
    /// </summary>
    public void HintErrorComplete()
    {
        ResetVariationTime();
        animator.SetInteger("LocomotionVariation", 0);
        if (moving)
            return;

        animator.SetTrigger("idle");
    }

    /// <summary>
    /// Ends the character at an exit. Unity's Destroy takes effect at the end of the frame, so the
    /// remaining statements still run. They release both blockers and the exit cancel handler, then
    /// fire ExitReachedEvent.
    /// </summary>
    public void ExitReached()
    {
        directions.Clear();
        charAudio.StopMove();
        moving = false;
        Destroy(this.gameObject);
        GameEvents.cancelActionEvent -= CancelExit;
        InputEvents.BlockInputEvent(false, "CancelableBlocker", "CharacterAnimation:ExitReached");
        InputEvents.BlockInputEvent(false, "CharacterAnimation", "ExitReached");
        GameEvents.ExitReachedEvent();
        cancelAnimBreakTime = -1.0f;
    }

    /// <summary>
    /// Same completion handling as HintErrorComplete, after the entry animation.
    /// </summary>
    public void IntroComplete()
    {
        ResetVariationTime();
        animator.SetInteger("LocomotionVariation", 0);
        if (moving)
            return;

        animator.SetTrigger("idle");
    }

    /// <summary>
    /// Maps the interaction name to the room's item type: Lever to Button, Cube to PowerCore,
    /// Switch to PortalButton. Any other name leaves the item null, and that null is still passed
    /// to TriggerItemInteraction.
    /// </summary>
    public void ItemInteract(string itemType)
    {
        Room room = character.GetCurrentRoom();
        Item item = null;

        if(itemType == "Lever")
            item = room.GetItem(ItemData.Type.Button);
        else if (itemType == "Cube")
            item = room.GetItem(ItemData.Type.PowerCore);
        else if (itemType == "Switch")
            item = room.GetItem(ItemData.Type.PortalButton);

        room.TriggerItemInteraction(item);
    }

    /// <summary>
    /// Chooses the next idle variation. A nonzero animator variation means one just played, so the
    /// timer restarts and the next request is 0. Once VariationDelay has passed, the cycle
    /// advances: from 0 it plays 1, then 2, then 3 only if the room has a Direct connection going
    /// Up. Next comes 9 only if the room has a closed EnergyField wall on the Right, then 10, after
    /// which 11 wraps to 1. Skipped values fall through to the next check.
    /// </summary>
    public void IdleAnimComplete()
    {
        if (moving)
        {
            Debug.Log("IdleAnimComplete :: but moving");
            return;
        }

        int var = 0;

        if (animator.GetInteger("variation") != 0)
            lastVariationTime = Time.time;

        if (Time.time - lastVariationTime >= VariationDelay)
        {
            currentVariation++;
            Room currRoom = character.GetCurrentRoom();
            if (currentVariation == 3)
            {
                List<RoomConnection> connections = currRoom.GetConnections();
                currentVariation = 7;
                foreach (RoomConnection connection in connections)
                {
                    if (connection.type == RoomConnection.ConnectionType.Direct && connection.GetDirection() == RoomConnection.Direction.Up)
                    {
                        currentVariation = 3;
                        break;
                    }
                }
            }
            else if (currentVariation == 4)
                currentVariation = 7;

            if (currentVariation == 7)
            {
                Wall[] rWalls = currRoom.GetWalls();
                currentVariation = 11;
                foreach (Wall wall in rWalls)
                {
                    if (wall.GetWallType() == WallData.Type.EnergyField && !wall.IsOpen() && wall.direction == RoomData.Wall.Right)
                    {
                        Debug.Log("play electricute right animation");
                        currentVariation = 9;
                        break;
                    }
                }
            }
            else if (currentVariation == 8)
                currentVariation = 11;

            if (currentVariation == 11)
                currentVariation = 1;

            var = currentVariation;
        }
        // Input is released on every call, whether or not a variation was chosen.
        InputEvents.BlockInputEvent(false, "CharacterAnimation", "IdleAnimComplete");
        animator.SetInteger("variation", var);
    }

    /// <summary>
    /// Restarts the idle timer and the variation cycle, and writes 0 to the animator so no idle
    /// variation stays requested.
    /// </summary>
    public void ResetVariationTime()
    {
        lastVariationTime = Time.time;
        currentVariation = 0;
        animator.SetInteger("variation", currentVariation);
    }

    /// <summary>
    /// Sparks are parented to the hip bone so they move with the pose. When the pool returns
    /// nothing, no sparks appear and no sound plays.
    /// </summary>
    public void AddSparks()
    {
        GameObject sparks = ObjectPooler.instance.GetPooledObject("ElectricSparks");

        if(sparks != null)
        {
            Transform sparksTr = sparks.transform;
            sparksTr.parent = hipBone;
            sparks.SetActive(true);
            charAudio.PlayElectrocution();
        }
    }

    public void PlayIdleSFX()
    {
        charAudio.PlayIdleLoop();
    }

    public void StopIdleSFX()
    {
        charAudio.StopIdleLoop();
    }

    /// <summary>
    /// Pony tail visibility goes out through a global event rather than toggling `ponyTail`
    /// directly.
    /// </summary>
    public void EnablePonyTail()
    {
        GameEvents.EnablePonyTailEvent(true);
    }

    public void DisablePonyTail()
    {
        GameEvents.EnablePonyTailEvent(false);
    }

    public void PlayAtExitSFX()
    {
        SoundManager.PlaySFXClip("CharacterExitLevel");
    }
}
