// Builds the MainMenu scene as its scene file would: the level pillar with its prefabs, the cameras
// and backdrops around it, the start, settings, language, credits, cinematics and headphones
// screens, the HUD and the popups. Art is blank.
using UnityEngine;
using UnityEngine.UI;

public static class MenuScene
{
	/// <summary>
	/// These are five ascending values starting at zero. The array is public, and BuildPillarScene
	/// passes it unchanged to the pillar component under the name chapterLimits.
	/// </summary>
	public static readonly int[] chapterLimits = { 0, 30, 65, 100, 140 };

	/// <summary>
	/// These effect identifiers are handed to LevelScene.Sound when the System object's
	/// SoundManager is created.
	/// </summary>
	static readonly string[] sfxIds = {
		"ChapterLocked", "ChapterUnlocked", "HatchOpen", "UI_TowerButton_1", "UI_TowerButton_2",
		"TowerSpinFar_0", "TowerSpinFar_1", "TowerSpinFar_2", "TowerSpinNear_0", "TowerSpinNear_1", "TowerSpinNear_2"
	};

	// The pillar debug helpers' inspector values, as a designer sets them to simulate progress
	// (the start's --simulate option).
	public static int simulatedLevels = -1;
	/// <summary>
	/// Both counts start at -1 and are copied as they stand into whichever debug helper
	/// BuildPillarScene adds.
	/// </summary>
	public static int simulatedStars = -1;
	/// <summary>
	/// These two flags reach only PillarManagerDebugHelper, so they affect only the MainMenu
	/// variant. createPackData reaches only LevelPackPillarManagerDebugHelper, in the pack variant.
	/// </summary>
	public static bool simulateComingFromLevel;
	public static bool simulateChapterAnimation;
	public static bool createPackData;

	/// <summary>The level packs: the default levels, a free pack playing chapter 2, a paid one.</summary>
	public static LevelPackData[] Packs ()
	{
		// Each pack starts from a fresh LevelScene.DefaultPack() and is then changed, so the three
		// returned packs are separate instances.
		LevelPackData free = LevelScene.DefaultPack();
		// The chained assignment gives the asset name and packName the same string.
		free.name = free.packName = "Puzzle Pack";
		free.packID = "pack1";
		free.overrideChapter = 1;
		free.buttonImage = Kit.Sprite("PackButton");
		LevelPackData paid = LevelScene.DefaultPack();
		paid.name = paid.packName = "Expert Pack";
		paid.packID = "pack2";
		paid.overrideChapter = 2;
		// Only the paid pack has isFree set to false, store-front text and image, and an IAP id.
		// One id string serves both iOS and Android.
		paid.isFree = false;
		paid.storeFrontDescription = "Fifteen harder levels.";
		paid.storeFrontImage = Kit.Sprite("StoreFront");
		paid.iosIapID = paid.androidIapID = "expert_pack";
		// Order matters to callers. Index 0 (an unchanged default pack) becomes mainMenuLevelData
		// and defaultLevelPackData. Index 1 becomes LvlPackTestData in the pack variant. The paid
		// pack reaches the UI only through the whole array given to the level-pack panel.
		return new[] { LevelScene.DefaultPack(), free, paid };
	}

	/// <summary>
	/// Builds the MainMenu variant, with PillarManager, its debug helper, the hatch and the video
	/// listeners.
	/// </summary>
	public static void Build () { BuildPillarScene(false); }

	/// <summary>
	/// Builds the pack variant, with LevelPackPillarManager, its debug helper and the circle
	/// holder.
	/// </summary>
	public static void BuildPack () { BuildPillarScene(true); }

