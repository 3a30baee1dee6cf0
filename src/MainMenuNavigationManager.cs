/*
 * Turns mouse or first-touch drags into pillar movement in the main menu. Update tracks a press
 * and waits until it moves more than 20 pixels. It then locks the drag to the dominant axis and
 * passes the offset, in units of unitOffset pixels, to PillarManager: as a Y offset in chapter
 * select or an X offset in level select. On release it hands over the last frame's movement and
 * plays a spin sound. Block events keep a table of named blockers, and navigation runs only while
 * that table is empty.
 */
using UnityEngine;
using System.Collections;

public class MainMenuNavigationManager : MonoBehaviour
{
    public Transform scalePlane;

    public bool logActiveInputBlockers;

    public ActiveBlockersLabel blockerLabel;

    PillarManager pillarManager;

    /// <summary>
    /// Screen pixels per drag unit, measured from scalePlane in UpdateWorldScale.
    /// </summary>
    float unitOffset;

    bool mouseIsDown;
    bool movementCanceled;
    bool moved;

    Vector3 previouseMousePos;
    Vector3 mouseSpeed;
    float limitOffset;

    bool navigationEnabled = false;
        
    bool movedX = true;

    /// <summary>
    /// Maps each blocker identifier to its message; any entry disables navigation.
    /// </summary>
    Hashtable blockers = new Hashtable();

    MainMenuEvents.MainMenuState state = MainMenuEvents.MainMenuState.None;
    private Vector3 startMousePos;

    private void OnEnable()
    {
        MainMenuEvents.updateWorldScalePlaneEvent += UpdateWorldScale;

        MainMenuEvents.mainMenuStateEvent += HandleMainMenuState;

        MainMenuEvents.blockInputEvent += HandleBlockInputEvent;
    }

    private void OnDisable()
    {
        MainMenuEvents.updateWorldScalePlaneEvent -= UpdateWorldScale;

        MainMenuEvents.mainMenuStateEvent -= HandleMainMenuState;

        MainMenuEvents.blockInputEvent -= HandleBlockInputEvent;
    }
    
    void Awake ()
    {
        pillarManager = GetComponent<PillarManager>();

        // Called here so unitOffset is set before any drag is measured.
        UpdateWorldScale();
    }

    private void HandleMainMenuState(MainMenuEvents.MainMenuState menuState, float time, Hashtable data)
    {
        this.state = menuState;
    }

    void HandleBlockInputEvent(bool isBlocked, string identifier, string message)
    {
        if (logActiveInputBlockers)
        {
            Debug.LogWarning("BLocked input called " + this.enabled + " Identifier : " + identifier + " message : " + message);
        }
        if (isBlocked)
        {
            // A press in progress is cancelled only when a new identifier arrives, and it stays
            // ignored until the button or touch is released.
            if (mouseIsDown && blockers[identifier] == null)
            {
                movementCanceled = true;
            }

            mouseIsDown = false;
            blockers[identifier] = message;
            navigationEnabled = false;  

            MainMenuEvents.NavigationEnabledEvent(false);
        }
        else
        {
            // The identifier "all", in any letter case, lifts every blocker at once.
            if(identifier.ToLower() == "all")
            {
                blockers.Clear();
            }
            else if (blockers[identifier] != null)
            {
                blockers.Remove(identifier);
            }

            // Navigation comes back only when the last blocker is gone; removing one of several
            // leaves it off.
            if (blockers.Count == 0)
            {                
                movementCanceled = false;

                navigationEnabled = true;
                MainMenuEvents.NavigationEnabledEvent(true);
            }
        }

        if (logActiveInputBlockers)
        {
            Debug.Log("Blockers active : " + blockers.Count);            
        }

        blockerLabel.UpdateLabel(blockers);
    }

    // Update is called once per frame
    void Update ()
    {
        // Escape is checked before the navigation guard, so it is reported even while input is
        // blocked.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameEvents.EscapePressedEvent();
        }

        if (!navigationEnabled)
        {
            return;
        }

