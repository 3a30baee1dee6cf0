/*
 * Controls one chapter plate in the chapter menu. It shows either a locked panel with a star limit
 * or an unlocked panel with the current star count. SetStars picks the state and may start an
 * unlock or a still-locked animation. Both animations are parallel DOTween sequences that wait two
 * seconds, flash a temporary FX cube and end in DestroyFxCube, which removes the FX, sends the
 * input-unblock event and fires a one-shot callback. Locked plates also give click feedback, gated
 * by flags that MainMenuEvents keeps updated.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class ChapterUIPlate: MonoBehaviour
{
    public RectTransform rectTransform;
    
    public Text LockedLabel;
    public Image padLock;
    public Image padLockOverlay;
    
    public Image lockedstar;
    public Image starOverlay;
    
    public GameObject lockedChapterPanel;
    public GameObject unlockedChapterPanel;
    public CanvasGroup lockedCanvasGroup;
    public CanvasGroup unlockedCanvasGroup;
    public CanvasGroup bgCanvasGroup;
    
    public Text currStarsLabel;
    public NumberMesh currStarsNumMesh;
    public GameObject unlockFX;
    public GameObject unlockParticleFX;
    public BoxCollider boxCollider;

    /// <summary>
    /// Invoked once by DestroyFxCube and then cleared, so it has to be assigned again before each
    /// animation that should report back.
    /// </summary>
    public UnityAction unlockCompleteCallback;
    
    private float currPercentage;
    /// <summary>
    /// Stays true for the whole unlock animation until AnimComplete, so Percentage keeps fading the
    /// locked group until then.
    /// </summary>
    private bool isLocked;
    private GameObject fxCubeGO;
    private Material fxMaterial;
    private GameObject fxParticleGO;

    /// <summary>
    /// Set on press and cleared by a navigation move, so a press followed by a move does not count
    /// as a click on release.
    /// </summary>
    private bool mouseWasDown;
    /// <summary>
    /// Starts false, so clicks do nothing until navigationEnabledEvent reports true.
    /// </summary>
    private bool navigationIsEnabled;
    
    // Released at destroy: a plate is turned off and on as the pillar turns, and keeps listening.
    void OnDestroy()
    {
        MainMenuEvents.navigationMovedEvent -= CancelClick;
        MainMenuEvents.navigationEnabledEvent -= NavigationEnabled;
    }
    
    public void SetChapter(int chapter)
    {
        // Each chapter sits a quarter turn further round: chapter 1 gets 0°, chapter 3 gets -180°.
        this.transform.localEulerAngles = new Vector3(0, -90*(chapter - 1), 0);
    }

    public void SetUIHeight(int chapterSize)
    {
        // 100 units of height per unit of chapterSize: 3 gives 500 x 300.
        rectTransform.sizeDelta = new Vector2(500, chapterSize * 100f);
    }
    
    public void SetStars(int stars, bool runAnimation = false)
    {
        // -1 marks a locked chapter; any other value is taken as the star count of an unlocked
        // one.
        if (stars == -1)
        {
            unlockedChapterPanel.SetActive(false);
            isLocked = true;
            
            if (runAnimation)
            {
                // Input stays blocked until DestroyFxCube sends the unblock event at the end of
                // the animation.
                MainMenuEvents.BlockInputEvent(true, "ChapterUIAnimation", "Run Locked Animation");
                RunStillLockedAnimation();
            }          
            
            // Only locked plates subscribe, because only they keep a collider and can receive
            // clicks.
            MainMenuEvents.navigationMovedEvent += CancelClick;
            MainMenuEvents.navigationEnabledEvent += NavigationEnabled;
        } 
        else 
        {
            // Without this collider Unity no longer sends OnMouseDown/OnMouseUp from it, so
            // unlocked plates get no locked-click feedback.
            GameObject.Destroy(boxCollider);
            
            if (runAnimation)
            {
                MainMenuEvents.BlockInputEvent(true, "ChapterUIAnimation", "Run UnLocked Animation");
                unlockedChapterPanel.SetActive(false);
                isLocked = true;
                RunUnLockAnimation();
            } 
            else 
            {
                isLocked = false;
                lockedChapterPanel.SetActive(false);
            }

            // Filled even while the unlock animation runs, so the unlocked panel already shows the
            // count when HideLockedGroup reveals it.
            currStarsLabel.text = "<color=#FFDD55FF>" + stars.ToString() + "</color><color=#FFFFFFFF>/45</color>";
            currStarsNumMesh.setNumber(stars);
            
            
            
        }
    }

    /// <summary>
    /// Main sequence after 2 s: swap panels, flash the white tint 0.1, 0.04, 0.1, 0 over 1.5 s,
    /// wait 0.5 s, then clear isLocked and tear down the FX, about 4 s in all. The other two
    /// sequences push the plate and flash the star overlay over 0.9 s.
    /// </summary>
    private void RunUnLockAnimation()
    {
        AddFXCube();
        
        Sequence s = DOTween.Sequence();
        s.AppendInterval(2.0f);
        s.AppendCallback( HideLockedGroup );    
        s.Append(fxMaterial.DOColor(ColorUtil.GetWhite(0.1f), "_TintColor", 0.1f).SetEase(Ease.InOutQuad));
        s.Append(fxMaterial.DOColor(ColorUtil.GetWhite(0.04f), "_TintColor", 0.4f).SetEase(Ease.InOutQuad));
        s.Append(fxMaterial.DOColor(ColorUtil.GetWhite(0.1f), "_TintColor", 0.1f).SetEase(Ease.InOutQuad));
        s.Append(fxMaterial.DOColor(ColorUtil.GetWhite(0f), "_TintColor", 0.9f).SetEase(Ease.InOutQuad)); 
        s.AppendInterval(0.5f);
        s.AppendCallback(AnimComplete);
        s.AppendCallback(DestroyFxCube);     
        
        Sequence m = DOTween.Sequence();
        m.AppendInterval(2.0f);
        m.Append(rectTransform.DOLocalMoveZ(-3, 0.3f).SetEase(Ease.InOutQuad));
        m.Append(rectTransform.DOLocalMoveZ(-2.7f, 0.6f).SetEase(Ease.InOutQuad));
        
        starOverlay.color = ColorUtil.ClearWhite;
        starOverlay.gameObject.SetActive(true);
        
        Sequence ss = DOTween.Sequence();
        ss.AppendInterval(2.0f);
        ss.Append(starOverlay.DOFade(1, 0.3f).SetEase(Ease.InOutQuad));
        ss.Append(starOverlay.DOFade(0, 0.6f).SetEase(Ease.InOutQuad));
    }

    /// <summary>
    /// After the same 2 s wait it plays two red 0.5 s pulses, each with the locked sound and
    /// matched by padlock flashes and z bumps. isLocked stays true.
    /// </summary>
    private void RunStillLockedAnimation()
    {
        AddFXCube(false);
        
        Sequence s = DOTween.Sequence();
        s.AppendInterval(2.0f);
        s.AppendCallback(PlaylockedSound);
        s.Append(fxMaterial.DOColor(ColorUtil.GetRed(0.06f), "_TintColor", 0.1f).SetEase(Ease.InOutQuad));
        s.Append(fxMaterial.DOColor(ColorUtil.GetRed(0f), "_TintColor", 0.4f).SetEase(Ease.InOutQuad));
        s.AppendCallback(PlaylockedSound); 
        s.Append(fxMaterial.DOColor(ColorUtil.GetRed(0.06f), "_TintColor", 0.1f).SetEase(Ease.InOutQuad));
        s.Append(fxMaterial.DOColor(ColorUtil.GetRed(0f), "_TintColor", 0.4f).SetEase(Ease.InOutQuad));      
        s.AppendCallback(DestroyFxCube);     
        
        padLockOverlay.color = ColorUtil.ClearWhite;
        padLockOverlay.gameObject.SetActive(true);
        
        Sequence p = DOTween.Sequence();
        p.AppendInterval(2.0f);
        p.Append(padLockOverlay.DOFade(1, 0.1f).SetEase(Ease.InOutQuad));
        p.Append(padLockOverlay.DOFade(0, 0.4f).SetEase(Ease.InOutQuad));
        p.Append(padLockOverlay.DOFade(1, 0.1f).SetEase(Ease.InOutQuad));
        p.Append(padLockOverlay.DOFade(0, 0.4f).SetEase(Ease.InOutQuad)); 
        
        Sequence m = DOTween.Sequence();
        m.AppendInterval(2.0f);
        m.Append(rectTransform.DOLocalMoveZ(-3, 0.1f).SetEase(Ease.InOutQuad));
        m.Append(rectTransform.DOLocalMoveZ(-2.7f, 0.4f).SetEase(Ease.InOutQuad));
        m.Append(rectTransform.DOLocalMoveZ(-3, 0.1f).SetEase(Ease.InOutQuad));
        m.Append(rectTransform.DOLocalMoveZ(-2.7f, 0.4f).SetEase(Ease.InOutQuad));
    }
    
    /// <summary>
    /// Runs at the 2 s mark of the unlock sequence; the particle object made by AddFXCube(true)
    /// becomes visible only here.
    /// </summary>
    private void HideLockedGroup()
    {
        SoundManager.PlaySFXClip("ChapterUnlocked", 1.0f);
        unlockedChapterPanel.SetActive(true);
        lockedChapterPanel.SetActive(false);
        fxParticleGO.SetActive(true);
    }
    
    private void AnimComplete()
    {
        isLocked = false;
    }
   
    private void PlaylockedSound()
    {
        SoundManager.PlaySFXClip("ChapterLocked", 1.0f);
    }

    private void CancelClick()
    {
        mouseWasDown = false;
    }

    private void NavigationEnabled(bool enabled)
    {
        navigationIsEnabled = enabled;
    }
    
    private void OnMouseDown()
    {
        mouseWasDown = true;
    }
    
    /// <summary>
    /// Plays one red pulse without the 2 s delay. It needs a press on this plate, no navigation
    /// move since that press, and enabled navigation.
    /// </summary>
    private void OnMouseUp()
    {
        if (!mouseWasDown || !navigationIsEnabled ) return;
        
        AddFXCube(false); 
        Sequence s = DOTween.Sequence();
        s.AppendCallback(PlaylockedSound); 
        s.Append(fxMaterial.DOColor(ColorUtil.GetRed(0.06f), "_TintColor", 0.1f).SetEase(Ease.InOutQuad));
        s.Append(fxMaterial.DOColor(ColorUtil.GetRed(0f), "_TintColor", 0.4f).SetEase(Ease.InOutQuad));      
        s.AppendCallback(DestroyFxCube);     
        
        padLockOverlay.color = ColorUtil.ClearWhite;
        padLockOverlay.gameObject.SetActive(true);
        
        Sequence p = DOTween.Sequence();

        p.Append(padLockOverlay.DOFade(1, 0.1f).SetEase(Ease.InOutQuad));
        p.Append(padLockOverlay.DOFade(0, 0.4f).SetEase(Ease.InOutQuad));
        
        Sequence m = DOTween.Sequence();
        m.Append(rectTransform.DOLocalMoveZ(-3, 0.1f).SetEase(Ease.InOutQuad));
        m.Append(rectTransform.DOLocalMoveZ(-2.7f, 0.4f).SetEase(Ease.InOutQuad));
    }

    public void SetChapterLimit(int limit, bool exceedLimit = false)
    {
        LockedLabel.text = limit.ToString();

        // A limit with three or more digits, such as 120, moves both the star icon and the label
        // 40 units left.
        if (LockedLabel.text.Length >= 3) {
            lockedstar.transform.localPosition -= new Vector3(40, 0, 0);
            LockedLabel.transform.localPosition -= new Vector3(40, 0, 0);
        }

        LockedLabel.color = exceedLimit ? new Color(1.0f, 0.8667f, 0.3333f, 1.0f) : Color.white;
    }
    
    public float Percentage
    {
        get { return currPercentage; }
        set 
        { 
            currPercentage = value;
        
            // Zero or below hides the whole plate. A positive value shows it and sets both the
            // current group's alpha and the background alpha to that value.
            if (currPercentage > 0)
            {
                gameObject.SetActive(true);
                if (isLocked)
                {
                    lockedCanvasGroup.alpha = currPercentage;  
                }
                else
                {
                    unlockedCanvasGroup.alpha = currPercentage;
                }
                
                bgCanvasGroup.alpha = currPercentage;
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Spawns the FX cube as a child at local y 7.5 with scale 5 x 15 x 5. It takes the renderer's
    /// own material instance and starts it at a transparent white or red tint. The particle object
    /// is made only for the unlock case.
    /// </summary>
    private void AddFXCube(bool unlocked = true)
    {
        fxCubeGO = UnityEngine.GameObject.Instantiate(unlockFX);
        Transform m = fxCubeGO.transform;
        m.parent = this.transform;
        m.localPosition = new Vector3( 0, 7.5f, 0);
        m.localEulerAngles = Vector3.zero;
        m.localScale = new Vector3( 5, 15, 5);
        
        fxMaterial = fxCubeGO.GetComponent<Renderer>().material;
        fxMaterial.SetColor("_TintColor", unlocked ? ColorUtil.ClearWhite : ColorUtil.GetRed(0));
        
        if (unlocked)
        {
            fxParticleGO = UnityEngine.GameObject.Instantiate(unlockParticleFX);
            Transform tr = fxParticleGO.transform;
            tr.parent = this.transform;
            tr.localPosition = Vector3.zero;
            tr.localEulerAngles = Vector3.zero;
        }
    }
    
    private void DestroyFxCube()
    {
        UnityEngine.GameObject.Destroy(fxCubeGO);
        UnityEngine.GameObject.Destroy(fxParticleGO);
        
        // Each animation and click effect ends here, which releases any input block taken in
        // SetStars.
        MainMenuEvents.BlockInputEvent(false, "ChapterUIAnimation", "Animations complete");
        
        if (unlockCompleteCallback != null)
        {
            unlockCompleteCallback();
            unlockCompleteCallback = null;
        }
    }
}