	/// <summary>The MainMenu scene, or with pack the LevelPackScene: the same pillar for one pack.</summary>
	static void BuildPillarScene (bool pack)
	{
		Kit.Begin();
		// Packs is called once here, so the background trigger, the pillar and the UI all share
		// the same pack instances.
		LevelPackData[] packs = Packs();
		GameObject system = Kit.Root("System");
		system.AddComponent<CloudServiceManager>();
		SoundManager sound = LevelScene.Sound(system, sfxIds);
		system.AddComponent<QualityManager>();
		ObjectPooler pooler = system.AddComponent<ObjectPooler>();
		pooler.objects = new ObjectPooler.PooledObject[10];
		// Ten digit prefabs are pooled, four of each. The identifier repeats the prefab name; for
		// example, i = 7 gives "num_7" with pooledAmount 4.
		for (int i = 0; i < 10; i++)
		{
			GameObject digit = Kit.Prefab("num_" + i);
			digit.AddComponent<MeshFilter>();
			digit.AddComponent<MeshRenderer>();
			pooler.objects[i] = new ObjectPooler.PooledObject { identifier = "num_" + i, pooledObject = digit, pooledAmount = 4 };
		}
		MainMenuAudioManager menuAudio = system.AddComponent<MainMenuAudioManager>();
		// The menu audio reuses the mixer and both sources of the SoundManager created above, so
		// LevelScene.Sound has to run before these lines.
		menuAudio.mixer = sound.mixer;
		menuAudio.MusicSource = sound.musicPlayer;
		menuAudio.SFXSource = sound.sfxPlayer;
		menuAudio.swishes = new[] { Kit.Clip("Swish") };
		MainMenuAnalyticsManager analytics = system.AddComponent<MainMenuAnalyticsManager>();
		analytics.fpsCounter = system.AddComponent<IsbitFPSCounter>();
		VideoPlayer video = system.AddComponent<VideoPlayer>();
		video.introURL = "Intro.mp4";
		video.outroURL = "Outro.mp4";
		video.outroExtentionURL = "OutroExtension.mp4";
		// All three callbacks start empty. Only the MainMenu branch adds listeners, to intro and
		// outro; cutsceneDoneCallback gets none in this builder.
		video.introDoneCallback = new UnityEngine.Events.UnityEvent();
		video.outroDoneCallback = new UnityEngine.Events.UnityEvent();
		video.cutsceneDoneCallback = new UnityEngine.Events.UnityEvent();

		GameObject cameraGroup = Kit.Root("CameraGroup");
		MainMenuCameraManager cameras = cameraGroup.AddComponent<MainMenuCameraManager>();
		cameras.mainCamera = Kit.Camera("Main Camera", cameraGroup.transform, true);
		// The camera sits at local z -25, while the press-start anchor below sits higher and
		// further back at (0, 8, -40).
		cameras.mainCamera.transform.localPosition = new Vector3(0, 0, -25);
		cameras.chapterYPosCurve = new AnimationCurve();
		cameras.pressStartPosition = Kit.Go("PressStartPosition", cameraGroup.transform).transform;
		cameras.pressStartPosition.localPosition = new Vector3(0, 8, -40);
		cameras.testQuad = Kit.Go("TestQuad", cameraGroup.transform).transform;

		GameObject world = Kit.Root("WorldHolder");
		WorldHolder worldHolder = world.AddComponent<WorldHolder>();
		Transform levelHolder = Kit.Go("LevelHolder", world.transform).transform;
		Transform scalePlane = Kit.Go("ScalePlane", world.transform).transform;
		BoxCollider background = Kit.Root("BackgroundTrigger").AddComponent<BoxCollider>();
		background.transform.position = new Vector3(0, 0, 60);
		// The trigger is a thin box, 1000 by 1000 units and one unit deep, placed at z 60 while
		// the camera is at z -25.
		background.size = new Vector3(1000, 1000, 1);
		BackgroundMouseTrigger back = background.gameObject.AddComponent<BackgroundMouseTrigger>();
		back.mainMenuLevelData = packs[0];
		// isMainMenu is always the inverse of pack. The pack variant instead gets
		// levelPackPillarManager set inside its branch.
		back.isMainMenu = !pack;

		GameObject canvas = Kit.Root("Canvas");
		canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
		canvas.AddComponent<Canvas>();
		CameraFader fader = Kit.Ui("CameraFader", canvas.transform, Screen.width, Screen.height).AddComponent<CameraFader>();
		fader.img = Kit.Image("Fade", fader.transform);
		fader.solidImg = Kit.Image("Solid", fader.transform);

		GameObject pillarGo = Kit.Root("Pillar");
		// This is typed as MonoBehaviour because it holds either a PillarManager or a
		// LevelPackPillarManager. The fields both types share are set after the branch.
		MonoBehaviour pillar;
		// The label is created before the branch because both navigation managers take it as
		// blockerLabel.
		ActiveBlockersLabel blockers = Kit.Ui("ActiveBlockers", canvas.transform).AddComponent<ActiveBlockersLabel>();
		blockers.gameObject.AddComponent<Text>();
		if (pack)
		{
			LevelPackPillarManager packPillar = pillarGo.AddComponent<LevelPackPillarManager>();
			// The pack pillar is given packs[1], the "Puzzle Pack", as its test data.
			packPillar.LvlPackTestData = packs[1];
			LevelPackPillarManagerDebugHelper helper = pillarGo.AddComponent<LevelPackPillarManagerDebugHelper>();
			helper.m_levelCount = simulatedLevels;
			helper.m_starsPerLevel = simulatedStars;
			helper.createDataAtStart = createPackData;
			LevelPackNavigationManager navigation = pillarGo.AddComponent<LevelPackNavigationManager>();
			navigation.scalePlane = scalePlane;
			navigation.blockerLabel = blockers;
			back.levelPackPillarManager = packPillar;
			LevelPackCircleHolder circles = Kit.Go("Circles", world.transform).AddComponent<LevelPackCircleHolder>();
			// There is a single circle animation, delayed by 0.5, whose Animator sits on the
			// Circles object itself.
			circles.circleAnims = new[] { new LevelPackCircleHolder.CircleAnimData { circleAnimator = circles.gameObject.AddComponent<Animator>(), startDelay = 0.5f } };
			pillar = packPillar;
		}
		else
		{
			PillarManager mainPillar = pillarGo.AddComponent<PillarManager>();
			PillarManagerDebugHelper helper = pillarGo.AddComponent<PillarManagerDebugHelper>();
			helper.m_levelCount = simulatedLevels;
			helper.m_starsPerLevel = simulatedStars;
			helper.m_simulateCommingFromLevel = simulateComingFromLevel;
			helper.m_simulateRunChapterAnimation = simulateChapterAnimation;
			MainMenuNavigationManager navigation = pillarGo.AddComponent<MainMenuNavigationManager>();
			navigation.scalePlane = scalePlane;
			navigation.blockerLabel = blockers;
			// Only the main pillar gets the hatch and the default pack. It also registers its
			// intro and outro handlers on the callbacks created with the video player.
			mainPillar.hatchHolder = Hatch();
			mainPillar.defaultLevelPackData = packs[0];
			video.introDoneCallback.AddListener(mainPillar.IntroVideoDone);
			video.outroDoneCallback.AddListener(mainPillar.OutroVideoDone);
			pillar = mainPillar;
		}
		// Kit.Assign takes field names as strings, so one set of calls serves both pillar types. A
		// renamed field would not be caught here at compile time.
		Kit.Assign(pillar, "cameraManager", cameras);
		Kit.Assign(pillar, "worldHolder", worldHolder);
		Kit.Assign(pillar, "backdropHolder", Backdrops());
		Kit.Assign(pillar, "analyticsManager", analytics);
		Kit.Assign(pillar, "levelHolder", levelHolder);
		Kit.Assign(pillar, "edgeCurve", Kit.Curve());
		Kit.Assign(pillar, "chapterLimits", chapterLimits);
		Kit.Assign(pillar, "audioManager", sound);
		Kit.Assign(pillar, "videoPlayer", video);
		Kit.Assign(pillar, "pillarPartPrefab", PillarPartPrefab());
		// The holder prefab carries only a PillarPartCombiner and is assigned next to the part
		// prefab it holds.
		GameObject holder = Kit.Prefab("PillarPartHolder");
		holder.AddComponent<PillarPartCombiner>();
		Kit.Assign(pillar, "pillarPartHolderPrefab", holder);
		Kit.Assign(pillar, "pillarRoofPrefab", RoofPrefab());
		Kit.Assign(pillar, "chapterUIPrefab", ChapterPlatePrefab());
		Kit.Assign(pillar, "emptyChapterPrefab", EmptyChapterPrefab());
		Kit.Assign(pillar, "levelSelectorPrefab", LevelSelectorPrefab());

		// The UI is built after the pillar's fields are set. It receives the pillar so it can
		// assign uiManager, headPhonesPanel and creditsPanel on it.
		MenuUi.Build(canvas.transform, pillar, sound, analytics, video, packs);
		// Activation comes last, after every field and listener in the scene has been set.
		Kit.Activate();
	}

