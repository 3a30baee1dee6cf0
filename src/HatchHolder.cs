/*
 * Moves and scales a hatch between the chapter-select and level-select layouts when the main menu
 * state changes, and slides its two doors. HandleMainMenuState tweens position, scale and weight
 * together. weight then decides how yPercentage maps onto the chapter or level height curve. Door
 * start positions are captured in Start and reused by both door methods.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class HatchHolder: MonoBehaviour
{
    public Transform hatch;
    public Vector3 hatchChapterPos;
    public Vector3 hatchLevelPos;   
    public float hatchChapterScale;
    public float hatchLevelScale;
    public AnimationCurve ChapterPositions;
    public AnimationCurve levelPositions;
    public Transform door1, door2;
    public GameObject particles;
    
    /// <summary>
    /// Kept so that a new state change can kill running tweens before starting new ones.
    /// </summary>
    Tween moveHatchTween, scaleHatchTween, HatchWeightTween;

    private Vector3 door1StartPos, door2StartPos;
    
    private float currYPercentage;

    private float _weight;

    private Transform _tr;
    void OnEnable()
    {
        MainMenuEvents.mainMenuStateEvent += HandleMainMenuState;
    }
    
    void OnDisable()
    {
        MainMenuEvents.mainMenuStateEvent -= HandleMainMenuState;
    }
    
    void Start()
    {
        door1StartPos = door1.localPosition;
        door2StartPos = door2.localPosition;
    }
    
    /// <summary>
    /// Any other state keeps the current position and scale but still drives weight to 0.
    /// </summary>
    void HandleMainMenuState(MainMenuEvents.MainMenuState state, float time = 0.6f, Hashtable data = null)
    {
        Vector3 hatchPos = hatch.localPosition;
        Vector3 hatchScale = hatch.localScale;
        float weightTarget = 0;
        
        
       
        if (state == MainMenuEvents.MainMenuState.ChapterSelect)
        {
            hatchPos = hatchChapterPos;
            hatchScale = new Vector3(hatchChapterScale, hatchChapterScale, hatchChapterScale);
            weightTarget = 0;
        }
        
        else if (state == MainMenuEvents.MainMenuState.LevelSelect)
        {
            hatchPos = hatchLevelPos;
            hatchScale = new Vector3(hatchLevelScale, hatchLevelScale, hatchLevelScale);
            weightTarget = 1;
        }
        
        if (moveHatchTween != null)
        {
            moveHatchTween.Kill();
            moveHatchTween = null;
        }
        if (scaleHatchTween != null)
        {
            scaleHatchTween.Kill();
        }
        if (HatchWeightTween != null)
        {
            HatchWeightTween.Kill();
        }
        
        // A time of 0 snaps everything at once instead of tweening.
        if (time == 0f)
        {
            hatch.localPosition = hatchPos;
            hatch.localScale    = hatchScale;
            weight       = weightTarget;
        } 
        else 
        {
            
            moveHatchTween = hatch.DOLocalMove(hatchPos, time).SetEase(Ease.InOutSine);
            scaleHatchTween = hatch.DOScale(hatchScale, time).SetEase(Ease.InOutSine);
            // weight is tweened through its property, so yPercentage writes during the tween use a
            // partly blended value.
            HatchWeightTween = DOTween.To(()=> weight, x => weight = x, weightTarget, time).SetEase(Ease.InOutSine);
        }
    }

    public void OpenDoors(float time)
    {
        // A positive time slides the doors 12 units apart, linear and with a sound; zero or less
        // snaps them 50 units apart.
        if(time > 0)
        {
            SoundManager.PlaySFXClip("HatchOpen", 1.0f);
          
            door1.DOLocalMoveX(door1StartPos.x + 12, time).SetEase(Ease.Linear);
            door2.DOLocalMoveX(door2StartPos.x - 12, time).SetEase(Ease.Linear);
        }
        else
        {
            door1.localPosition = door1StartPos + new Vector3(50, 0, 0);
            door2.localPosition = door2StartPos - new Vector3(50, 0, 0);
        }
        
        particles.SetActive(true);
    }
    
    public void CloseDoors()
    {
        // Restores the positions captured in Start, so it relies on Start having run.
        door1.localPosition = door1StartPos;
        door2.localPosition = door2StartPos;
        particles.SetActive(false);
    }

    
    
    
    public float yPercentage
    {
        set
        {         
            currYPercentage = value;
            
            // Weight 0 follows the chapter curve and 1 the level curve. At weight 0.5, curve
            // values 2 and 6 give y 4.
            TR.localPosition = new Vector3(0, Mathf.Lerp(ChapterPositions.Evaluate(currYPercentage), levelPositions.Evaluate(currYPercentage), weight), 0);
        }
        get
        {
            return currYPercentage;
        }
    }

    public Transform TR
	{
		get{ 
			if (_tr == null) {
				_tr = this.transform;
			}
			return _tr;
		}
	}

    void rx(float y)
    {
        weight = y;
    }

    public float weight { 
        get => _weight; 
        set => _weight = value; 
    }
}
