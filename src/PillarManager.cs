/*
 * Builds the main-menu pillar of level parts, roofs, chapter plates and empty chapter rooms from
 * saved star counts, then lets the player browse it by chapter or by level. Start, or the first
 * cloud connection event, calls CreatePillar, which works out chapter sizes and stars and passes
 * them to CreatePillarParts. That method stacks the pieces vertically, feeds camera Y points,
 * creates two level selectors and starts a coroutine chain that ends in the headphones panel,
 * chapter select or the outro. Drag input flows through InputStart, SetXOffset/SetYOffset and
 * InputDone into the xPercentage/yPercentage setters, which clamp and push values to camera,
 * world, backdrop, hatch and selectors. HandleMainMenuState switches modes with tweens, sharing
 * chooseChapter, currChapter, currentLevel and the override fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class PillarManager : MonoBehaviour {

	// Public variables
	//-------------
	public MainMenuCameraManager cameraManager;
	public WorldHolder worldHolder;
	public BgHolder backdropHolder;
	public HatchHolder hatchHolder;
	public MainMenuAnalyticsManager analyticsManager;

	// prefab holder
	public Transform levelHolder;

	// variables for paths
	public AnimationCurve edgeCurve;
	public float edgeLimit = 1f;

	// chapter spacing
	public float chapterSpacing = 1f;

	// part prefabs
	public GameObject pillarPartPrefab;
	public GameObject pillarPartHolderPrefab;
	public GameObject pillarRoofPrefab;
	public GameObject chapterUIPrefab;
	public GameObject emptyChapterPrefab;
	public GameObject levelSelectorPrefab;

	// differenze between introduced positions and final positions
	public float chapterOffsetX = 12f;
	/// <summary>
	/// Drag distance per level in level mode: SetXOffset divides the drag offset by this (or by
	/// levelOffsetY for vertical drags), so with 12 a 24-unit drag moves two levels.
	/// </summary>
	public float levelOffsetX = 12f;
	/// <summary>
	/// InputDone multiplies the release speed by these factors and rounds the result, so a fast
	/// flick carries the selection past the nearest whole chapter or level.
	/// </summary>
	public float releaseSpeedChapterX = 0.05f;
	public float releaseSpeedLevelX = 0.05f;

	public float chapterOffsetY = 12f;
	public float levelOffsetY = 12f;
	public float releaseSpeedChapterY = 0.05f;
	public float releaseSpeedLevelY = 0.05f;

	/// <summary>
	/// Star totals needed to unlock each chapter, indexed by chapter in CreatePillarParts and
	/// CreateChapterUI; CreateChapterUI reads indexes 0 to 4.
	/// </summary>
	public int[] chapterLimits;

	public MainMenuUIManager uiManager;
	public UIPanel creditsPanel;
	public VideoPlayer videoPlayer;
	public MainMenuHeadPhonesPanel headPhonesPanel;

	/// <summary>
	/// When true, WaitWithCombinePillarParts raises MergeMeshesEvent; when false it only activates
	/// each part holder in ppHolders.
	/// </summary>
	public bool combinePilarParts = true;
	public SoundManager audioManager;

	public LevelPackData defaultLevelPackData;

	// Private variables
	//-------------
	private bool chooseChapter = true; // are we in level mode or chapter mode
	/// <summary>
	/// Cleared while a mode-change tween runs so the percentage setters stop rotating world and
	/// backdrop and leave the selectors alone; StateChangeComplete sets it back.
	/// </summary>
	private bool rotateCameraWithPercentage = true;
	
	/// <summary>
	/// The integer part is the focused level or chapter, and the fraction blends the two level
	/// selectors or two neighbouring chapter plates.
	/// </summary>
	private float currXPercentage;  // real float percentage in pillar percentage
	private float currYPercentage;  // real float percentage in pillar percentage

	/// <summary>
	/// Captured in InputStart; SetXOffset and SetYOffset measure the drag from these values, not
	/// from the current ones.
	/// </summary>
	private float startXPercentage;  // position when started touching
	private float startYPercentage;  // position when started touching

	/// <summary>
	/// One entry per level index, including the next-level slot; currentLevel and clicked indexes
	/// look parts up here.
	/// </summary>
	private PillarPart[] parts;
	private ChapterUIPlate[] chapterUIs;

	private LevelSelector levelSelector1;
	private LevelSelector levelSelector2;

	/// <summary>
	/// -1 means CreatePillar derives the count from saved stars; any other value comes from the
	/// debug helper in Awake.
	/// </summary>
	private int levelCount = -1;
	private int chapterCount = -1;

	private int starsPerLevel = -1;

	private int currentLevel;
	private int currChapter;

	/// <summary>
	/// Set while building when one chapter plate must play its unlock animation and take focus;
	/// HandleMainMenuState consumes and clears the flag on the next ChapterSelect.
	/// </summary>
	private int overridenChapterIndex = -1;
	private bool overrideChapterSelection = false;

	/// <summary>
	/// One combiner per chapter group of parts, filled by CreatePillarPartHolder.
	/// </summary>
	private List<PillarPartCombiner> ppHolders = new List<PillarPartCombiner>();

	/// <summary>
	/// Decided in CreatePillarParts when no further chapter exists, and read once in
	/// WaitWithCombinePillarParts.
	/// </summary>
	private bool playOutro = false;

	// Methods
	//-------------

	void OnEnable() {
		// Every subscription here is removed in OnDisable, so a disabled manager receives no menu
		// or cloud events.
		MainMenuEvents.mainMenuStateEvent += HandleMainMenuState;
		MainMenuEvents.levelClickedEvent += LevelClicked;

		SystemEvents.cloudServiceConnectionEvent += HandlecloudServiceConnectionEvent;
	}

	void OnDisable() {
		MainMenuEvents.mainMenuStateEvent -= HandleMainMenuState;
		MainMenuEvents.levelClickedEvent -= LevelClicked;

		SystemEvents.cloudServiceConnectionEvent -= HandlecloudServiceConnectionEvent;
	}

	private void Awake() {
		Application.targetFrameRate = Defines.targetFrameRate;

		// Debug helper values override level count and stars per level; with LevelCount at -1,
		// CreatePillar reads the saved star list instead.
		PillarManagerDebugHelper helper = GetComponent<PillarManagerDebugHelper> ();

		levelCount = helper.LevelCount;
		starsPerLevel = helper.starsPerLevel;

		if (helper.simulateCommingFromLevel) {
			TrackingManager.tracker.fromGame = true;
		}

		if (helper.simulateRunChapterAnimation) {
			TrackingManager.tracker.runChapterAnimation = true;
		}

		analyticsManager.StartMainMenuTracking ();

		// in case levelPack data is not set
		LevelPackManager.currPackData = defaultLevelPackData;
	}

	/// <summary>
	/// Handles the first connect event only and then unsubscribes, so the pillar is built once.
	/// Start calls this directly if the cloud service is already up and no event has built the
	/// pillar yet, which also unsubscribes and stops a second build.
	/// </summary>
	private void HandlecloudServiceConnectionEvent(bool connected) {
		// Unsubscribing before building keeps any later connection event from building the pillar
		// a second time.
		SystemEvents.cloudServiceConnectionEvent -= HandlecloudServiceConnectionEvent;

		CreatePillar ();
	}

	// Use this for initialization
	void Start() {
		// go to black to start with

		if (!TrackingManager.tracker.fromGame) {
			// The screen starts covered: a solid black fade on a fresh launch, a full fade-camera
			// value when returning from a level. FadeInFromBlack and FadeIn later clear the
			// matching cover.
			MainMenuEvents.UpdateCameraSolidFadeEvent(Color.black, Color.black, 0f);
		} else {
			MainMenuEvents.UpdateFadeCameraEvent (1f, 0f);
		}

		// The parts == null check skips building if a connection event already created the pillar.
		if (CloudServiceManager.instance.cloudInitialized && parts == null) {
			HandlecloudServiceConnectionEvent (true);
		}


		InitializeUpsight ();
		RecordMilestone ();
	}

	/// <summary>
	/// Chapters are capped at five. Normally stars come from saved prefs and levelCount is one more
	/// than their length, leaving a slot for the next level; chapterCount then stops at the first
	/// chapter whose size is at least levelCount, e.g. 9 saved levels give levelCount 10 and, with
	/// a 15-level first chapter, chapterCount 1. The debug branch fills random (0 to 3) or fixed
	/// stars and five chapters of 15.
	/// </summary>
	private void CreatePillar() {
		// total levels and track current star count
		chapterCount = Mathf.Min(ChapterManager.instance.Chapters ,5);

		int[] chapterSizes = new int[chapterCount];
		int totalLevelCount = 0;
		for (int i = 0; i < chapterCount; i++) {
			int levelsInCurrentChapter = ChapterManager.instance.GetLevelCountInChapter (i);
			chapterSizes[i] = levelsInCurrentChapter;
			totalLevelCount += levelsInCurrentChapter;
		}

		int[] stars1;

		if(levelCount == -1) {
			stars1 = PlayerPrefsManager.instance.GetStarList (false, string.Empty);
			levelCount = stars1.Length+1;

			for (int i = 0; i < chapterCount; i++) {
				if (chapterSizes[i] >= levelCount) {
					chapterCount = i+1;
					break;
				}
			}
		} else {
			stars1 = new int[levelCount];
			for(int i = 0;i<levelCount;i++) {
				stars1[i] = (starsPerLevel == -1) ? Random.Range (0, 4):starsPerLevel;
			}

			// With fewer than 75 debug stars a next-level slot is added: 40 stars give levelCount
			// 41, while 75 give 75.
			if (stars1.Length < 75) {
				levelCount = stars1.Length+1;
			} else {
				levelCount = stars1.Length;
			}

			chapterSizes = null;
			chapterSizes = new int[5];
			int chapterSize = 15;
			for( int i = 0;i< chapterSizes.Length;i++) {
				chapterSizes[i] = chapterSize;
			}
		}

		// Camera, backdrop and the plate array are always sized for five chapters, whatever
		// chapterCount became above.
		cameraManager.roomCount = levelCount;
		cameraManager.chapterCount = 5;
		backdropHolder.chapterCount = 5;

		chapterUIs = new ChapterUIPlate[5];
		
		// create the pillar 
		CreatePillarParts (stars1, chapterSizes);
	}

	/// <summary>
	/// Lays parts out bottom to top, using the currChapter field as the running chapter counter and
	/// resetting it to 0 at the end. Played levels go into the current chapter holder; the one slot
	/// after them becomes a next-level part or is destroyed.
	/// </summary>
	private void CreatePillarParts(int[] stars, int[] chapterSizes) {
		parts = new PillarPart[levelCount];

		// first chapter is 15 levels;
		cameraManager.AddYPoint (chapterSizes [0] * .5f - .5f, 0f, true);

		// Each chapter gets its own holder, so merging and activation work per chapter.
		Transform ppHolder = CreatePillarPartHolder ();

		// -1 stays for chapters the loop never reaches and is passed to CreateChapterUI as their
		// star value.
		int[] chapterStarsTotal = new int[chapterSizes.Length];

		for (int i = 0; i < chapterSizes.Length; i++) {
			chapterStarsTotal [i] = -1;
		}

		// starTotal restarts for each chapter; totalStars runs over the whole pillar and decides
		// unlocks.
		int starTotal = 0;
		int totalStars = 0;

		int levelInchapter = 0;
		for(int i =0;i<levelCount;i++) {

			GameObject o = Instantiate (pillarPartPrefab);
			Transform t = o.transform;

			PillarPart pp = o.GetComponent<PillarPart>();
			pp.Index = i;
			pp.SetIndexInChapter(levelInchapter);
			pp.SetChapter(currChapter);

			if(i < stars.Length) {

				t.parent = ppHolder;
				// Each chapter adds chapterSpacing of extra height: with spacing 1, level 15
				// (first of chapter 1) sits at 16.
				t.localPosition = new Vector3(0f, i +  currChapter*chapterSpacing,0f);
				t.localScale = Vector3.one;
				t.localEulerAngles = Vector3.zero;

				pp.Stars = stars[i];

				starTotal += stars[i];
				totalStars+= stars[i];

				if(i > 0) {
					// Each part trims the segments it shares with the part below, so adjoining
					// pieces do not double up.
					pp.ClearUnusedSegments(parts[i-1].segmentPositions);
				}

				if(levelInchapter == 0) {

					// A flipped roof goes half a unit below the first part of each chapter to
					// close its bottom.
					PillarRoof roof = CreateRoof(i-.5f + currChapter*chapterSpacing, true, "NewRoof_Bottom");
					pp.ClearUnusedSegments( roof.GetSegmentData() );
				}

				// The topmost played level gets a top roof lowered by .001; a level that ends its
				// chapter gets a plain top roof.
				if(i == stars.Length-1) {
					// if it is last level of whole pillar
					PillarRoof topRoof = CreateRoof(i+.5f + currChapter*chapterSpacing - .001f, false, "NewRoof_LastPartTop");
					topRoof.ClearUnusedSegments( pp.segmentPositions);
				} else if(levelInchapter == chapterSizes[currChapter] - 1) {
					// if it is last level of chapter
					PillarRoof topRoof = CreateRoof(i+.5f + currChapter*chapterSpacing, false, "NewRoof_Top");
					topRoof.ClearUnusedSegments( pp.segmentPositions);
				}

			} else {

				// this is where the next level figures should go

				int opossibleChapter = currChapter;

				Debug.Log ("currChapter " + currChapter + " totalStars :: " + totalStars);
				// The slot after the last played level becomes the next-level part only while the
				// chapter index is below Defines.totalChapters and totalStars meets that chapter's
				// limit. It is parented to levelHolder, not to the chapter holder, so it stays out
				// of the merged mesh.
				if(currChapter < Defines.totalChapters && totalStars >= chapterLimits[currChapter]) {
					// there is chapter available, so lets create the nextlevel shooter

					o.name = "NextLevel";
					t.parent = levelHolder;
					t.localPosition = new Vector3(0f, i +  currChapter*chapterSpacing,0f);
					t.localScale = Vector3.one;
					t.localEulerAngles = Vector3.zero;

					// The part is flagged only when the slot is the last one of its chapter.
					pp.SetIsNextLevel(levelInchapter == chapterSizes[currChapter] - 1);
					chapterStarsTotal[currChapter] = starTotal;

					// if this is the first character override detected
					if(i == stars.Length) {
						overrideChapterSelection = true;
						overridenChapterIndex = currChapter;
					}

				} else {
					// this check is required as if chapter becomes greater than total chapters but still total chapters in not changed therefore chapter less than equal to total chapters

					// no chapter available means end of game;
					// this indicates that we have reached our target

					if(currChapter >= Defines.totalChapters) {
						currChapter = Defines.totalChapters - 1;
						opossibleChapter = Defines.totalChapters;

						bool shown = PlayerPrefs.GetInt("OutroShown", 0) == 1;
						bool longOutroShown = PlayerPrefs.GetInt("LongOutroShown", 0) == 1;

						playOutro = totalStars < Defines.totalLevels * Defines.maxStarsPerLevel ? !shown : !longOutroShown;

					} else if(TrackingManager.tracker.runChapterAnimation) {
						overrideChapterSelection = true;
						overridenChapterIndex = currChapter;
					}

					// levelCount shrinks by one, so the clamps and selectors stop before this
					// destroyed slot.
					Destroy (o);
					levelCount--;
				}

				// The next chapter index, or totalChapters once every chapter is done, is stored
				// here.
				TrackingManager.tracker.lastCompletedChapter = opossibleChapter;
			}

			// The chapter holding the last played level keeps its partial star total, even if the
			// chapter is unfinished.
			if(i  == stars.Length-1) {
				chapterStarsTotal[currChapter] = starTotal;
			}

			parts[i] = pp;

			// Normalised progress with a divide-by-zero guard: levelCount 31 and i 15 give 15/30 =
			// 0.5; one level gives 0/1.
			cameraManager.AddYPoint(t.localPosition.y , i / Mathf.Max(levelCount - 1f, 1f), false);
			levelInchapter++;

			// Rolling over resets the per-chapter counters; a new holder is only created when more
			// parts follow.
			if(levelInchapter >= chapterSizes[currChapter] ) {
				// break if exceeded some number

				chapterStarsTotal[currChapter] = starTotal;

				starTotal = 0;
				levelInchapter = 0;

				currChapter++;

				if(i < levelCount-1) {
					ppHolder = CreatePillarPartHolder ();
				}
			}
		}

		// Integer division: levelCount 31 gives 2, so rooms 2 to 4 get empty fillers.
		int emptyRoomStart = Mathf.FloorToInt (levelCount / 15);

		// create chapter ui
		for(int i = 0;i<5;i++) {
			// Plates sit half a unit below each chapter start. The chapter camera point is the
			// chapter's centre: for i = 4, Min(74 - 60, 15) = 14 gives an offset of 7.
			CreateChapterUI (i * 15f + -.5f + i * chapterSpacing, i, chapterStarsTotal[i], totalStars);

			cameraManager.AddYPoint(i * 15 + i * chapterSpacing + Mathf.Min((74 - i* 15), 15)*.5f , i/5f, true);
		}

		// The first empty room only covers what its chapter has not filled: levelCount 31 gives 15
		// - 1 = 14; later rooms are a full 15.
		for(int i = emptyRoomStart;i<5;i++) {
			float height =  15;
			if(i == emptyRoomStart) {
				height = 15 - levelCount % 15;
			}
			
			// create empty chapter room
			GameObject o = Instantiate (emptyChapterPrefab);
			Transform t = o.transform;
			t.parent = levelHolder;
			// Rooms are centred at 7 units above each chapter's start, plus the chapter spacing.
			t.localPosition = new Vector3(0f, i  * 15f + 7 + i * chapterSpacing,0f);
			
			
			EmptyChapterCube cube = o.GetComponent<EmptyChapterCube>();
			cube.SetHeight(height);
			cube.SetIndex(i);
			
			t.localEulerAngles = new Vector3(0,-90f ,0);
		}

		// Chapter browsing always spans five plates, whatever trimming CreatePillar did.
		chapterCount = 5;

		TrackingManager.tracker.totalStars = totalStars;
		uiManager.SetTotalStars (totalStars);

		// Focus starts on the topmost part, the next level when one exists.
		currentLevel = levelCount-1;
		currChapter = 0;

		// Called once, after every AddYPoint above.
		cameraManager.AllPointsAdded ();

		// Selector 1 shows the focused level; selector 2 fades in the neighbouring level during
		// drags.
		levelSelector1 = CreateLevelSelector ("LevelSelector_1");
		levelSelector1.Setup ();
		levelSelector1.isMainSelector = true;

		levelSelector2 = CreateLevelSelector ("LevelSelector_2");
		levelSelector2.Setup ();


		// wait till next frame to lit all plates
		StartCoroutine (WaitWithClearPlateColliders ());
	}

	/// <summary>
	/// Roofs are turned 90 degrees about Y; flip mirrors Y so the same prefab closes a chapter from
	/// below.
	/// </summary>
	private PillarRoof CreateRoof(float yPosition, bool flip = false, string name = "Roof") {
		GameObject o = Instantiate (pillarRoofPrefab);
		
		Transform t = o.transform;
		t.name = name;
		t.parent = levelHolder;
		t.localPosition = new Vector3(0f, yPosition,0f);
		t.localEulerAngles = new Vector3(0,90f ,0);	
		
		if(flip) {
			t.localScale = new Vector3(1f,-1f,1f);
		}
		
		PillarRoof roof = o.GetComponent<PillarRoof>(); 
		
		return roof;
	}

	/// <summary>
	/// Locked chapters get stars = -1. An unlocked chapter above the tracker's lastUnlockedChapter
	/// raises that value. The unlock animation plays only during a chapter-animation run, and only
	/// for the overridden chapter, with ChapterUnlockComplete as its callback.
	/// </summary>
	private void CreateChapterUI(float yPosition, int chapter, int stars, int totalStars) {
		GameObject o = Instantiate(chapterUIPrefab);
		Transform t= o.transform;
		t.parent = levelHolder;
		t.localPosition = new Vector3(0f, yPosition,0f);
		t.localEulerAngles = new Vector3(0,0f ,0);
		
		
		ChapterUIPlate chapterUI = t.GetComponent<ChapterUIPlate>();
		chapterUI.SetChapter(chapter + 1);
		chapterUI.Percentage = 0f;
		chapterUI.SetChapterLimit(chapterLimits[chapter], totalStars >= chapterLimits[chapter]);

		if(totalStars < chapterLimits[chapter]) {
			// as the chapter is not available
			stars = -1;
		} else if(chapter > TrackingManager.tracker.lastUnlockedChapter) {
			Debug.Log("Last valid chapter " + chapter);
			TrackingManager.tracker.lastUnlockedChapter = chapter;
		}

		bool play = false;

		if(TrackingManager.tracker.runChapterAnimation) {
			if(stars == 0 || overrideChapterSelection) {
				if(overridenChapterIndex == chapter) {
					play = true;
					chapterUI.unlockCompleteCallback = ChapterUnlockComplete;
				}
			}
		}

		chapterUI.SetStars (stars, play);
		// Plates span the fixed 15-level chapter height used in the layout above.
		chapterUI.SetUIHeight (15);

		chapterUIs [chapter] = chapterUI;
	}

	/// <summary>
	/// Registering the combiner lets WaitWithCombinePillarParts merge or activate this holder
	/// later.
	/// </summary>
	private Transform CreatePillarPartHolder() {
		GameObject o = Instantiate (pillarPartHolderPrefab);
		Transform t = o.transform;
		t.parent = levelHolder;
		t.localPosition = Vector3.zero;
		t.localEulerAngles = Vector3.zero;
		t.localScale = Vector3.one;

		ppHolders.Add (o.GetComponent<PillarPartCombiner> ());

		return t;
	}

	private LevelSelector CreateLevelSelector(string name) {
		GameObject o = Instantiate (levelSelectorPrefab);
		o.name = name;

		Transform t = o.transform;
		t.parent = levelHolder;
		t.localPosition = Vector3.zero;
		t.localEulerAngles = Vector3.zero;
		t.localScale = Vector3.one;

		return o.GetComponent<LevelSelector>();
	}

	/// <summary>
	/// Waiting for end of frame lets every part built this frame exist before the built and
	/// clear-collider events go out; the chain then continues in WaitWithCombinePillarParts.
	/// </summary>
	private IEnumerator WaitWithClearPlateColliders() {
		yield return new WaitForEndOfFrame();

		MainMenuEvents.AllLevelsBuiltEvent ();

		MainMenuEvents.ClearPlateCollidersEvent ();

		// update clouds, so that they are hidden if behind world sphere
		MainMenuEvents.UpdateWorldScalePlaneEvent();

		StartCoroutine (WaitWithCombinePillarParts ());
	}

	/// <summary>
	/// After 0.1 s the pillar is merged, then the opening is chosen: headphones panel while the
	/// intro video is unseen; chapter select, and possibly the outro, when returning from a level
	/// or running the chapter animation; otherwise the headphones panel.
	/// </summary>
	private IEnumerator WaitWithCombinePillarParts() {
		yield return new WaitForSeconds (.1f);

		if (combinePilarParts) {
			MainMenuEvents.MergeMeshesEvent();
		} else {
			foreach(var p in ppHolders)
				p.gameObject.SetActive (true);
		}


		// create headphones panel here first and only then do the camera trasitons
		if (PlayerPrefs.GetInt ("VideoShown", 0) == 0) {
			ShowHeadphonesPanel();
		} else {
			if (TrackingManager.tracker.runChapterAnimation || TrackingManager.tracker.fromGame) {
				MainMenuEvents.UpdateFadeCameraEvent(1f, 0f);
				FadeIn(0.8f);

				// chooseChapter must be false first, because HandleMainMenuState only enters
				// ChapterSelect from level mode.
				chooseChapter = false;
				MainMenuEvents.MainMenuStateEvent(MainMenuEvents.MainMenuState.ChapterSelect, 0.8f, null);

				// Cleared only after the plates were built with it, so the unlock animation runs
				// once.
				TrackingManager.tracker.runChapterAnimation = false;

				Debug.Log("playOutro " + playOutro + " is long outro : " + (TrackingManager.tracker.totalStars >= Defines.totalLevels * Defines.maxStarsPerLevel));

				if(playOutro) {

					// stop all interactions
					MainMenuEvents.BlockInputEvent(true, "pillarManager.outroPlayer", "Play Outro");
					uiManager.HideHud();

					// Doors open over 6 s; 4 s in, WaitWithFadeOutToOutro starts the 2 s fade,
					// then the video.
					float delay = 4f;

					hatchHolder.OpenDoors(6f);
					StartCoroutine(WaitWithFadeOutToOutro(delay));
				} else {
					// if outro is already shown
					PrepareBillboard();
				}
			} else {
				ShowHeadphonesPanel();
			}

			// this is in case video has been interruptted in the middle
			if (PlayerPrefs.GetInt ("OutroShown", 0) == 1) {
				hatchHolder.OpenDoors(0);
			}
		}
	}

	private void ShowHeadphonesPanel() {
		Debug.Log ("PillarManager :: ShowHeadphonesPanel");
		MainMenuEvents.MainMenuStateEvent(MainMenuEvents.MainMenuState.headPhonesScreen, 0f, null);
		headPhonesPanel.Show ();
	}

	/// <summary>
	/// Called from outside when the headphones panel closes: on first run the intro video plays
	/// after 0.1 s; otherwise the menu fades in on the press-start screen.
	/// </summary>
	public void HeadPhonesPanelDiscarded() {
		if (PlayerPrefs.GetInt ("VideoShown", 0) == 0) {
			StartCoroutine (WaitWithPlayIntroVideo ());
		} else {
			FadeInFromBlack (2f);
			MainMenuEvents.MainMenuStateEvent (MainMenuEvents.MainMenuState.PressStart, 0f, null);
			MainMenuEvents.ZoomCameraInStartScreenEvent (5f);
			
			PrepareBillboard();
		}
	}

	private IEnumerator WaitWithPlayIntroVideo() {
		yield return new WaitForSeconds (0.1f);
		videoPlayer.PlayIntro (true);
	}

	/// <summary>
	/// Unlocks the ending achievements, fades picture and master audio out over 2 s, then hands off
	/// to the video once black.
	/// </summary>
	private IEnumerator WaitWithFadeOutToOutro(float delay) {
		yield return new WaitForSeconds(delay);

		GameServicesManager.instance.UnlockAchievement(GameServicesManager.WSAchievements.normalEnding);

		// check for alternate ending achievement
		if(TrackingManager.tracker.totalStars >= Defines.totalLevels * Defines.maxStarsPerLevel) {
			GameServicesManager.instance.UnlockAchievement(GameServicesManager.WSAchievements.alternateEnding);
		}

		float fadeUpTime = 2f;

		// fade all down except character

		MainMenuEvents.UpdateCameraSolidFadeEvent(Color.clear, Color.black, fadeUpTime);
		audioManager.FadeMaster (0f, fadeUpTime);

		// wait till the fade to black
		StartCoroutine (WaitWithPlayOutroVideo (fadeUpTime));
	}

	/// <summary>
	/// The outro plays fullscreen only when every star is earned.
	/// </summary>
	private IEnumerator WaitWithPlayOutroVideo(float delay) {
		yield return new WaitForSeconds(delay);

		// make video fullscreen when all levels are solved
		if(TrackingManager.tracker.totalStars >= Defines.totalLevels * Defines.maxStarsPerLevel)
			videoPlayer.PlayOutro(true);
		else
			videoPlayer.PlayOutro(false);
	}

	/// <summary>
	/// Setting VideoShown skips the intro and headphones path on later launches; firstRun grants 3
	/// hints once, and Save writes both flags.
	/// </summary>
	public void IntroVideoDone() {
		PlayerPrefs.SetInt ("VideoShown", 1);

		if(PlayerPrefs.GetInt ("firstRun",1) == 1) {
			HintManager.AddHints(3);
			PlayerPrefs.SetInt("firstRun", 0);
		}
		PlayerPrefs.Save ();

		FadeInFromBlack (2f);
		
		MainMenuEvents.ZoomCameraInStartScreenEvent (5f);
		MainMenuEvents.MainMenuStateEvent (MainMenuEvents.MainMenuState.PressStart, 0f, null);

		PrepareBillboard();
	}

	/// <summary>
	/// Writes the flags that CreatePillarParts checks for playOutro, then reverses the outro setup:
	/// HUD and credits back, fade-in, audio up, and input unblocked under the same key that blocked
	/// it.
	/// </summary>
	public void OutroVideoDone() {

		PlayerPrefs.SetInt ("OutroShown", 1);

		if (TrackingManager.tracker.totalStars >= Defines.totalLevels * Defines.maxStarsPerLevel) {
			PlayerPrefs.SetInt ("LongOutroShown", 1);
		}


		PlayerPrefs.Save ();

		uiManager.ShowHud ();

		creditsPanel.Show ();
		FadeInFromBlack (.8f);

		audioManager.FadeMaster (1f, .8f);

		MainMenuEvents.BlockInputEvent (false, "pillarManager.outroPlayer" , "Outro Played");

		PrepareBillboard();
	}

	// called when chapter animation completes
	private void ChapterUnlockComplete() {
		// Callback from a chapter plate's unlock animation.
		Debug.Log ("Chapter animation complete " + currChapter);


		// dont check rate me popup if
		if (PlayerPrefsManager.instance.GetHasSeenRatePopup () || currChapter <= 1) {
			return;
		}

		bool valid = false; 

		valid = true;
		
		if (valid) {
			// Input stays blocked under this key until one of the three popup callbacks unblocks
			// it with the same key.
			MainMenuEvents.BlockInputEvent (true, "pillarManager.showRatePopup" , "show Rate Popup");
			// rate the game, give all the hints
			UIEvents.ShowPopupEvent(new PopupData() {
				header = "ID_POPUP_RATE_GAME_HEADER",
				text = "ID_POPUP_RATE_GAME_MESSAGE",
				okButtonText = "ID_POPUP_RATE_GAME_YES",
				cancelButtonText = "ID_POPUP_RATE_GAME_NO",
				thirdButtonText = "ID_POPUP_RATE_GAME_LATER",
				okCallback = OnRatePopUpAccept,
				thirdCallback = OnRatePopUpLater,
				cancelCallback = OnRatePopUpCancel
			});
		}
	}

	private void OnRatePopUpAccept() {
		Debug.Log ("Rate game");

		PlayerPrefsManager.instance.SetHasSeenRatePopup (true);

		// will open the google play
		Application.OpenURL (Defines.androidAppURL);
		
		MainMenuEvents.BlockInputEvent (false, "pillarManager.showRatePopup" , "hide Rate Popup Accept");
	}

	/// <summary>
	/// Choosing later only unblocks input and leaves the seen flag unset, so the popup can appear
	/// after a later unlock.
	/// </summary>
	private void OnRatePopUpLater() {
		Debug.Log ("Rate game later");

		MainMenuEvents.BlockInputEvent (false, "pillarManager.showRatePopup" , "hide Rate Popup later");
	}

	private void OnRatePopUpCancel() {
		Debug.Log ("Don't rate game");

		// do not show up the panel	
		PlayerPrefsManager.instance.SetHasSeenRatePopup (true);


		MainMenuEvents.BlockInputEvent (false, "pillarManager.showRatePopup" , "hide Rate Popup cancel");
	}

	/// <summary>
	/// Clears the fade-camera cover used when returning from a level; FadeInFromBlack clears the
	/// solid black one.
	/// </summary>
	private void FadeIn(float time = 0.8f) {
		MainMenuEvents.UpdateFadeCameraEvent (0f, time);
		audioManager.PlayMusic ();
	}

	private void FadeInFromBlack(float time = 0.8f) {
		MainMenuEvents.UpdateCameraSolidFadeEvent (Color.black, Color.clear, time);
		audioManager.PlayMusic ();
	}

	/// <summary>
	/// All six tweens are killed by ID first, so a new transition never fights an old one. A
	/// ChapterSelect while already in chapter mode, or a LevelSelect while in level mode, does
	/// nothing past this point.
	/// </summary>
	private void HandleMainMenuState(MainMenuEvents.MainMenuState state, float time, Hashtable data) {
		DOTween.Kill("ReleaseTween");
		DOTween.Kill("RotationTween");
		DOTween.Kill("RotationTween2");
		DOTween.Kill("RotationTween3");
		DOTween.Kill("BgVerticalTween");
		DOTween.Kill("HatchVerticalTween");
		
		if(state == MainMenuEvents.MainMenuState.PressStart) {
			//this is used for high performance screen
			
			MainMenuEvents.BlockInputEvent (true, "pillarManager", "Press Start State");
			
			chooseChapter = false;
		} else if(state == MainMenuEvents.MainMenuState.ChapterSelect && !chooseChapter) {
			
			// Input stays blocked until the ReleaseTween calls StateChangeComplete.
			MainMenuEvents.BlockInputEvent(true, "pillarManager", "Chapter Select State");
			
			chooseChapter = true;
			
			float delay = time;
			
			rotateCameraWithPercentage = false;

			// The focused level's chapter is used unless a build-time override asks for another;
			// the override is used once.
			if(!overrideChapterSelection) {
				currChapter = parts[currentLevel].GetChapter();
			} else {
				currChapter = overridenChapterIndex;
				overrideChapterSelection = false;
			}
			
			DOTween.To(() => {return levelSelector1.Alpha;}, y => {levelSelector1.Alpha = y;}, 0f, delay).SetEase(Ease.OutQuart).SetId("RotationTween");
			DOTween.To(() => { return levelSelector2.Alpha; }, y => { levelSelector2.Alpha = y; }, 0f, delay).SetEase(Ease.OutQuart).SetId("RotationTween3");
			
			// Only the camera tween calls StateChangeComplete; backdrop and hatch move to
			// currChapter/4, so chapter 2 gives 0.5.
			DOTween.To(() => {return chapterUIs[currChapter].Percentage;}, y => {chapterUIs[currChapter].Percentage = y;}, 1f, delay).SetEase(Ease.OutQuart).SetId("RotationTween2"); ;
			
			DOTween.To(() => {return cameraManager.yPosition;}, x => {cameraManager.yPosition = x;}, cameraManager.getChapterTargetPosition(currChapter), delay).SetEase(Ease.OutQuart).OnComplete(StateChangeComplete).SetId("ReleaseTween");
			DOTween.To(() => {return backdropHolder.yPercentage;}, z => {backdropHolder.yPercentage = z;}, currChapter/4f, delay).SetEase(Ease.OutQuart).SetId("BgVerticalTween");
			DOTween.To(() => {return hatchHolder.yPercentage;}, z => {hatchHolder.yPercentage = z;}, currChapter/4f, delay).SetEase(Ease.OutQuart).SetId("HatchVerticalTween");
			
			worldHolder.FastRotate(currChapter, delay);
			backdropHolder.FastRotate(currChapter, delay);
			
			// Set directly, not through the setter, so no clamping or rotation side effects run
			// while the tweens play.
			currYPercentage = currChapter;
		} else if(state == MainMenuEvents.MainMenuState.LevelSelect && chooseChapter) {
			
			MainMenuEvents.BlockInputEvent(true, "pillarManager", "Level Select State");
			
			chooseChapter = false;
			
			// The index is expected in data; LevelClicked supplies it.
			int index = (int)data["index"];
			
			levelSelector1.Alpha = 0f;
			
			PillarPart p = parts[index];
			
			levelSelector1.SetChapterAndLevel(p.GetChapter(), p.GetIndexInChapter());
			levelSelector1.Stars = p.Stars;
			levelSelector1.yPosition = p.yPosition;
			levelSelector1.yRotation = p.yRotation;
			
			levelSelector2.Alpha = 0f;
			
			// Selector 2 is filled only when a part exists above the clicked one.
			if(index + 1 < levelCount) {
				PillarPart p1 = parts[index + 1];
				
				levelSelector2.SetChapterAndLevel(p1.GetChapter(), p1.GetIndexInChapter());
				levelSelector2.Stars = p1.Stars;
				levelSelector2.yPosition = p1.yPosition;
				levelSelector2.yRotation = p1.yRotation;
			}
			
			rotateCameraWithPercentage = false;
			
			DOTween.To(() => {return cameraManager.yPosition;}, x => {cameraManager.yPosition = x;}, cameraManager.getLevelTargetPosition(index), time).SetEase(Ease.OutQuart).OnComplete(StateChangeComplete).SetId("ReleaseTween");
			
			DOTween.To(() => {return levelSelector1.Alpha;}, y => {levelSelector1.Alpha = y;}, 1f, time).SetEase(Ease.OutQuart).SetId("RotationTween");
			// Level progress over 74: index 37 gives 0.5.
			DOTween.To(() => {return backdropHolder.yPercentage;}, z => {backdropHolder.yPercentage = z;}, index/Mathf.Max(74f, 1f), time).SetEase(Ease.OutQuart).SetId("BgVerticalTween");
			DOTween.To(() => {return hatchHolder.yPercentage;}, z => {hatchHolder.yPercentage = z;}, index/Mathf.Max(74f, 1f), time).SetEase(Ease.OutQuart).SetId("HatchVerticalTween");
			
			currentLevel = index;
			
			worldHolder.FastRotate(index, time);
			backdropHolder.FastRotate(index, time);
			
			
			// Every chapter plate is hidden in level mode.
			for(int i = 0,l = chapterUIs.Length;i<l;i++) {
				chapterUIs[i].Percentage = 0f;
			}
			
			
			// As in chapter select, set directly to avoid setter side effects during the tween.
			currXPercentage = index;
		}
	}

	/// <summary>
	/// In chapter mode a click zooms into level select over 0.8 s. In level mode, clicking the
	/// focused level starts it. Any other click returns to chapter select.
	/// </summary>
	private void LevelClicked(int index, int indexInChapter, int chapter) {
		if(chooseChapter) {
			Hashtable data = new Hashtable();
			data["index"] = index;
			data["indexInChapter"] = indexInChapter;
			data["chapter"] = chapter;
			
			float delay = 0.8f;

			SoundManager.PlaySFXClip("UI_TowerButton_2");
			MainMenuEvents.MainMenuStateEvent(MainMenuEvents.MainMenuState.LevelSelect, delay, data);
		} else if(!chooseChapter && currentLevel == index) {
			
			SoundManager.PlaySFXClip("UI_Button_main");
			
			// The chosen chapter and in-chapter level are stored on ChapterManager before the
			// scene change.
			ChapterManager.instance.overridenChapter = chapter;
			ChapterManager.instance.overridenLevel = parts[currentLevel].GetIndexInChapter();
			
			float delay = 0.25f;
			
			MainMenuEvents.TransitionToLoadingScreenEvent(delay);
			
			
			audioManager.FadeMaster(0f, delay);

			analyticsManager.LeaveMainMenu(ChapterManager.instance.overridenChapter, ChapterManager.instance.overridenLevel);

			// The loading scene is loaded after the fade; sceneToLoad names the scene that follows
			// it.
			LoadingSceneManager.sceneToLoad = "Level";
			StartCoroutine(WaitWithStartLoadLevel(delay));
			
		} else {
			MainMenuEvents.MainMenuStateEvent(MainMenuEvents.MainMenuState.ChapterSelect, 0.8f, null);
		}
	}

	private IEnumerator WaitWithStartLoadLevel(float delay) {
		yield return new WaitForSeconds(delay);
		UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
	}

	/// <summary>
	/// Ends a mode change: setters may rotate again and input is unblocked under the
	/// "pillarManager" key used by HandleMainMenuState.
	/// </summary>
	private void StateChangeComplete() {
		rotateCameraWithPercentage = true;
		MainMenuEvents.UpdateWorldScalePlaneEvent();

		MainMenuEvents.BlockInputEvent (false, "pillarManager", "State Change Complete");
	}

	/// <summary>
	/// Killing ReleaseTween stops a running release snap so the new drag starts from where the
	/// value stands now.
	/// </summary>
	public void InputStart() {
		DOTween.Kill("ReleaseTween");
		
		if(chooseChapter) {
			startYPercentage = currYPercentage;
		} else if(!chooseChapter) {
			startXPercentage = currXPercentage;
		}
	}
	
	/// <summary>
	/// Example: start 2, a 6-unit vertical drag and chapterOffsetY 12 give 2 - 0.5 = 1.5.
	/// </summary>
	public void SetYOffset(float offset, bool movedX) {
		yPercentage = (startYPercentage) - offset/(movedX ? chapterOffsetX : chapterOffsetY);
	}
	
	public void SetXOffset(float offset, bool movedX) {
		xPercentage = (startXPercentage) - offset/(movedX ? levelOffsetX : levelOffsetY) ;
	}

	/// <summary>
	/// Release inertia: the value moves against the release speed, is rounded to a whole chapter or
	/// level, clamped, and tweened there over 0.4 s.
	/// </summary>
	public void InputDone(Vector3 mouseSpeed, bool movedX) {
		// going up means lower index
		float speed = movedX ? mouseSpeed.x : mouseSpeed.y;
		
		if(chooseChapter) {
			// Example: at 1.4, speed -20 and factor 0.05 give Round(2.4) = 2.
			float y = Mathf.Round(currYPercentage - speed*(movedX ? releaseSpeedChapterX :releaseSpeedChapterY));
			
			
			if(y < 0) {
				y = 0;
			} else if(y >= chapterCount - 1) {
				y = chapterCount-1;
			}
			
			DOTween.To(() => {return yPercentage;}, x => {yPercentage = x;}, y, 0.4f).SetEase(Ease.OutQuad).SetId("ReleaseTween");
		} else if(!chooseChapter)  {
			float x = Mathf.Round(currXPercentage - speed*(movedX ? releaseSpeedLevelX : releaseSpeedLevelY));
			
			if(x < 0) {
				x = 0;
			} else if(x >= levelCount - 1) {
				x = levelCount-1;
			}
			
			DOTween.To(() => {return xPercentage;}, x1 => {xPercentage = x1;}, x, 0.4f).SetEase(Ease.OutQuad).SetId("ReleaseTween");
		}
	}
	
	/// <summary>
	/// The setter clamps to [0, levelCount - 1] and always moves the camera; world, backdrop, hatch
	/// and selectors follow only when rotateCameraWithPercentage is set.
	/// </summary>
	public float xPercentage {
		get { 
			return currXPercentage;
		} set { 
			currXPercentage = value;
			
			bool updateUI = true;
			
			if(currXPercentage < 0) {
				currXPercentage = 0;
			} else if(currXPercentage >= levelCount - 1) {
				currXPercentage = levelCount-1;
			}
			
			// Backdrop and hatch rise with level progress: level 37 gives 37/74 = 0.5.
			if(rotateCameraWithPercentage) {
				worldHolder.xPercentage = currXPercentage;
				backdropHolder.xPercentage = currXPercentage;
				
				backdropHolder.yPercentage = currXPercentage/74f;
				hatchHolder.yPercentage = currXPercentage/74f;
			} else {
				updateUI = false;
			}
			
			cameraManager.xPercentage = currXPercentage;
			
			
			if(updateUI) {
				UpdateCurrentLevel(currXPercentage);
			}
		}
	}
	
	/// <summary>
	/// The setter clamps to [0, chapterCount - 1]. The world turns by the chapter value, backdrop
	/// and hatch rise by a quarter per chapter (chapter 2 gives 0.5), and the chapter plates update
	/// on every set.
	/// </summary>
	public float yPercentage {
		get { 
			return currYPercentage;
		} set { 
			currYPercentage = value;
			
			if(currYPercentage < 0) {
				currYPercentage = 0;
			} else if(currYPercentage >= chapterCount - 1) {
				currYPercentage = chapterCount-1;
			}
			
			cameraManager.yPercentage = currYPercentage;
			
			if(rotateCameraWithPercentage) {
				float p = currYPercentage;
				
				worldHolder.xPercentage = p;
				backdropHolder.xPercentage = p;
				
				backdropHolder.yPercentage = currYPercentage/4f;
				hatchHolder.yPercentage = currYPercentage/4f;
			}
			
			UpdateCurrentChapter(currYPercentage);
		}
	}
	
	/// <summary>
	/// The floor of perc is the focused level, and the fraction crossfades the selectors: 10.3
	/// focuses level 10 at alpha 0.7, with selector 2 showing level 11 at 0.3.
	/// </summary>
	private void UpdateCurrentLevel(float perc) {
		
		int i = (int)Mathf.Floor(perc);
		
		if(i != currentLevel) {
			currentLevel = i;
			
			if(currentLevel < 0) {
				currentLevel = 0;
			} else if(currentLevel >= levelCount) {
				currentLevel = levelCount - 1;
			}
			
			
			PillarPart p1 = parts[currentLevel];
			levelSelector1.SetChapterAndLevel(p1.GetChapter(), p1.GetIndexInChapter());
			levelSelector1.Stars = p1.Stars;
			levelSelector1.yPosition = p1.yPosition;
			levelSelector1.yRotation = p1.yRotation;
			
			// i is only above currentLevel after clamping at the top, so selector 2 then shows the
			// level below.
			if(i > currentLevel) {
				if((currentLevel - 1) >= 0) {
					PillarPart p2 = parts[currentLevel - 1];
					levelSelector2.SetChapterAndLevel(p2.GetChapter(), p2.GetIndexInChapter());
					levelSelector2.Stars = p2.Stars;
					levelSelector2.yPosition = p2.yPosition;
					levelSelector2.yRotation = p2.yRotation;
					levelSelector2.Alpha = 1f;
				}
			} else if((currentLevel + 1) < levelCount) {
				PillarPart p2 = parts[currentLevel + 1];
				levelSelector2.SetChapterAndLevel(p2.GetChapter(), p2.GetIndexInChapter());
				levelSelector2.Stars = p2.Stars;
				levelSelector2.yPosition = p2.yPosition;
				levelSelector2.yRotation = p2.yRotation;
				levelSelector2.Alpha = 1f;
			}
		}
		
		levelSelector1.Alpha = 1f - (perc - currentLevel);
		levelSelector2.Alpha = perc - currentLevel;
	}
	
	/// <summary>
	/// Blends two neighbouring plates: 1.25 gives plate 1 at 0.75 and plate 2 at 0.25.
	/// </summary>
	private void UpdateCurrentChapter(float perc) {
		int i = (int)Mathf.Floor(perc);
		
		// On a chapter change, the old plate and its upper neighbour are reset first, so no plate
		// stays lit.
		if(i != currChapter) {
			
			chapterUIs[currChapter].Percentage = 0f;
			
			if(currChapter+1 < chapterCount) {
				if(i > currChapter) {
					chapterUIs[currChapter+1].Percentage = 1f;
				} else {
					chapterUIs[currChapter+1].Percentage = 0f;
				}
			}
			
			currChapter = i;
			
		}
		
		if(currChapter < 0) {
			currChapter = 0;
		} 
		else if(currChapter >= chapterCount) {
			currChapter = chapterCount - 1;
		}
		
		chapterUIs[currChapter].Percentage = 1f - (perc - currChapter);
		
		if(currChapter+1 < chapterCount) {
			chapterUIs[currChapter+1].Percentage = perc - currChapter;
		}
	}

	/// <summary>
	/// Uses the same fade-and-load path as starting a level, but targets the level pack scene and
	/// passes whatever override values ChapterManager already holds.
	/// </summary>
	public void LoadLevelPackMenu() {
		float delay = 0.25f;
		
		MainMenuEvents.TransitionToLoadingScreenEvent(delay);
		audioManager.FadeMaster(0f, delay);

		analyticsManager.LeaveMainMenu(ChapterManager.instance.overridenChapter, ChapterManager.instance.overridenLevel);
		
		LoadingSceneManager.sceneToLoad = "LevelPackScene";
		StartCoroutine(WaitWithStartLoadLevel(delay));
	}

	private void InitializeUpsight() {
	}

	private void RecordMilestone() {

	}

	private void PrepareBillboard() {
	}

	private void sv(float x) {
		yPercentage = x;
	}
	
	private void sw(float x) {
		xPercentage = x;
	}
}