	static BgHolder Backdrops ()
	{
		GameObject go = Kit.Root("BgHolder");
		BgHolder bg = go.AddComponent<BgHolder>();
		bg.verticalHolder = Kit.Go("Vertical", go.transform).transform;
		bg.platform = Kit.Go("Platform", go.transform).transform;
		bg.chapterPositions = Kit.Curve();
		bg.levelPositions = Kit.Curve();
		// Both arrays have Defines.totalChapters entries. Backdrop names are one-based, so i = 0
		// creates "Backdrop1".
		bg.backDrops = new BgHolder.BackDropRenderers[Defines.totalChapters];
		bg.unlitBackgroundColors = new Color[Defines.totalChapters];
		for (int i = 0; i < Defines.totalChapters; i++)
		{
			Transform backdrop = Kit.Go("Backdrop" + (i + 1), bg.verticalHolder).transform;
			// Each backdrop gets three renderers from LevelScene.Queue (Back, Center and Front),
			// all as children of that chapter's backdrop.
			bg.backDrops[i] = new BgHolder.BackDropRenderers {
				backRenderer = LevelScene.Queue("Back", backdrop), centerRenderer = LevelScene.Queue("Center", backdrop), frontRenderer = LevelScene.Queue("Front", backdrop)
			};
			bg.unlitBackgroundColors[i] = Color.gray;
		}
		return bg;
	}

