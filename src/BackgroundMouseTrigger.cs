/*
 * Turns clicks on the empty background and the escape signal into main menu navigation. Menu
 * events keep a copy of the current menu state and an enable flag, and clear the pending-press
 * flag whenever navigation moves or the UI is used. A background click counts only if it starts
 * and ends off any UI element while level select is showing, and it then returns to chapter
 * select. Escape also returns from level select to chapter select. Elsewhere, escape asks to quit
 * on the main menu, or loads the main menu otherwise.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class BackgroundMouseTrigger : MonoBehaviour
{
    public LevelPackPillarManager levelPackPillarManager;
    public LevelPackData mainMenuLevelData;
    /// <summary>
    /// Set by a press that lands on the background, and cleared by any navigation or UI event, so a
    /// drag that began elsewhere does not count as a click on release.
    /// </summary>
    private bool mouseWasDown = false;

    /// <summary>
    /// Copy of the last state sent through the main menu state event; both back paths test it for
    /// level select.
    /// </summary>
    private MainMenuEvents.MainMenuState state = MainMenuEvents.MainMenuState.None;

    private bool mouseEnabled = true;

    public bool isMainMenu = true;

    void OnEnable()
    {
        MainMenuEvents.navigationMovedEvent += this.NavigationMovedEvent;
        MainMenuEvents.uiInteractionEvent += this.UiInteractionEvent;
        MainMenuEvents.mainMenuStateEvent += HandleMainMenuState;        
        MainMenuEvents.navigationEnabledEvent += this.navigationEnabledEvent;

        GameEvents.escapePressedEvent += this.GoBack;
    }		

    void OnDisable()
    {
        MainMenuEvents.navigationMovedEvent -= this.NavigationMovedEvent;
        MainMenuEvents.uiInteractionEvent -= this.UiInteractionEvent;
        MainMenuEvents.mainMenuStateEvent -= HandleMainMenuState;        
        MainMenuEvents.navigationEnabledEvent -= this.navigationEnabledEvent;

        GameEvents.escapePressedEvent -= this.GoBack;
    }

    void Start()
    {
        
    }

    void GoBack()
    {
        if(!mouseEnabled)
        {
            return;
        }
        Debug.Log("Background Mouse Trigger go back");
        if(state == MainMenuEvents.MainMenuState.LevelSelect)
        {
            SoundManager.PlaySFXClip("UI_TowerButton_1");

            // Same transition and duration as a background click in OnMouseUp.
            MainMenuEvents.MainMenuStateEvent(MainMenuEvents.MainMenuState.ChapterSelect, 
                                      0.8f, null);
        }else
        {
            if(isMainMenu)
            {
                UIEvents.ShowPopupEvent(new PopupData()
                                                { 
                                                    header = "ID_POPUP_HEADER_WARNING", 
                                                    text = "ID_QUIT_POPUP", 
                                                    okButtonText = "ID_POPUP_YES", 
                                                    cancelButtonText = "ID_POPUP_NO", 
                                                    okCallback = this.CloseGame
                                                });
            }else
            {
                // Points the shared current pack at the main menu data before the pillar manager
                // is asked to load the main menu.
                LevelPackManager.currPackData = mainMenuLevelData;
                
                levelPackPillarManager.LoadMainMenu();
            }
            
        }
    }

    void CloseGame()
    {
        Application.Quit();
    }

    void HandleMainMenuState(MainMenuEvents.MainMenuState menuState, float time, Hashtable data)
    {
        state = menuState;
    }

    void NavigationMovedEvent ()
    {
        mouseWasDown = false;
    }

    void UiInteractionEvent ()
    {
        mouseWasDown = false;
    }

    void navigationEnabledEvent (bool enabled)
    {		
        this.mouseEnabled = enabled;		
        mouseWasDown = false;
    }
        
    void OnMouseDown()
    {
        if(!mouseEnabled)
        {
            return;
        }

        // A press on a UI element clears the flag instead of setting it, so the later release is
        // ignored.
        if (EventSystem.current.IsPointerOverGameObject())
        {
            mouseWasDown = false;
            return;
        }     
        
        mouseWasDown = true;
    }

    void OnMouseUp()
    {
        if(!mouseEnabled)
        {
            return;
        }
        // A release over UI, or in any state other than level select, does nothing and leaves the
        // flag as it is.
        if (EventSystem.current.IsPointerOverGameObject() || state != MainMenuEvents.MainMenuState.LevelSelect)
        {
            return;
        }

        if(mouseWasDown)
        {
            SoundManager.PlaySFXClip("UI_TowerButton_1");
            
            MainMenuEvents.MainMenuStateEvent(MainMenuEvents.MainMenuState.ChapterSelect, 
                                            0.8f, null);
            
        }
    }
}