        Vector3 mousePos = Input.mousePosition;

        int touches = Input.touchCount;

        // Without touches mousePos is the mouse position.
        if (touches > 0)
        {
            mousePos = Input.GetTouch(0).position;
        }

        // && binds tighter than ||, so this is either a first-touch begin or a left mouse press.
        if (touches > 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetMouseButtonDown(0))
        {
            pillarManager.InputStart();

            previouseMousePos = mousePos;
            startMousePos = previouseMousePos;

            mouseIsDown = true;
            moved = false;
        }

        if(!movementCanceled && mouseIsDown)
        {
            float offsetX = (mousePos.x - startMousePos.x) / unitOffset;
            float offsetY = (mousePos.y - startMousePos.y) / unitOffset;

            // The 20 pixel dead zone keeps a tap from counting as a drag, and the axis is chosen
            // only once, on the first frame past it.
            if (Mathf.Abs(mousePos.x - startMousePos.x) > 20f || Mathf.Abs(mousePos.y - startMousePos.y) > 20f)
            {
                if(!moved)
                {
                    if (Mathf.Abs(mousePos.x - startMousePos.x) > Mathf.Abs(mousePos.y - startMousePos.y))
                    {
                        this.movedX = true;

                        // limitOffset cancels the offset already reached at the threshold so the
                        // pillar starts from zero. With unitOffset 100, crossing at 25 pixels
                        // gives -0.25, and a 125 pixel drag then sends 1.0.
                        limitOffset = -offsetX;
                    }                  
                    else
                    {
                        this.movedX = false;
                        limitOffset = -offsetY;
                    }

                                        
                    moved = true;

                    MainMenuEvents.NavigationMovedEvent();
                }

                
            }

            if (moved)
            {
                float val = movedX ? offsetX : offsetY;

                if(state == MainMenuEvents.MainMenuState.ChapterSelect)
                {
                    pillarManager.SetYOffset(val + limitOffset, movedX);
                }
                else if (state == MainMenuEvents.MainMenuState.LevelSelect)
                {
                    pillarManager.SetXOffset(val + limitOffset, movedX);
                }
                
                

                // Only the last frame's delta is kept, and InputDone receives it as the release
                // speed.
                mouseSpeed = mousePos - previouseMousePos;
            }

            previouseMousePos = mousePos;
        }

        if ((touches > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) || Input.GetMouseButtonUp(0))
        {
            movementCanceled = false;

            mouseIsDown = false;
            if(moved)
            {
                pillarManager.InputDone(mouseSpeed, movedX);


                if (state == MainMenuEvents.MainMenuState.ChapterSelect)
                {
                    // Random.Range with ints returns 0, 1 or 2, which picks one of three clip
                    // names.
                    SoundManager.PlaySFXClip("TowerSpinFar_" + Random.Range(0, 3), 1f);
                }
                else if( state == MainMenuEvents.MainMenuState.LevelSelect)
                {
                    SoundManager.PlaySFXClip("TowerSpinNear_" + Random.Range(0, 3), 1f);
                }
            }
            else if(state == MainMenuEvents.MainMenuState.ChapterSelect)
            {
                // A tap without a drag still ends input in chapter select, passing the speed and
                // axis left from the last drag.
                pillarManager.InputDone(mouseSpeed, movedX);
            }
        }
	}

    void UpdateWorldScale()
    {
        float testVal = 1f;
        // Projects a point offset by scalePlane's x and y scale, at the plane's depth, and
        // subtracts the projected world origin; the x difference becomes the pixel size of one
        // drag unit.
        Vector3 n1 = new Vector3(testVal * scalePlane.transform.localScale.x, testVal * scalePlane.transform.localScale.y, scalePlane.transform.position.z);
        n1 = Camera.main.WorldToScreenPoint(n1);
        Vector3 n2 = Camera.main.WorldToScreenPoint(Vector3.zero);
        n1 -= n2;
        unitOffset = n1.x;
    }
}
