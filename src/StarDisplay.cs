using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Shows one star of a moves-based rating, picked by starNumber, whose limit is
/// tracker.stars[starNumber]. On each move update it compares currMoves with that limit. The star
/// turns empty, with a sound on the first loss, once moves reach the limit; otherwise it stays
/// solid and pulses while it is tracker.currStar. Tweens carry ids ending in starNumber so each
/// star can kill its own. Events are subscribed in OnEnable and removed in OnDisable.
/// </summary>
public class StarDisplay : MonoBehaviour {

    public bool m_isSolid;

    public Image image;
    public Image pulser;
    public Image startPulser;

    public Sprite fullStar;
    public Sprite emptyStar;
    public int starNumber;

    int limit;
    int currMoves;
    /// <summary>
    /// Last star that started its pulse; -1 means none, so the next match restarts the animation.
    /// </summary>
    int lastStarNumber = -1;
	/// <summary>
	/// False until the first SetIsSolid after a reset, which lets that call apply the sprite
	/// without a lose sound.
	/// </summary>
	bool initStateDone;

    GameObject pulserGO;
    GameObject startPulserGO;
    RectTransform startPulserTR;

    Tween pulserTween;

	void Awake() {
		pulserGO = pulser.gameObject;
		startPulserGO = startPulser.gameObject;
        startPulserTR = startPulser.rectTransform;
        // Places stars right to left by number: star 2 at x 30, star 1 at 90, star 0 at 150.
        startPulserTR.anchoredPosition = new Vector2(30 + (2 - starNumber) * 60, -3.5f);
		if(startPulserGO.activeSelf) {
			startPulserGO.SetActive(false);
		}
	}

    void OnEnable() {
        SystemEvents.levelLoadEvent += HandleLevelLoadEvent;
		GameEvents.onMovesUpdatedEvent += HandleMovesUpdatedEvent;
        GameEvents.onAllRoomsShownEvent += HandleAllRoomsAddedEvent;
        UpdateLimit();
    }

    void OnDisable() {
        SystemEvents.levelLoadEvent -= HandleLevelLoadEvent;
		GameEvents.onMovesUpdatedEvent -= HandleMovesUpdatedEvent;
        GameEvents.onAllRoomsShownEvent -= HandleAllRoomsAddedEvent;

		ClearPulser();
    }

	void HandleLevelLoadEvent ( SystemEvents.LevelLoadEventType type, string name) {
		if(type == SystemEvents.LevelLoadEventType.Completed) {
			ClearPulser();
		}
	}

