/*
 * Builds a vertical pillar of level parts for the current level pack and runs the menu's two
 * browsing modes: a chapter mode scrolled vertically and a level mode scrolled horizontally. Start
 * calls CreatePillar, which works out the level and chapter counts and star values.
 * CreatePillarParts then instantiates the parts, roofs, chapter plates, empty chapter cubes and
 * two level selectors, and a coroutine chain fires the build events, merges meshes, fades in and
 * enters ChapterSelect. Later, MainMenuEvents state changes and clicks drive DOTween transitions.
 * Drag input flows through InputStart, SetXOffset or SetYOffset and InputDone into the clamped
 * xPercentage and yPercentage properties, which rotate the world and backdrop and crossfade
 * selectors or chapter plates.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
/// <summary>
/// Awake reads LevelPackPillarManagerDebugHelper from the same GameObject without a null check, so
/// that component must be present.
/// </summary>
public class LevelPackPillarManager : MonoBehaviour 
{
	/// <summary>
	/// When false, the pillar part holders are simply activated instead of raising
	/// MergeMeshesEvent.
	/// </summary>
	public bool combinePilarParts = true;
	
	public MainMenuCameraManager cameraManager;
	
	public WorldHolder worldHolder;
	public BgHolder backdropHolder;
	public MainMenuAnalyticsManager analyticsManager;
	
	public Transform levelHolder;

	public AnimationCurve edgeCurve;
	public float edgeLimit = 1f;

	public float chapterSpacing = 1f;
	
	public GameObject pillarPartPrefab;
	public GameObject pillarPartHolderPrefab;
	public GameObject pillarRoofPrefab;
	public GameObject chapterUIPrefab;
	public GameObject emptyChapterPrefab;
	public GameObject levelSelectorPrefab;

	public int[] chapterLimits;

	public MainMenuUIManager uiManager;

	public UIPanel creditsPanel;
	public VideoPlayer videoPlayer;
	
	public MainMenuHeadPhonesPanel headPhonesPanel;

	public SoundManager audioManager;

	/// <summary>
	/// Current scroll positions: X is measured in levels (0 to levelCount-1) and Y in chapters (0
	/// to chapterCount-1).
	/// </summary>
	private float currXPercentage;
	private float currYPercentage;
	
	/// <summary>
	/// Snapshot taken in InputStart; the drag offset is measured from these values.
	/// </summary>
	private float startXPercentage;
	private float startYPercentage;
	
	/// <summary>
	/// Drag distance that moves the view by one chapter or one level; SetXOffset and SetYOffset
	/// divide by it.
	/// </summary>
	public float chapterOffsetX = 12f;
	public float levelOffsetX = 12f;
	/// <summary>
	/// Multipliers applied to release speed in InputDone to project where a fling comes to rest.
	/// </summary>
	public float releaseSpeedChapterX = 0.05f;
	public float releaseSpeedLevelX = 0.05f;
	public float chapterOffsetY = 12f;
	public float levelOffsetY = 12f;
	public float releaseSpeedChapterY = 0.05f;
	public float releaseSpeedLevelY = 0.05f;
	
	/// <summary>
	/// Holders created by CreatePillarPartHolder; they are activated directly when combining is
	/// off.
	/// </summary>
	private List<PillarPartCombiner> ppHolders = new List<PillarPartCombiner>();
	/// <summary>
	/// Indexed by global level index across the whole pillar, not by index within a chapter.
	/// </summary>
	private PillarPart[] parts;
	private ChapterUIPlate[] chapterUIs;
	private LevelSelector levelSelector1;
	private LevelSelector levelSelector2;
	
	/// <summary>
	/// -1 means build from saved progress; any other value comes from the debug helper and produces
	/// generated stars.
	/// </summary>
	private int levelCount = -1;
	private int chapterCount;
	private int currentLevel;
	private int currChapter;
	
	/// <summary>
	/// True while in chapter mode. HandleMainMenuState only accepts ChapterSelect when this is
	/// false and LevelSelect when it is true.
	/// </summary>
	private bool chooseChapter = true;
	
	/// <summary>
	/// Turned off during state transition tweens so drag properties do not rotate the world or
	/// change the current level; StateChangeComplete turns it back on.
	/// </summary>
	private bool rotateCameraWithPercentage = true;

	/// <summary>
	/// -1 means each generated debug level gets a random 0 to 3 stars.
	/// </summary>
	private int starsPerLevel = -1;
	
	/// <summary>
	/// Set when the first unplayed slot is built, so the next ChapterSelect focuses that chapter
	/// once instead of the current level's chapter.
	/// </summary>
	private int overridenChapterIndex = -1;
	private bool overrideChapterSelection = false;

	public LevelPackData LvlPackTestData;
	
	private bool playOutro = false;
	#region Debug Vars

	private bool createDataAtStart;
	#endregion
	/// <summary>
	/// Subscriptions are paired with OnDisable so a disabled manager does not receive menu events.
	/// </summary>
	void OnEnable()
	{
		MainMenuEvents.mainMenuStateEvent += HandleMainMenuState;
		MainMenuEvents.levelClickedEvent += LevelClicked;
	}
	
	void OnDisable()
	{
		MainMenuEvents.mainMenuStateEvent -= HandleMainMenuState;
		MainMenuEvents.levelClickedEvent -= LevelClicked;
	}

	void Awake()
	{
		Application.targetFrameRate = Defines.targetFrameRate;
		LevelPackPillarManagerDebugHelper helper = GetComponent<LevelPackPillarManagerDebugHelper>();
		// Copies debug settings before Start, because CreatePillar checks levelCount against -1.
		createDataAtStart = helper.createDataAtStart;
		levelCount = helper.LevelCount;
		starsPerLevel = helper.starsPerLevel;

		analyticsManager.StartMainMenuTracking();
	}

	void Start()
	{
		// Falls back to the inspector test data so the scene can run without a pack chosen
		// earlier.
		if (LevelPackManager.currPackData == null)
		{
			LevelPackManager.currPackData = LvlPackTestData;
		}
		// Debug seeding marks every level except the last one in the pack's chapter as completed
		// with 3 stars.
		if (createDataAtStart)
		{
			Debug.Log("Star list : " + PlayerPrefsManager.instance.GetStarList().Length);
			LevelManifestData.ChapterInfo chapterInfo = ChapterManager.instance.GetChapter(LevelPackManager.currPackData.overrideChapter);
			int levelCount = chapterInfo.levels.Length;

			for (int i = 0; i < levelCount - 1; i++)
			{
				Debug.Log("chapterInfo : "+ chapterInfo.levels[i].path);
				PlayerPrefsManager.instance.AddCompletedLevel(chapterInfo.levels[i].path, 3, 1, 1, 10f);
			}
		}
		// Keeps the camera fully faded while the pillar is built; FadeIn later fades it back to 0.
		MainMenuEvents.UpdateFadeCameraEvent(1f);
		CreatePillar();
	}

	void CreatePillar()
	{
		// Only one chapter is built, so the chapter loops below run once.
		chapterCount = 1;
		
		int[] chapterLevelCounts = new int[chapterCount];
		int totalLevels = 0;
		for (int i = 0; i < chapterCount; i++)
		{
			int levelCount = ChapterManager.instance.GetLevelCountInChapter(i);
			chapterLevelCounts[i] = levelCount;
			totalLevels += levelCount;
		}
		
		int[] stars;
		// Saved progress branch: one slot is added past the completed levels for the next playable
		// level, e.g. 6 stored stars give levelCount 7.
		if (levelCount == -1)
		{

			stars = PlayerPrefsManager.instance.GetStarList();
			levelCount = stars.Length + 1;

			// Trims chapterCount to the first chapter large enough to hold levelCount; with one
			// chapter it stays 1.
			for (int i = 0; i < chapterCount; i++)
			{
				if (chapterLevelCounts[i] >= levelCount)
				{
					chapterCount = i + 1;
					break;
				}
				
			}
		}
		else
		{
			// Debug branch builds fake star values of length levelCount.
			stars = new int[levelCount];
			for (int i = 0; i < levelCount; i++)
			{
				stars[i] = starsPerLevel == -1 ? Random.Range(0, 4) : starsPerLevel;
			}
			// Below 15 levels an extra next-level slot is added; a full 15 keeps levelCount equal
			// to the star count.
			if (stars.Length < 15)
			{
				levelCount = stars.Length + 1;
			}
			else
			{
				levelCount = stars.Length;

			}
			// Debug chapters are given a fixed size of 15 levels each.
			int chapterSize = 15;
				
			chapterLevelCounts = null;
			chapterLevelCounts = new int[chapterCount];
			for (int i = 0; i < chapterCount; i++)
			{
				chapterLevelCounts[i]= chapterSize;
			}
		}

		cameraManager.roomCount = levelCount;
		cameraManager.chapterCount = chapterCount;
		backdropHolder.chapterCount = chapterCount;
		chapterUIs = new ChapterUIPlate[chapterCount];
		CreatePillarParts(stars, chapterLevelCounts);
	}

	/// <summary>
	/// Walks levels in order, tracking currChapter and indexInChapter. Completed levels (i &lt;
	/// stars.Length) get stars, roofs and camera points; later slots become the next-level part or
	/// are dropped.
	/// </summary>
	void CreatePillarParts(int[] stars, int[] chapterSizes)
	{
		parts = new PillarPart[levelCount];
		
		// First camera point sits at the middle of chapter 0, e.g. size 15 gives 7.
		cameraManager.AddYPoint(chapterSizes[0] * 0.5f - 0.5f, 0f, true);
		
		Transform ppHolder = CreatePillarPartHolder();
		
		// -1 marks a chapter whose star total was never recorded.
		int[] chaptersStars = new int[chapterSizes.Length];
		for (int i = 0; i < chapterSizes.Length; i++)
		{
			chaptersStars[i] = -1;
		}
		
		int pillarStars = 0;
		int tempChapterStars = 0;
		int indexInChapter = 0;
		for (int i = 0; i < levelCount; i++)
		{
			GameObject ppObj = Instantiate(pillarPartPrefab);
			Transform tr = ppObj.transform;
			PillarPart pp = ppObj.GetComponent<PillarPart>();
			pp.Index = i;
			pp.SetIndexInChapter(indexInChapter);
			pp.SetChapter(currChapter);
			
			// Completed parts go under the holder that later takes part in mesh merging.
			if (i < stars.Length)
			{
				tr.parent = ppHolder;
				tr.localPosition = new Vector3(0f, i + currChapter * chapterSpacing, 0f);
				tr.localScale = Vector3.one;
				tr.localEulerAngles = Vector3.zero;
				pp.Stars = stars[i];

				pillarStars += stars[i];
				tempChapterStars += stars[i];
				if (i > 0)
				{
					// Each part trims segments against the part below it so matching segments line
					// up.
					pp.ClearUnusedSegments(parts[i-1].segmentPositions);
				}

				if (indexInChapter == 0)
				{
					// A flipped roof half a unit below the first part of a chapter caps its
					// bottom.
					PillarRoof bottomRoof = CreateRoof(i - 0.5f + currChapter * chapterSpacing, true, "NewRoof_Bottom");
					pp.ClearUnusedSegments(bottomRoof.GetSegmentData());
				}

				if (i == (stars.Length-1))
				{
					// Roof above the last completed level, placed 0.001 lower than a regular
					// chapter-end roof.
					PillarRoof lastpartRoof = CreateRoof(i + 0.5f + currChapter * chapterSpacing - 0.001f, false, "NewRoof_LastPartTop");
					lastpartRoof.ClearUnusedSegments(pp.segmentPositions);
				}
				else if (indexInChapter == (chapterSizes[currChapter] -1))
				{
					PillarRoof topRoof = CreateRoof(i + 0.5f + currChapter * chapterSpacing, false, "NewRoof_Top");
					topRoof.ClearUnusedSegments(pp.segmentPositions);
				}
			}
			else
			{
				// Slots past the completed levels.
				int temp = currChapter;
				if (currChapter < 1)
				{
					// The next-level part is parented to levelHolder directly, so it stays outside
					// the merged holder.
					ppObj.name = "NextLevel";
					tr.parent = levelHolder;
					tr.localPosition = new Vector3(0f, i + (currChapter) * chapterSpacing, 0f);
					tr.localScale = Vector3.one;
					tr.localEulerAngles = Vector3.zero;
					pp.SetIsNextLevel(indexInChapter == (chapterSizes[currChapter] - 1));
					chaptersStars[currChapter] = pillarStars;
					// Only the first unplayed slot sets the chapter override.
					if (i == stars.Length)
					{
						overrideChapterSelection = true;
						overridenChapterIndex = currChapter;
					}
				}
				else
				{
					if (currChapter >= 1) //multi chapter formula
					{
						currChapter = 0;
						temp = 0;
					}
					// Slots beyond the first chapter are destroyed, and decrementing the field
					// also shortens this loop's bound.
					Destroy(ppObj);
					this.levelCount--;
				}
				TrackingManager.tracker.lastCompletedChapter = temp;
			}

			if (i == stars.Length -1)
			{
				//here set the chapter stars for this chapter
				chaptersStars[currChapter] = pillarStars;
			}
			
			parts[i] = pp;
			// The second value is the part's normalised position along the pillar, e.g. levelCount
			// 8 and i 7 give 1.0; Max avoids division by zero with a single level.
			cameraManager.AddYPoint(tr.localPosition.y, i / Mathf.Max(levelCount - 1f, 1f), false);

			indexInChapter++;
			// Moves to the next chapter once this chapter's size is reached.
			if (indexInChapter >= chapterSizes[currChapter])
			{
				currChapter++;
			}
		}
		// Integer division already gives a whole number of 15-level chapters, e.g. levelCount 22
		// gives 1.
		int emptyChapterStart = Mathf.FloorToInt(levelCount / 15);
		
		for (int i = 0; i < chapterCount; i++)
		{
			// Each chapter plate sits half a unit below its chapter's first part, and a camera
			// point is added for each chapter.
			CreateChapterUI(i * 15f - 0.5f + i * chapterSpacing, i, chaptersStars[i], tempChapterStars);
			cameraManager.AddYPoint(i * 15f + i * chapterSpacing + (Mathf.Min(74f - i * 15, 15.0f) * 0.5f), i / 5.0f, true);
		}
		
		// Cubes fill unused chapter space; with levelCount 8 the loop starts at 0 and the first
		// cube has height 15 - 8 = 7.
		for (int i = emptyChapterStart; i < chapterCount; i++)
		{
			
			float height = 15f;
			if (i == emptyChapterStart)
			{
				height = 15 - levelCount % 15;
			}
			GameObject ppObj = Instantiate(emptyChapterPrefab);
			Transform tr = ppObj.transform;
			
			tr.parent = levelHolder;
			tr.localPosition = new Vector3(0f, i * 15f + 7f + i * chapterSpacing, 0f);

			EmptyChapterCube chapterCube = ppObj.GetComponent<EmptyChapterCube>();
			chapterCube.SetHeight(height);
			chapterCube.SetIndex(i);

			tr.localEulerAngles = new Vector3(0f, -90f, 0f);
		}

		// tempChapterStars holds the star sum over every completed level.
		TrackingManager.tracker.totalStars = tempChapterStars;
		uiManager.SetTotalStars(tempChapterStars);
		// The menu starts focused on the last slot, normally the next playable level.
		currentLevel = levelCount-1;
		currChapter = 0;
		cameraManager.AllPointsAdded();

		// Two selectors are crossfaded while scrolling between adjacent levels; only the first is
		// the main one.
		levelSelector1 = CreateLevelSelector("LevelSelector_1");
		levelSelector1.Setup();
		levelSelector1.isMainSelector = true;
		levelSelector2 = CreateLevelSelector("LevelSelector_2");
		levelSelector2.Setup();

		StartCoroutine(WaitWithClearPlateColliders());
	}

	/// <summary>
	/// Roofs are turned 90 degrees around Y; flip mirrors them vertically for bottom caps.
	/// </summary>
	PillarRoof CreateRoof(float yPosition, bool flip = false, string name="Roof")
	{
		GameObject roofObj = Instantiate(pillarRoofPrefab);

		Transform tr = roofObj.transform;
		tr.name = name;
		tr.parent = levelHolder;
		tr.localPosition = new Vector3(0f, yPosition, 0f);
		tr.localEulerAngles = new Vector3(0f, 90f, 0f);
		if (flip)
		{
			tr.localScale = new Vector3(1f, -1f, 1f);
		}

		return roofObj.GetComponent<PillarRoof>();
	}
	/// <summary>
	/// chapterLimits needs an entry for every chapter index. A chapter whose star requirement is
	/// not met shows -1 stars, and a met requirement raises lastUnlockedChapter when it is higher.
	/// </summary>
	void CreateChapterUI(float yPosition, int chapter, int stars, int totalStars)
	{
		GameObject chapterObj = Instantiate(chapterUIPrefab);

		Transform tr = chapterObj.transform;
		tr.parent = levelHolder;
		tr.localPosition = new Vector3(0f, yPosition, 0f);
		tr.localEulerAngles = new Vector3(0f, 0f, 0f);

		ChapterUIPlate cuipl = tr.GetComponent<ChapterUIPlate>();
		cuipl.SetChapter(chapter + 1);
		cuipl.Percentage = 0f;
		cuipl.SetChapterLimit(chapterLimits[chapter], totalStars >= chapterLimits[chapter]);
		if (totalStars < chapterLimits[chapter])
		{
			stars = -1;
		}
		else if (chapter > TrackingManager.tracker.lastUnlockedChapter)
		{
			Debug.Log("Last valid chapter "+chapter);
			TrackingManager.tracker.lastUnlockedChapter = chapter;
		}
		cuipl.SetStars(stars, false);
		cuipl.SetUIHeight(15);
		chapterUIs[chapter] = cuipl;
	}

	Transform CreatePillarPartHolder()
	{
		GameObject ppholderObj = Instantiate(pillarPartHolderPrefab);
		Transform tr = ppholderObj.transform;
		tr.parent = levelHolder;
		tr.localPosition = Vector3.zero;
		tr.localEulerAngles = Vector3.zero;
		tr.localScale = Vector3.one;
		ppHolders.Add(ppholderObj.GetComponent<PillarPartCombiner>());
		return tr;
	}

	LevelSelector CreateLevelSelector(string name)
	{
		GameObject lsObj = Instantiate(levelSelectorPrefab);
		lsObj.name = name;
		Transform tr = lsObj.transform;
		tr.parent = levelHolder;
		tr.localPosition = Vector3.zero;
		tr.localEulerAngles = Vector3.zero;
		tr.localScale = Vector3.one;
		return lsObj.GetComponent<LevelSelector>();
	}

	/// <summary>
	/// Waiting for the end of frame lets every newly instantiated object run its setup before the
	/// build events are raised.
	/// </summary>
	IEnumerator WaitWithClearPlateColliders()
	{
		yield return new WaitForEndOfFrame();
		MainMenuEvents.AllLevelsBuiltEvent();

		MainMenuEvents.ClearPlateCollidersEvent();
		MainMenuEvents.UpdateWorldScalePlaneEvent();

		StartCoroutine(WaitWithCombinePillarParts());
	}

	IEnumerator WaitWithCombinePillarParts()
	{
		yield return new WaitForSeconds(0.1f);
		if (combinePilarParts)
		{
			MainMenuEvents.MergeMeshesEvent();
		}
		else
		{
			foreach (PillarPartCombiner ppc in ppHolders)
			{
				ppc.gameObject.SetActive(true);
			}
		}
		MainMenuEvents.UpdateFadeCameraEvent(1f);
		FadeIn();
		// Must be false for HandleMainMenuState to accept the ChapterSelect transition raised
		// next.
		chooseChapter = false;
		MainMenuEvents.MainMenuStateEvent(MainMenuEvents.MainMenuState.ChapterSelect, 0.8f);
	}

	/// <summary>
	/// Clears the camera fade over time and starts music.
	/// </summary>
	void FadeIn(float time = 0.8f)
	{
		MainMenuEvents.UpdateFadeCameraEvent(0f, time);
		audioManager.PlayMusic();
	}
	/// <summary>
	/// Fades a solid black overlay to clear over time and starts music.
	/// </summary>
	void FadeInFromBlack(float time = 0.8f)
	{
		MainMenuEvents.UpdateCameraSolidFadeEvent(Color.black, Color.clear, time);
		audioManager.PlayMusic();
	}

	/// <summary>
	/// Kills every running tween by id first so the new state's tweens do not compete with old
	/// ones.
	/// </summary>
	void HandleMainMenuState(MainMenuEvents.MainMenuState state, float time, Hashtable data)
	{
		DOTween.Kill("ReleaseTween", false);
		DOTween.Kill("RotationTween", false);
		DOTween.Kill("RotationTween2", false);
		DOTween.Kill("RotationTween3", false);
		DOTween.Kill("BgVerticalTween", false);
		DOTween.Kill("HatchVerticalTween", false);
		if (state == MainMenuEvents.MainMenuState.PressStart)
		{
			MainMenuEvents.BlockInputEvent(true, "pillarManager", "Press Start State");
			chooseChapter = false;
		}
		else if (state == MainMenuEvents.MainMenuState.ChapterSelect && !chooseChapter)
		{
			MainMenuEvents.BlockInputEvent(true, "pillarManager", "Chapter Select State");
			chooseChapter = true;
			float dur = time;
			// Rotation is handed to the tweens until StateChangeComplete.
			rotateCameraWithPercentage = false;
			if (!overrideChapterSelection)
			{
				this.currChapter = parts[currentLevel].GetChapter();
			}
			else
			{
				currChapter = overridenChapterIndex;
				overrideChapterSelection = false;
			}

			float chapterTarget = currChapter;
			DOTween.To(() => this.levelSelector1.Alpha, x => this.levelSelector1.Alpha = x, 0f, dur).SetId("RotationTween").SetEase(Ease.OutQuart);
			DOTween.To(() => this.levelSelector2.Alpha, x => this.levelSelector2.Alpha = x, 0f, dur).SetId("RotationTween3").SetEase(Ease.OutQuart);
			DOTween.To(() => this.chapterUIs[this.currChapter].Percentage, x => this.chapterUIs[this.currChapter].Percentage = x, 1f, dur).SetId("RotationTween2").SetEase(Ease.OutQuart);
			// Only the camera tween has OnComplete, so input stays blocked until it finishes.
			DOTween.To(() => this.cameraManager.yPosition, x => this.cameraManager.yPosition = x, cameraManager.getChapterTargetPosition(currChapter), dur).SetId("ReleaseTween").SetEase(Ease.OutQuart).OnComplete(StateChangeComplete);
			DOTween.To(() => this.backdropHolder.yPercentage, z => this.backdropHolder.yPercentage = z, chapterTarget, dur).SetId("BgVerticalTween").SetEase(Ease.OutQuart);
			worldHolder.FastRotate(currChapter, dur);
			backdropHolder.FastRotate(currChapter, dur);
			currYPercentage = currChapter;
		}
		else if (state == MainMenuEvents.MainMenuState.LevelSelect && chooseChapter)
		{
			MainMenuEvents.BlockInputEvent(true, "pillarManager", "Level Select State");
			chooseChapter = false;
			// data must contain an "index" entry holding a boxed int, otherwise the cast throws.
			int index = (int) data["index"];
			levelSelector1.Alpha = 0f;
			PillarPart pp = parts[index];
			levelSelector1.SetChapterAndLevel(pp.GetChapter(), pp.GetIndexInChapter());
			levelSelector1.Stars = pp.Stars;
			levelSelector1.yPosition = pp.yPosition;
			levelSelector1.yRotation = pp.yRotation;
			levelSelector2.Alpha = 0f;
			// The second selector is prepared for the following level when one exists.
			if (index + 1 < levelCount)
			{
				PillarPart pp2 = parts[index + 1];
				levelSelector2.SetChapterAndLevel(pp2.GetChapter(), pp2.GetIndexInChapter());
				levelSelector2.Stars = pp2.Stars;
				levelSelector2.yPosition = pp2.yPosition;
				levelSelector2.yRotation = pp2.yRotation;
			}
			
			rotateCameraWithPercentage = false;
			float levelTarget = index;

			DOTween.To(() => this.cameraManager.yPosition, x => this.cameraManager.yPosition = x, cameraManager.getLevelTargetPosition(index), time).SetId("ReleaseTween").SetEase(Ease.OutQuart).OnComplete(StateChangeComplete);
			DOTween.To(() => this.levelSelector1.Alpha, x => this.levelSelector1.Alpha = x, 1f, time).SetId("RotationTween").SetEase(Ease.OutQuart);
			// Backdrop height is normalised over a 15-level chapter, e.g. index 7 gives 0.5.
			DOTween.To(() => this.backdropHolder.yPercentage, z => this.backdropHolder.yPercentage = z, levelTarget / Mathf.Max(15f - 1f, 1f) , time).SetId("BgVerticalTween").SetEase(Ease.OutQuart);
			currentLevel = index;
			worldHolder.FastRotate(index, time);
			backdropHolder.FastRotate(index, time);
			chapterUIs[currChapter].Percentage = 0f;
			currXPercentage = index;
		}
	}

	/// <summary>
	/// First click in chapter mode selects a level, a click on the current level loads it, and any
	/// other click returns to chapter mode.
	/// </summary>
	void LevelClicked(int index, int indexInChapter, int chapter)
	{
		if (chooseChapter)
		{
			Hashtable data = new Hashtable();
			data["index"] = index;
			data["indexInChapter"] = indexInChapter;
			data["chapter"] = chapter;
			float time = 0.8f;
			SoundManager.PlaySFXClip("UI_TowerButton_2");
			MainMenuEvents.MainMenuStateEvent(MainMenuEvents.MainMenuState.LevelSelect, time, data);
		}
		else if(!chooseChapter && (currentLevel == index))
		{
			SoundManager.PlaySFXClip("UI_Button_main");

			// Passes the chosen chapter and level to ChapterManager before the level scene loads.
			ChapterManager.instance.overridenChapter = LevelPackManager.currPackData.overrideChapter;
			ChapterManager.instance.overridenLevel = parts[currentLevel].GetIndexInChapter();
			
			float delayTime = 0.25f;


			MainMenuEvents.TransitionToLoadingScreenEvent(delayTime);
			audioManager.FadeMaster(0f, delayTime);
			analyticsManager.LeaveMainMenu(ChapterManager.instance.overridenChapter, ChapterManager.instance.overridenLevel, "_" + LevelPackManager.currPackData.packID);
			LoadingSceneManager.sceneToLoad = "Level";
			StartCoroutine(WaitWithStartLoadLevel(delayTime));
		}
		else
		{
			MainMenuEvents.MainMenuStateEvent(MainMenuEvents.MainMenuState.ChapterSelect, 0.8f);
		}
	}


	/// <summary>
	/// Delays the scene load so the transition and audio fade can run.
	/// </summary>
	IEnumerator WaitWithStartLoadLevel(float delay)
	{
		yield return new WaitForSeconds(delay);


		SceneManager.LoadScene("LoadingScene");
	}


	/// <summary>
	/// Called when the camera tween of a state change ends.
	/// </summary>
	void StateChangeComplete()
	{
		rotateCameraWithPercentage = true;
		MainMenuEvents.UpdateWorldScalePlaneEvent();
		MainMenuEvents.BlockInputEvent(false, "pillarManager", "State Change Complete");
	}

	/// <summary>
	/// Stops any fling tween so the drag starts from the current position.
	/// </summary>
	public void InputStart()
	{
		DOTween.Kill("ReleaseTween", false);
		if (chooseChapter)
		{
			startYPercentage = currYPercentage;
		}
		else if (!chooseChapter)
		{
			startXPercentage = currXPercentage;
		}
	}
	/// <summary>
	/// Clamps to 0 to levelCount-1, e.g. 9.3 with levelCount 8 becomes 7.
	/// </summary>
	public float xPercentage
	{
		set
		{
			currXPercentage = value;
			bool updateLevel = true;
			if (currXPercentage < 0)
			{
				currXPercentage = 0;
			}
			else if (currXPercentage >= (levelCount - 1))
			{
				currXPercentage = levelCount - 1;
			}

			if (rotateCameraWithPercentage)
			{
				worldHolder.xPercentage = currXPercentage;
				backdropHolder.xPercentage = currXPercentage;
				backdropHolder.yPercentage = currXPercentage / (15f - 1f);
			}
			else
			{
				// During a transition only the camera X follows; the current level and selectors
				// are left to the tweens.
				updateLevel = false;
			}
			cameraManager.xPercentage = currXPercentage;
			if (updateLevel)
			{
				UpdateCurrentLevel(currXPercentage);
			}

		}
		get
		{
			return currXPercentage;
		}
	}

	/// <summary>
	/// Clamps to 0 to chapterCount-1, so with one chapter it always stays 0.
	/// </summary>
	public float yPercentage
	{
		set
		{
			currYPercentage = value;

			if (currYPercentage < 0)
			{

				currYPercentage = 0;
			}
			else if (currYPercentage >= (chapterCount-1))
			{
				
				currYPercentage = chapterCount - 1;
			}
			
			cameraManager.yPercentage = currYPercentage;
			if (rotateCameraWithPercentage)
			{
				float percentage = currYPercentage;
				worldHolder.xPercentage = percentage;
				backdropHolder.xPercentage = percentage;
				backdropHolder.yPercentage = (currYPercentage / (1f));
			}
			UpdateCurrentChapter(currYPercentage);
		}
		get
		{
			return currYPercentage;
		}
	}

	/// <summary>
	/// Example: start 2, offset 12 and chapterOffsetY 12 give yPercentage 1.
	/// </summary>
	public void SetYOffset(float offset, bool movedX)
	{
		yPercentage = startYPercentage - (offset / (movedX ? chapterOffsetX : chapterOffsetY));
	}
	
	public void SetXOffset(float offset, bool movedX)
	{
		xPercentage = startXPercentage - (offset / (movedX ? levelOffsetX : levelOffsetY));
	}

	/// <summary>
	/// Selector contents change only when the floored position crosses a level; alpha changes on
	/// every call.
	/// </summary>
	void UpdateCurrentLevel(float perc)
	{
		int index = Mathf.FloorToInt(perc);
		if (index != currentLevel)
		{
			currentLevel = index;
			if (currentLevel < 0)
			{
				currentLevel = 0;
			}
			else if (currentLevel >= levelCount)
			{
				currentLevel = levelCount-1;
			}
			//update selector with current level
			PillarPart pp = parts[currentLevel];
			levelSelector1.SetChapterAndLevel(pp.GetChapter(), pp.GetIndexInChapter());
			levelSelector1.Stars = pp.Stars;
			levelSelector1.yPosition = pp.yPosition;
			levelSelector1.yRotation = pp.yRotation;
			// index can exceed currentLevel only after clamping at the top, in which case the
			// previous level is shown.
			if (index > currentLevel)
			{
				if (currentLevel - 1 >= 0)
				{
					PillarPart pp2 = parts[currentLevel - 1];
					levelSelector2.SetChapterAndLevel(pp2.GetChapter(), pp2.GetIndexInChapter());
					levelSelector2.Stars = pp2.Stars;
					levelSelector2.yPosition = pp2.yPosition;
					levelSelector2.yRotation = pp2.yRotation;
					levelSelector2.Alpha = 1f;
				}
			}
			else
			{
				if (currentLevel + 1 < levelCount)
				{
					PillarPart pp2 = parts[currentLevel + 1];
					levelSelector2.SetChapterAndLevel(pp2.GetChapter(), pp2.GetIndexInChapter());
					levelSelector2.Stars = pp2.Stars;
					levelSelector2.yPosition = pp2.yPosition;
					levelSelector2.yRotation = pp2.yRotation;
					levelSelector2.Alpha = 1f;
				}
			}

			
		}
		// Crossfade, e.g. perc 3.25 gives selector1 alpha 0.75 and selector2 alpha 0.25.
		levelSelector1.Alpha = 1f - (perc - currentLevel);
		levelSelector2.Alpha = perc - currentLevel;
	}

	/// <summary>
	/// Same scheme as UpdateCurrentLevel, but it fades the chapter plates' Percentage values.
	/// </summary>
	void UpdateCurrentChapter(float perc)
	{
		int index = Mathf.FloorToInt(perc);
		if (index != currChapter)
		{
			chapterUIs[currChapter].Percentage = 0f;
			if (currChapter + 1 < chapterCount)
			{
				if (index > currChapter)
				{
					chapterUIs[currChapter + 1].Percentage = 1f;
				}
				else
				{
					chapterUIs[currChapter + 1].Percentage = 0f;
				}
			}
			currChapter = index;
		}
		if (currChapter < 0)
		{
			currChapter = 0;
		}
		else if (currChapter >= chapterCount)
		{
			currChapter = chapterCount - 1;
		}
		chapterUIs[currChapter].Percentage = 1f - (perc - currChapter);
		if (currChapter + 1 < chapterCount)
		{
			chapterUIs[currChapter + 1].Percentage = perc - currChapter;

		}
	}

	/// <summary>
	/// Projects a fling and snaps to a whole index, e.g. currXPercentage 3.4, speed 20 and 0.05
	/// give round(2.4) = 2.
	/// </summary>
	public void InputDone(Vector3 mouseSpeed, bool movedX)
	{
		float mouseSp = movedX ? mouseSpeed.x : mouseSpeed.y;
		if (chooseChapter)
		{
			float endPerc = Mathf.Round(currYPercentage - mouseSp * (movedX ? releaseSpeedChapterX : releaseSpeedChapterY));
			if (endPerc < 0)
			{
				endPerc = 0;
			}
			else if (endPerc >= (chapterCount - 1))
			{
				endPerc = (chapterCount - 1);
			}

			// Tweens through the property so each step is clamped and updates the view; its id
			// lets InputStart or a state change stop it.
			DOTween.To(()=> yPercentage, x=> yPercentage = x, endPerc, 0.4f).SetId("ReleaseTween").SetEase(Ease.Linear);
		}
		else if (!chooseChapter)
		{
			float endPerc = Mathf.Round(currXPercentage - mouseSp * (movedX ? releaseSpeedLevelX : releaseSpeedLevelY));
			if (endPerc < 0)
			{
				endPerc = 0;
			}
			else if (endPerc >= (levelCount - 1))
			{
				endPerc = (levelCount - 1);
			}


			DOTween.To(()=> xPercentage, x=> xPercentage = x, endPerc, 0.4f).SetId("ReleaseTween").SetEase(Ease.Linear);
		}
	}

	/// <summary>
	/// Returns from the pillar to either the main menu or the level pack scene, depending on
	/// isDefaultLevels.
	/// </summary>
	public void LoadMainMenu()
	{
		float delayTime = 0.25f;
		
		
		MainMenuEvents.TransitionToLoadingScreenEvent(delayTime);
		audioManager.FadeMaster(0f, delayTime);
		TrackingManager.tracker.fromGame = true;
		analyticsManager.LeaveMainMenu(ChapterManager.instance.overridenChapter, ChapterManager.instance.overridenLevel, "_" + LevelPackManager.currPackData.packID);
		LoadingSceneManager.sceneToLoad = LevelPackManager.isDefaultLevels ? "MainMenu" : "LevelPackScene";
		StartCoroutine(WaitWithStartLoadLevel(delayTime));
	}
}
