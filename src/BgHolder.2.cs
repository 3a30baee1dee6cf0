/*
 * Drives the layered menu backdrop from two normalized inputs. xPercentage turns this transform
 * about Y in steps of rotationOffset degrees. yPercentage moves the vertical holder and platform
 * along animation curves and picks which chapter backdrop is lit. A weight, tweened from the menu
 * state event toward 0 on chapter select and 1 on level select, blends the vertical holder between
 * the chapter and level curves; the blend is only read when yPercentage is next set. Start sets
 * every assigned renderer to white, and the first chapter selection then dims every other chapter
 * to its unlit color.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class BgHolder : MonoBehaviour {

    public Transform verticalHolder;
    public Transform platform;

    public AnimationCurve chapterPositions;
    public AnimationCurve levelPositions;

    public BackDropRenderers[] backDrops;

    /// <summary>
    /// Indexed in parallel with backDrops: chapter i uses entry i, so it needs at least as many
    /// entries as there are chapters in use.
    /// </summary>
    public Color[] unlitBackgroundColors;

    /// <summary>
    /// Degrees of Y rotation for each whole step of xPercentage.
    /// </summary>
    public float rotationOffset = 90;    

    [System.NonSerialized]
    public int chapterCount;

    private Transform worldHolderTrans;

    private float currXPercentage;
    private float currYPercentage;

    private float startRotationY;

    private float _weight = 0;

    /// <summary>
    /// Stays -1 until the first chapter is chosen, and that value makes the first selection dim
    /// every other backdrop.
    /// </summary>
    private int currChapter = -1;

    private bool allBackgroundsAreLight = false;

    private Tween weightTween;

    [System.Serializable]
    public struct BackDropRenderers
    {
        public RenderQueue backRenderer;
        public RenderQueue centerRenderer;
        public RenderQueue frontRenderer;

        public GameObject backdropFX;
    }

    void OnEnable()
    {
        MainMenuEvents.mainMenuStateEvent += HandleMainMenuState;
    }		

    void OnDisable()
    {
        MainMenuEvents.mainMenuStateEvent -= HandleMainMenuState;
    }

    void HandleMainMenuState(MainMenuEvents.MainMenuState state, float time, Hashtable data)
    {
        // States other than chapter select and level select also target 0.
        float targetWeight = 0;
        if(state == MainMenuEvents.MainMenuState.ChapterSelect)
        {
            targetWeight = 0;
        }else if(state == MainMenuEvents.MainMenuState.LevelSelect)
        {
            targetWeight = 1;
        }

        // A zero duration sets the weight at once instead of starting a tween.
        if(time == 0)
        {
            weight = targetWeight;
        }else
        {
            // Kills the older tween first, so two tweens never write the weight at the same time.
            if(weightTween != null)
            {
                weightTween.Kill();
            }
            weightTween = DOTween.To(() => weight, y => weight = y, targetWeight, time).SetEase(Ease.OutQuart);
        }
    }
        
    void Awake () 
    {
        worldHolderTrans = this.transform;
        
        // Saved once, so later rotations are offsets from the scene's starting yaw.
        startRotationY = worldHolderTrans.localRotation.eulerAngles.y;
    }

    void Start()
    {
        foreach (var item in backDrops) 
        {   
            // A slot may be unassigned, as the color animation allows.
            if (item.backRenderer != null) item.backRenderer.MaterialColor = Color.white;
            if (item.centerRenderer != null) item.centerRenderer.MaterialColor = Color.white;
            if (item.frontRenderer != null) item.frontRenderer.MaterialColor = Color.white;
        }

        allBackgroundsAreLight = true;
    }

    public void FastRotate(int index, float time)
    {
        // Stops running tweens on this transform, such as an earlier FastRotate, before starting
        // the new one.
        worldHolderTrans.DOKill();
                
        currXPercentage = index * 1.0f;
        
        // Example: with a start yaw of 0 and the default offset of 90, index 5 gives 450, which
        // the modulo turns into 90.
        float target = startRotationY + currXPercentage * rotationOffset;
        worldHolderTrans.DOLocalRotate(new Vector3(0, target % 360, 0), time).SetEase(Ease.OutQuart);
    }

    public float xPercentage
    {
        set {
            currXPercentage = value;

            worldHolderTrans.localRotation = Quaternion.Euler(new Vector3(0, startRotationY + currXPercentage * rotationOffset, 0));
        }
        get
        {
            return currXPercentage;
        }
    }

    public float yPercentage
    {
        set {
            currYPercentage = value;

            // The height is the chapter curve at weight 0 and the level curve at weight 1, blended
            // linearly in between.
            verticalHolder.localPosition = new Vector3(0, Mathf.Lerp(chapterPositions.Evaluate(currYPercentage),
                                                                levelPositions.Evaluate(currYPercentage), 
                                                                weight), 0);

            // The platform follows only the chapter curve, whatever the weight.
            platform.localPosition = new Vector3(0, chapterPositions.Evaluate(currYPercentage),0);
            
            // Maps 0..1 onto chapter slots, clamped to 0 through min(chapterCount,
            // backDrops.Length) - 1. Example: with 4 chapters and 4 backdrops, 0.3 gives ceil(1.2)
            // = 2 and so index 1. A value of 0 is clamped up to index 0, and 1 gives index 3.
            int chapterIndex = Mathf.Min(Mathf.Max(Mathf.CeilToInt(chapterCount * currYPercentage),1),
                                         Mathf.Min(chapterCount, backDrops.Length)) - 1;            

            if(currChapter != chapterIndex)
            {
                SetSelectedChapterBg(chapterIndex);
            }
        }
        get
        {
            return currYPercentage;
        }
    }    

    void SetSelectedChapterBg(int index)
    {
        float animTime = 0.4f;

        // Once a chapter has been selected, only that previous chapter needs dimming.
        if(currChapter >= 0)
        {            
            AnimateBackgroundColor(backDrops[currChapter].frontRenderer, unlitBackgroundColors[currChapter], animTime);
            AnimateBackgroundColor(backDrops[currChapter].backRenderer, unlitBackgroundColors[currChapter], animTime);
            AnimateBackgroundColor(backDrops[currChapter].centerRenderer, unlitBackgroundColors[currChapter], animTime);

            if(backDrops[currChapter].backdropFX != null)
            {
                backDrops[currChapter].backdropFX.SetActive(false);
            }
        }
        else if(allBackgroundsAreLight)
        {
            // On the first selection, every chapter except the new one fades to its unlit color.
            int count = backDrops.Length;
            
            for(int i = 0;i < count;i++)
            {
                if(i != index)
                {
                    BackDropRenderers renderer = backDrops[i];

                    AnimateBackgroundColor(renderer.frontRenderer, unlitBackgroundColors[i], animTime);
                    AnimateBackgroundColor(renderer.backRenderer, unlitBackgroundColors[i], animTime);
                    AnimateBackgroundColor(renderer.centerRenderer, unlitBackgroundColors[i], animTime);                    
                }
            }
        }

        // Must be updated before the lighting calls below, which index by currChapter.
        currChapter = index;

        AnimateBackgroundColor(backDrops[currChapter].frontRenderer, Color.white, animTime);
        AnimateBackgroundColor(backDrops[currChapter].backRenderer, Color.white, animTime);
        AnimateBackgroundColor(backDrops[currChapter].centerRenderer, Color.white, animTime);

        if(backDrops[currChapter].backdropFX != null)
        {
            backDrops[currChapter].backdropFX.SetActive(true);
        }
    }

    private void AnimateBackgroundColor(RenderQueue rend, Color color, float animTime)
    {
        if (rend == null)
        {
            return;
        }
        

        // Fades from whatever color the renderer has now, so a change in the middle of a fade
        // continues from the current color.
        DOTween.To(() =>  { return rend.MaterialColor; }, x => rend.MaterialColor = x, color, animTime);
    }

    public float weight
    {
        set
        {
            _weight = value;            
        }
        get
        {
            return _weight;
        }        
    }

    void rw(float y)
    {
        weight = y;
    }
}