    void HandleAllRoomsAddedEvent() {

        float delay2 = 0f;

        // The intro adds a fixed delay before the staggered entry flash.
        if(Defines.playFirstLevelIntro) {
            delay2 = Defines.firstLevelIntroUIDelay;
        }

        startPulserTR.localScale = new Vector3(1.5f, 1.5f, 1f);
        // Stagger is 0.2 + (2 - starNumber) * 0.15, so stars 2, 1 and 0 start at 0.2, 0.35 and 0.5
        // s plus any intro delay.
        startPulserTR.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutQuart).SetDelay((delay2 + (0.2f + (2 - starNumber) * 0.15f))).OnStart(ShowStartPulserAtEnter).OnComplete(HideStartPulser).SetId("startPulserStart_" + starNumber);
        startPulser.DOFade(0f, 0.5f).SetEase(Ease.OutQuart).SetDelay(delay2 + (0.2f + (2 - starNumber) * 0.15f));
    }

    void UpdateLimit() {
        limit = TrackingManager.tracker.stars[starNumber];
        UpdateDisplay();
    }

	public void UIHiderStateUpdated(UIHider.UIHiderStates state) {

		if(state == UIHider.UIHiderStates.showing) {
            // Kills a pending exit flash and resets moves and lastStarNumber so the pulse can
            // start again from scratch.
            DOTween.Kill("startPulserExit_" + starNumber, false);
			startPulserGO.SetActive(false);
            currMoves = 0;
            lastStarNumber = -1;
            startPulser.color = Color.white;
			UpdateLimit();
		}
		
	}

    void HandleMovesUpdatedEvent(int moves, bool atExit = false, bool reset = false) {
        // Reset updates are ignored here; UIHiderStateUpdated handles the reset state.
        if(reset) {
            return;
        }
        currMoves = moves;

        if(!atExit) {
            UpdateDisplay();
        }
        else {
            ClearPulser();

            // At the exit only stars still solid flash and play their sound, with the same
            // per-star stagger as on entry.
            if(m_isSolid) {    
                startPulserTR.localScale = new Vector3(1.5f, 1.5f, 1f);
                startPulserTR.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutQuart).SetDelay((0.2f + (2 - starNumber) * 0.15f)).OnStart(ShowStartPulserAtExit).OnComplete(HideStartPulser).SetId("startPulserExit_" + starNumber);
                startPulser.DOFade(0f, 0.5f).SetEase(Ease.OutQuart).SetDelay((0.2f + (2 - starNumber) * 0.15f));
            }
        }
    }

    void UpdateDisplay() {
        // Reaching the limit counts as losing the star; with limit 10, the 10th move empties it.
        if(currMoves >= limit) {
            SetIsSolid(false);

            ClearPulser();

            lastStarNumber = -1;
        }
        else {
            SetIsSolid(true);

            int numStars = TrackingManager.tracker.currStar;

            if(numStars == starNumber) {
                // lastStarNumber makes the scale-in run once, when this star becomes current, not
                // on every move.
                if(numStars != lastStarNumber) {

                    // Star 0 skips the scale-in and pulses at once.
                    if(starNumber != 0) {
                        startPulserTR.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                        startPulserTR.DOScale(Vector3.one, 0.8f).SetEase(Ease.OutBack).OnStart(ShowStartPulserNormalMove).OnComplete(StartPulser).SetId("startPulser_" + starNumber);
                        startPulser.DOFade(1f, 0.5f).SetEase(Ease.OutQuart);
                    }
                    else {
                        StartPulser();
                    }                
                }

                lastStarNumber = starNumber;
            }
            else {

                ClearPulser();

                lastStarNumber = -1;
            }
        }
    }

	void StartPulser() {
		startPulserGO.SetActive(false);
        pulserGO.SetActive(true);
        pulser.color = Color.white;
        // Loops forever, fading alpha 1 to 0 and back over 1 s each way.
        pulser.DOFade(0f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetId("pulser_" + starNumber);
    }

    void ShowStartPulserAtEnter() {
        startPulser.color = Color.white;
        startPulserGO.SetActive(true);
    }

    void ShowStartPulserAtExit() {
        startPulser.color = Color.white;
        startPulserGO.SetActive(true);
        SoundManager.PlaySFXClip("UI_star_" + (starNumber + 1), 1f);
    }

    void ShowStartPulserNormalMove() {
        startPulserGO.SetActive(true);
    }

    void HideStartPulser() {
        startPulserGO.SetActive(false);
    }

    /// <summary>
    /// Kills only the normal-move and pulse tweens, so entry and exit flashes run on. It also
    /// clears initStateDone so the next SetIsSolid reapplies the look silently.
    /// </summary>
    void ClearPulser() {
        DOTween.Kill("startPulser_" + starNumber, false);
        DOTween.Kill("pulser_" + starNumber, false);
        startPulserGO.SetActive(false); 
        pulserGO.SetActive(false);
        pulser.color = Color.white;
		initStateDone = false;
    }

    public int GetLimit() {
        return limit;
    }

	public void SetIsSolid(bool isSolid) {
		// Applies on a real change or on the first call after a reset; the lose sound plays only
		// on a change to empty after initialization.
		if( isSolid != m_isSolid || !initStateDone ) {
			m_isSolid = isSolid;

			image.sprite = isSolid ? fullStar : emptyStar;
			image.color = ColorUtil.UpdateAlphaOnColor(image.color, isSolid ? 1f : 0.35f);

			if(!m_isSolid && initStateDone) {
                SoundManager.PlaySFXClip("UI_lose_star", 1f);
			}
			initStateDone = true;
		}
	}
}
