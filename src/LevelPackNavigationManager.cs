/*
 * Turns mouse or first-touch drags into pillar offsets for the main menu's chapter and level
 * selection screens. Drag input stays off until a blockInputEvent with isBlocked false leaves the
 * blocker table empty, and each blocking event turns it off again. Drags are measured from the
 * press point in units of unitOffset, which UpdateWorldScale computes, and the first move beyond
 * 20 pixels fixes the axis. The state from mainMenuStateEvent chooses whether SetYOffset or
 * SetXOffset receives the offset, and release hands the last frame's motion to InputDone.
 */
using UnityEngine;
using System.Collections;

public class LevelPackNavigationManager : MonoBehaviour {

	public Transform scalePlane;

	public bool logActiveInputBlockers = false;

	public ActiveBlockersLabel blockerLabel;
	private LevelPackPillarManager pillarManager;

	private float unitOffset;

	MainMenuEvents.MainMenuState state = MainMenuEvents.MainMenuState.None;

	bool mouseIsDown = false;

	bool movementCanceled = false;
	bool moved = false;
	private bool movedX = true;
	Vector3 previouseMousePos;
	Vector3 startMousePos;
	Vector3 mouseSpeed;

	float limitOffset = 0;

	/// <summary>
	/// Keys are blocker identifiers and values are their messages; navigation is re-enabled only
	/// when this table is empty.
	/// </summary>
	Hashtable blockers = new Hashtable();

	bool navigationEnabled = false;

	void OnEnable()
	{
		MainMenuEvents.updateWorldScalePlaneEvent += UpdateWorldScale;
		MainMenuEvents.mainMenuStateEvent += HandleMainMenuState;
		MainMenuEvents.blockInputEvent += HandleBlockInputEvent;
	}

	void OnDisable()
	{
		MainMenuEvents.updateWorldScalePlaneEvent -= UpdateWorldScale;
		MainMenuEvents.mainMenuStateEvent -= HandleMainMenuState;
		MainMenuEvents.blockInputEvent -= HandleBlockInputEvent;
	}

	void Awake()
	{
		pillarManager = GetComponent<LevelPackPillarManager>();
		UpdateWorldScale();
	}

	void HandleMainMenuState (MainMenuEvents.MainMenuState menuState, float time, Hashtable data)
	{
		state = menuState;
	}

	void HandleBlockInputEvent(bool isBlocked, string identifier, string message)
	{
		if(logActiveInputBlockers){
			Debug.LogWarning("BLocked input called " + enabled + " Identifier : " + identifier + " message : " + message);
		}

		if(isBlocked){
	
			// Only a new identifier arriving mid-drag sets movementCanceled, which freezes the
			// pillars until release or until every blocker is gone.
			if(mouseIsDown && blockers[identifier] == null){
				movementCanceled = true;
			}
		
			mouseIsDown = false;
			blockers[identifier] = message;
			navigationEnabled = false;
		
			MainMenuEvents.NavigationEnabledEvent(false);
		}else{
			// "all", in any letter case, clears every blocker at once.
			if(identifier.ToLower() == "all"){
				blockers.Clear();
			}else if(blockers[identifier] != null){
				blockers.Remove(identifier);
			}

			if(blockers.Count == 0){
				movementCanceled = false;
				navigationEnabled = true;
				MainMenuEvents.NavigationEnabledEvent(true);
			}
		}

		if(logActiveInputBlockers){
			Debug.Log("Blockers active : " + blockers.Count);
		}

		blockerLabel.UpdateLabel(blockers);
	
	}

	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape)){
			GameEvents.EscapePressedEvent();
		}

		if(!navigationEnabled){
			return;
		}
	
		Vector3 mousePosition = Input.mousePosition;
		if (Input.touchCount > 0) {
			mousePosition = Input.GetTouch (0).position;
		}
	
		if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetMouseButtonDown(0)){
		
			pillarManager.InputStart();
			previouseMousePos = mousePosition;
			startMousePos = previouseMousePos;
			mouseIsDown = true;
			moved = false;
		}

		if(!movementCanceled && mouseIsDown){
		
			// Pixels become offset units, e.g. with unitOffset 100 a 250-pixel drag right gives
			// xDif 2.5.
			float xDif = (mousePosition.x - startMousePos.x) / unitOffset;
			float yDif = (mousePosition.y - startMousePos.y) / unitOffset;
		
			if(Mathf.Abs(mousePosition.x - startMousePos.x) > 20 || Mathf.Abs(mousePosition.y - startMousePos.y) > 20){
			
				// The axis is chosen once per press, by whichever direction moved further.
				if(!moved){
					if(Mathf.Abs(mousePosition.x - startMousePos.x) > Mathf.Abs(mousePosition.y - startMousePos.y)){
						movedX = true;
						// Cancels the distance already dragged so the offset starts from zero. For
						// example, crossing the threshold at 25 pixels gives limitOffset -0.25, so
						// at 250 pixels the pillars receive 2.25.
						limitOffset = -xDif;
					}else{
						movedX = false;
						limitOffset = -yDif;
					}
				
				
					moved = true;
				
					MainMenuEvents.NavigationMovedEvent();
				}
			}
		
			if(moved){
				float difference = movedX ? xDif : yDif;
				if(state == MainMenuEvents.MainMenuState.ChapterSelect){
					pillarManager.SetYOffset(difference + limitOffset, movedX);
				}else if(state == MainMenuEvents.MainMenuState.LevelSelect){
					pillarManager.SetXOffset(difference + limitOffset, movedX);
				
				
				}
			
				// The pixel change over the last frame, which InputDone uses as the release speed.
				mouseSpeed = mousePosition - previouseMousePos;
			}
		
			previouseMousePos = mousePosition;
		}
	
		// && binds tighter than ||, so either an ended touch or a mouse release ends the drag.
		if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetMouseButtonUp(0)){
		
			movementCanceled = false;
		
			mouseIsDown = false;
			
			if(moved){
				pillarManager.InputDone(mouseSpeed, movedX);
				
				if(state == MainMenuEvents.MainMenuState.ChapterSelect){
					// Random.Range with int arguments returns 0, 1 or 2, picking one of three clip
					// names.
					SoundManager.PlaySFXClip("TowerSpinFar_" + Random.Range(0,3), 1);
				}else if(state == MainMenuEvents.MainMenuState.LevelSelect){
					SoundManager.PlaySFXClip("TowerSpinNear_" + Random.Range(0,3), 1);
				}
			}
		
		}
	
	
	}

	/// <summary>
	/// Projects a point at the plane's x and y scale and the world origin to screen space. Their x
	/// difference is the pixel width that one drag unit stands for.
	/// </summary>
	void UpdateWorldScale()
	{
		float camSize = 1;

		Vector3 pos = new Vector3(camSize * scalePlane.transform.localScale.x, camSize * scalePlane.transform.localScale.y, scalePlane.transform.position.z);

		pos = Camera.main.WorldToScreenPoint(pos);
		Vector3 MaxScreenCoordinates = Camera.main.WorldToScreenPoint(Vector3.zero);

		pos -= MaxScreenCoordinates;

		unitOffset = pos.x;
	}
	
}