	static HatchHolder Hatch ()
	{
		GameObject go = Kit.Root("HatchHolder");
		HatchHolder hatch = go.AddComponent<HatchHolder>();
		hatch.hatch = Kit.Go("Hatch", go.transform).transform;
		hatch.door1 = Kit.Go("Door1", hatch.hatch).transform;
		hatch.door2 = Kit.Go("Door2", hatch.hatch).transform;
		hatch.particles = Kit.Go("Particles", hatch.hatch);
		// The particles object starts inactive, and both hatch scales start at 1.
		hatch.particles.SetActive(false);
		hatch.ChapterPositions = Kit.Curve();
		hatch.levelPositions = Kit.Curve();
		hatch.hatchChapterScale = 1;
		hatch.hatchLevelScale = 1;
		return hatch;
	}

	// ---------------------------------------------------------------- pillar prefabs

	static SegmentSide.SegmentData[] Segments (int count)
	{
		SegmentSide.SegmentData[] segments = new SegmentSide.SegmentData[count];
		for (int i = 0; i < count; i++)
		{
			// Each slot gets its own new SegmentData, so no two entries share an instance and none
			// is left unset.
			segments[i] = new SegmentSide.SegmentData();
		}
		return segments;
	}

	static GameObject PillarPartPrefab ()
	{
		GameObject go = Kit.Prefab("PillarPart");
		BoxCollider box = go.AddComponent<BoxCollider>();
		// The part's collider is 0.8 wide and deep and 1 high.
		box.size = new Vector3(0.8f, 1, 0.8f);
		PillarPart part = go.AddComponent<PillarPart>();
		part.segmentPositions = Segments(20);
		part.nextLevelMaterial = Kit.Material("NextLevel_mat");
		// There are four sides, each with four faces named Stars0 to Stars3, indexed by star
		// count. That makes 16 faces per part, each with two five-entry segment arrays.
		part.sides = new PillarPartSide[4];
		for (int s = 0; s < part.sides.Length; s++)
		{
			PillarPartSide side = Kit.Go("Side" + s, go.transform).AddComponent<PillarPartSide>();
			side.sides = new GameObject[4];
			for (int stars = 0; stars < 4; stars++)
			{
				GameObject face = Kit.Renderer("Stars" + stars, side.transform, Kit.Material("Side_mat")).gameObject;
				SegmentSide segments = face.AddComponent<SegmentSide>();
				segments.side1Segments = Segments(5);
				segments.side2Segments = Segments(5);
				side.sides[stars] = face;
			}
			part.sides[s] = side;
		}
		// NextLevelPart is a separate prefab, referenced from the part, with its top plate as a
		// child.
		GameObject next = Kit.Prefab("NextLevelPart");
		next.AddComponent<NewLevelPart>().topPlateGroup = Kit.Go("TopPlate", next.transform);
		part.nextLevelPrefab = next;
		return go;
	}

	static GameObject RoofPrefab ()
	{
		GameObject go = Kit.Prefab("PillarRoof");
		PillarRoof roof = go.AddComponent<PillarRoof>();
		roof.center = Kit.Renderer("Center", go.transform, Kit.Material("Roof_mat"));
		// The roof has 20 segments, the same count as the part's segmentPositions.
		roof.segmentData = Segments(20);
		return go;
	}

	static GameObject ChapterPlatePrefab ()
	{
		GameObject go = Kit.Prefab("ChapterUIPlate");
		ChapterUIPlate plate = go.AddComponent<ChapterUIPlate>();
		plate.boxCollider = go.AddComponent<BoxCollider>();
		// With size 15 and center y 7.5, the collider spans from y 0 to y 15 above the plate's
		// origin.
		plate.boxCollider.size = new Vector3(5, 15, 5);
		plate.boxCollider.center = new Vector3(0, 7.5f, 0);
		plate.rectTransform = (RectTransform)Kit.Ui("Plate", go.transform).transform;
		plate.bgCanvasGroup = plate.rectTransform.gameObject.AddComponent<CanvasGroup>();
		plate.lockedChapterPanel = Kit.Ui("LockedChapter", plate.rectTransform);
		plate.lockedCanvasGroup = plate.lockedChapterPanel.AddComponent<CanvasGroup>();
		plate.LockedLabel = Kit.PlainLabel("StarsToUnlock", plate.lockedChapterPanel.transform);
		plate.padLock = Kit.Image("PadLock", plate.lockedChapterPanel.transform);
		plate.padLockOverlay = Kit.Image("PadLockOverlay", plate.lockedChapterPanel.transform);
		plate.lockedstar = Kit.Image("LockedStar", plate.lockedChapterPanel.transform);
		plate.unlockedChapterPanel = Kit.Ui("UnlockedChapter", plate.rectTransform);
		plate.unlockedCanvasGroup = plate.unlockedChapterPanel.AddComponent<CanvasGroup>();
		plate.currStarsLabel = Kit.PlainLabel("ChapterStars", plate.unlockedChapterPanel.transform);
		plate.starOverlay = Kit.Image("StarOverlay", plate.unlockedChapterPanel.transform);
		plate.currStarsNumMesh = Kit.Go("StarsNumber", go.transform).AddComponent<NumberMesh>();
		// The renderer is a child of its own UnlockFXHolder prefab. The field stores the
		// renderer's object, not the holder.
		plate.unlockFX = Kit.Renderer("UnlockFX", Kit.Prefab("UnlockFXHolder").transform, Kit.Material("UnlockFX_mat")).gameObject;
		plate.unlockParticleFX = Kit.Prefab("UnlockParticles");
		return go;
	}

	static GameObject EmptyChapterPrefab ()
	{
		GameObject go = Kit.Prefab("EmptyChapterCube");
		go.AddComponent<MeshFilter>();
		EmptyChapterCube cube = go.AddComponent<EmptyChapterCube>();
		cube.uvHelper = go.AddComponent<UVHelper>();
		// excludes is an empty array rather than null.
		cube.uvHelper.excludes = new int[0];
		return go;
	}

	static GameObject LevelSelectorPrefab ()
	{
		GameObject go = Kit.Prefab("LevelSelector");
		LevelSelector selector = go.AddComponent<LevelSelector>();
		selector.outlineRenderer = Kit.Renderer("Outline", go.transform, Kit.Material("Outline_mat"));
		selector.struts = Kit.Renderer("Struts", go.transform, Kit.Material("Struts_mat"));
		selector.glassRenderer = Kit.Renderer("Glass", go.transform, Kit.Material("Glass_mat"));
		selector.shadowMeshMaterial = Kit.Material("Shadow_mat");
		GameObject ui = Kit.Ui("SelectorUI", go.transform);
		selector.canvasGroup = ui.AddComponent<CanvasGroup>();
		// The number renderer holds both a NumberMesh child and a UI label under SelectorUI.
		NumberRenderer label = Kit.Go("LevelNumber", go.transform).AddComponent<NumberRenderer>();
		label.numMesh = Kit.Go("Mesh", label.transform).AddComponent<NumberMesh>();
		label.label = Kit.PlainLabel("LevelLabel", ui.transform);
		selector.levelLabel = label;
		selector.stars = new StarMesh[3];
		// This creates three stars, Star1 to Star3. Each gets both sprites and two meshes, all
		// using the material name Star_mat.
		for (int i = 0; i < 3; i++)
		{
			StarMesh star = Kit.Ui("Star" + (i + 1), ui.transform).AddComponent<StarMesh>();
			star.starImage = star.gameObject.AddComponent<Image>();
			star.fullStar = Kit.Sprite("FullStar");
			star.emptyStar = Kit.Sprite("EmptyStar");
			star.fullStarMesh = Kit.Renderer("Full", star.transform, Kit.Material("Star_mat")).gameObject;
			star.emptyStarMesh = Kit.Renderer("Empty", star.transform, Kit.Material("Star_mat")).gameObject;
			selector.stars[i] = star;
		}
		return go;
	}
}
