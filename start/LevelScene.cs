// Builds the Level scene as its scene file would: the managers, cameras, HUD, pause menu, result
// screen and popups, and the prefabs that Room.Build and its callees instantiate. Art is blank.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Builds every component and reference of the Level scene through Kit. All cross-references are
/// assigned while the roots are still inactive, so any component's Awake already sees the others
/// when Kit.Activate runs at the end.
/// </summary>
public static class LevelScene
{
	/// <summary>
	/// Sound turns each id into one SFX entry with a blank clip of the same name. These 23 ids
	/// always come first in SFXClips, and any ids passed to Sound follow them in the order given.
	/// </summary>
	static readonly string[] sfxIds = {
		"CharacterEnterFirstLevel", "CharacterEnterLevel", "CharacterExitLevel", "Hint_Wrong_move", "Hint_wrong_char_move",
		"UI_Button_main", "UI_Button_ON", "UI_Button_OFF", "UI_bigStar_1", "UI_bigStar_2", "UI_bigStar_3", "UI_check",
		"UI_hide_popup", "UI_show_popup", "UI_lose_star", "UI_star_1", "UI_star_2", "UI_star_3",
		"energyFieldClose", "energyFieldOpen", "roomsEnter", "roomsExit", "teleporting"
	};

	/// <summary>
	/// Any reordering must keep each object created before the line that assigns it. The roots are
	/// created in the order System, Directional Light, CameraRig, LevelManager, Canvas, and
	/// Kit.Activate wakes them in that order. Moving Kit.Activate earlier would let Awake run
	/// before fields such as roomManager or fader are set.
	/// </summary>
	public static void Build ()
	{
		// Clears the pending root list and drops the old prefab holder. Every Kit.Root and
		// Kit.Prefab call in this build then lands in a fresh list and a fresh inactive Prefabs
		// holder.
		Kit.Begin();
		// The room template is built before any root. It sits under the inactive Prefabs holder,
		// so none of its components ever wake, and RoomManager only keeps a reference to it for
		// copying.
		GameObject prefabRoom = RoomPrefab();

		GameObject system = Kit.Root("System");
		SoundManager sound = Sound(system);
		system.AddComponent<QualityManager>();
		ObjectPooler pooler = system.AddComponent<ObjectPooler>();
		// Two pool entries, each built by Pool with three copies of a template from the Prefabs
		// holder.
		pooler.objects = new[] {
			Pool("CharacterEnterFX", EnterFXPrefab()),
			Pool("ElectricSparks", SparksPrefab())
		};

		GameObject light = Kit.Root("Directional Light");
		Light mainLight = light.AddComponent<Light>();

		GameObject rig = Kit.Root("CameraRig");
		// The true flag tags this camera MainCamera. The background holder is made its child so
		// backgrounds follow the camera.
		Camera cam = Kit.Camera("Main Camera", rig.transform, true);
		Transform bgHolder = Kit.Go("Background", cam.transform).transform;
		ProceduralCamera procCam = rig.AddComponent<ProceduralCamera>();
		procCam.bgHolder = bgHolder;
		procCam.trackingObjects = new Transform[0];
		// mainCamera is a non-public field on ProceduralCamera, so it is set by reflection through
		// Kit.Set rather than assigned directly.
		Kit.Set(procCam, "mainCamera", cam);

		GameObject levelGo = Kit.Root("LevelManager");
		RoomManager roomManager = levelGo.AddComponent<RoomManager>();
		roomManager.roomPrefab = prefabRoom;
		roomManager.hideCurve = Kit.Curve();
		// RoomManager gets eight holders, named RowHolder0 to RowHolder7, all parented to the
		// LevelManager object.
		roomManager.roomHolders = new Transform[8];
		for (int i = 0; i < roomManager.roomHolders.Length; i++)
		{
			roomManager.roomHolders[i] = Kit.Go("RowHolder" + i, levelGo.transform).transform;
		}
		LevelManager levelManager = levelGo.AddComponent<LevelManager>();
		levelManager.roomManager = roomManager;
		levelManager.proceduralCamera = procCam;
		levelManager.LvlPackTestData = DefaultPack();
		// ProceduralCamera and LevelManager refer to each other. Both links are set here, before
		// activation, so neither object sees a null partner in Awake.
		procCam.levelManager = levelManager;
		levelGo.AddComponent<InputManager>().roomManager = roomManager;
		TrackingManager tracking = levelGo.AddComponent<TrackingManager>();
		tracking.levelManager = levelManager;
		AnalyticsManager analytics = levelGo.AddComponent<AnalyticsManager>();

		ChapterHandler chapters = levelGo.AddComponent<ChapterHandler>();
		chapters.soundManager = sound;
		chapters.levelManager = levelManager;
		chapters.backgroundHolder = bgHolder;
		// One background template per chapter, named Chapter1Background, Chapter2Background and so
		// on. With three chapters, index 2 holds Chapter3Background.
		chapters.backgroundPrefabs = new GameObject[Defines.totalChapters];
		for (int i = 0; i < chapters.backgroundPrefabs.Length; i++)
		{
			chapters.backgroundPrefabs[i] = BackgroundPrefab("Chapter" + (i + 1) + "Background");
		}
		chapters.levelPackBackgroundPrefab = BackgroundPrefab("LevelPackBackground");

		// CameraFXManager sits on the camera object itself. Its target is a new empty DollyTarget
		// under the LevelManager object, not under the rig.
		CameraFXManager camFX = cam.gameObject.AddComponent<CameraFXManager>();
		camFX.bgHolder = bgHolder;
		camFX.roomManager = roomManager;
		camFX.target = Kit.Go("DollyTarget", levelGo.transform).transform;

		GameObject canvas = Kit.Root("Canvas");
		// The RectTransform is added before the Canvas and sized to the screen as it is at build
		// time. Hints later casts this transform to RectTransform, which only works because of
		// this line.
		canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
		canvas.AddComponent<Canvas>();

		// The fader and the hint manager are built before the UIManager because the HUD, the pause
		// menu and the result screen all take one of them as an argument.
		LoadingFader fader = Fader(canvas.transform, cam);
		HintUIManager hints = Hints(canvas.transform, cam, roomManager, mainLight, chapters);
		levelManager.hintManager = hints;
		levelManager.fader = fader;

		UIManager ui = canvas.AddComponent<UIManager>();
		ui.fader = fader;
		ui.HUD = Hud(canvas.transform, hints);
		// The editor UI and the popups come from the EditorUi and Popups builders, which attach
		// their objects under this same canvas.
		ui.Editor = EditorUi.Build(canvas.transform, levelManager, procCam);
		ui.pauseMenu = PauseMenu(canvas.transform, fader, analytics);
		ui.resultScreen = ResultScreen(canvas.transform, fader);
		ui.popupManager = Popups.Build(canvas.transform);

		// Wakes the five roots in creation order and empties Kit's root list.
		Kit.Activate();
	}

	static ObjectPooler.PooledObject Pool (string id, GameObject prefab)
	{
		// Each pooled entry asks for three instances of its template.
		return new ObjectPooler.PooledObject { identifier = id, pooledObject = prefab, pooledAmount = 3 };
	}

	public static LevelPackData DefaultPack ()
	{
		// The pack is created as a ScriptableObject instance at run time rather than loaded. Its
		// packID is an empty string, and its level count equals the number of levels in one
		// chapter.
		LevelPackData pack = ScriptableObject.CreateInstance<LevelPackData>();
		pack.name = "DefaultLevels";
		pack.packName = "Default";
		pack.packID = string.Empty;
		pack.maxLevels = Defines.levelsPerChapters;
		return pack;
	}

	/// <summary>
	/// Returns a SoundManager wired to a new mixer, three AudioSources on children named Music,
	/// Ambiance and SFX, and blank clips. Each chapter gets a music clip, an ambiance clip and two
	/// chimes; for chapter index 1 these are Music2, Ambiance2, Chime2a and Chime2b.
	/// </summary>
	public static SoundManager Sound (GameObject go, params string[] moreSfx)
	{
		AudioMixer mixer = new AudioMixer { name = "Mixer" };
		// The three exposed volumes are each set to 0 on the new mixer before the manager is
		// attached.
		mixer.SetFloat("masterVolume", 0);
		mixer.SetFloat("musicVolume", 0);
		mixer.SetFloat("sfxVolume", 0);
		SoundManager sound = go.AddComponent<SoundManager>();
		sound.mixer = mixer;
		sound.musicPlayer = Kit.Go("Music", go.transform).AddComponent<AudioSource>();
		sound.ambiancePlayer = Kit.Go("Ambiance", go.transform).AddComponent<AudioSource>();
		sound.sfxPlayer = Kit.Go("SFX", go.transform).AddComponent<AudioSource>();
		sound.DefaultSnapshot = mixer.FindSnapshot("DefaultSnapshot");
		sound.HintsSnapshot = mixer.FindSnapshot("HintsSnapshot");
		sound.ChapterMusicClips = new AudioClip[Defines.totalChapters];
		sound.ChapterAmbianceClips = new AudioClip[Defines.totalChapters];
		sound.ChapterChimes = new SoundManager.ChimeData[Defines.totalChapters];
		for (int i = 0; i < Defines.totalChapters; i++)
		{
			sound.ChapterMusicClips[i] = Kit.Clip("Music" + (i + 1));
			sound.ChapterAmbianceClips[i] = Kit.Clip("Ambiance" + (i + 1));
			sound.ChapterChimes[i] = new SoundManager.ChimeData { clips = new[] { Kit.Clip("Chime" + (i + 1) + "a"), Kit.Clip("Chime" + (i + 1) + "b") } };
		}
		sound.chimeProbabilityCurve = Kit.Curve();
		// The combined id list is sfxIds followed by moreSfx. With two extra ids it holds 25
		// entries, and the extras sit at indexes 23 and 24.
		string[] ids = new string[sfxIds.Length + moreSfx.Length];
		sfxIds.CopyTo(ids, 0);
		moreSfx.CopyTo(ids, sfxIds.Length);
		sound.SFXClips = new SoundManager.SFXData[ids.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			// Each entry's clip is a blank clip named after its id, so lookups by id find a clip
			// with the same name.
			sound.SFXClips[i] = new SoundManager.SFXData { id = ids[i], clipData = new SoundManager.SFXClipData { clip = Kit.Clip(ids[i]) } };
		}
		return sound;
	}

	static GameObject BackgroundPrefab (string name)
	{
		// A template under the Prefabs holder. BGHolder gets three render queues, Back, Middle and
		// Front, as children of the background.
		GameObject bg = Kit.Prefab(name);
		BGHolder holder = bg.AddComponent<BGHolder>();
		holder.backRenderQueue = Queue("Back", bg.transform);
		holder.middleRenderQueue = Queue("Middle", bg.transform);
		holder.frontRenderQueue = Queue("Front", bg.transform);
		return bg;
	}

	public static RenderQueue Queue (string name, Transform parent)
	{
		// Each queue is a mesh renderer with its own new material named after the queue plus _mat,
		// and it starts with no additional renderers.
		RenderQueue q = Kit.Renderer(name, parent, Kit.Material(name + "_mat")).gameObject.AddComponent<RenderQueue>();
		q.additionalRenderers = new Renderer[0];
		return q;
	}

	static LoadingFader Fader (Transform canvas, Camera cam)
	{
		// A full-screen black image that lists only the main camera.
		LoadingFader fader = Kit.Ui("LoadingFader", canvas, Screen.width, Screen.height).AddComponent<LoadingFader>();
		fader.faderImage = fader.gameObject.AddComponent<Image>();
		fader.faderImage.color = Color.black;
		fader.cameras = new[] { cam };
		return fader;
	}

	/// <summary>A debug-build control: shown only while the debug menu flag is on.</summary>
	static void DebugOnly (IconButton button)
	{
		// Uses the debugMenu debug type for this button's DebugActivator.
		button.gameObject.AddComponent<DebugActivator>().debugType = Defines.debugTypes.debugMenu;
	}

	/// <summary>The level debug menu: frame rate, quality, clearing saved data, and the object enable list.</summary>
	static GameObject DebugScreen (Transform parent, PauseScreenManager pause)
	{
		// The pause manager must already exist because the close button is wired to
		// pause.CloseDebugMenu. The screen is parented to the pause holder, beside the pause
		// panel.
		GameObject go = Kit.Ui("DebugScreen", parent, Screen.width, Screen.height);
		LevelDebugManager debug = go.AddComponent<LevelDebugManager>();
		debug.targetFpsLabel = Kit.PlainLabel("TargetFps", go.transform);
		debug.qualityLabel = Kit.PlainLabel("QualityName", go.transform);
		Kit.IconButton("TargetFpsButton", go.transform, debug.ToggleTargetFPS);
		Kit.IconButton("QualityUp", go.transform, debug.IncreaseQuality);
		Kit.IconButton("QualityDown", go.transform, debug.DecreaseQuality);
		Kit.IconButton("ClearSavedDataButton", go.transform, debug.ClearSavedData);
		Kit.IconButton("CloseDebug", go.transform, pause.CloseDebugMenu);

		ObjectEnableList list = Kit.Ui("ObjectEnableList", go.transform).AddComponent<ObjectEnableList>();
		ObjectEnableListEvent texts = new ObjectEnableListEvent();
		texts.AddListener(debug.DisableDebugTexts);
		// The list has exactly one entry, a callback entry whose event runs DisableDebugTexts.
		list.objects = new[] {
			new ObjectEnableList.ObjectEnableListObject { type = ObjectEnableList.ObjectEnableListObject.ObjectEnableListObjectTypes.Callback, label = "Debug Texts Enabled", callback = texts }
		};
		// Kit.Prefab uses Go, not Ui, so the row template gets its RectTransform added here by
		// hand before its UI children.
		GameObject row = Kit.Prefab("ObjectEnableRow");
		row.AddComponent<RectTransform>();
		ObjectEnableRow enableRow = row.AddComponent<ObjectEnableRow>();
		// The row template starts with an empty entry.
		enableRow.selectedObject = new ObjectEnableList.ObjectEnableListObject();
		// The label is inside the row's button, so each row is clicked by its label.
		IconButton toggle = Kit.IconButton("ToggleObject", row.transform, enableRow.ToggleEnabled);
		enableRow.objectLabel = Kit.PlainLabel("ObjectName", toggle.transform);
		// The checkmark is a plain UI object next to the toggle button, not inside it.
		enableRow.checkmark = Kit.Ui("Enabled", row.transform);
		list.rowPrefab = row;
		// Hidden at build time, so the debug screen stays off after Kit.Activate until the pause
		// menu opens it.
		go.SetActive(false);
		return go;
	}

	// ---------------------------------------------------------------- prefabs

	static GameObject RoomPrefab ()
	{
		// The unit box collider and the kinematic rigidbody make the room hittable without physics
		// moving it. The part templates assigned below are siblings of Room under the Prefabs
		// holder, not children, so copying a room does not copy them.
		GameObject go = Kit.Prefab("Room");
		// A single material instance is shared by the front wall, the static back wall and the
		// inner wall renderer, and also serves as the room's innerWallMaterial.
		Material innerWall = Kit.Material("innerWall_mat");
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = Vector3.one;
		go.AddComponent<Rigidbody>().isKinematic = true;
		RoomSoundHandler sound = go.AddComponent<RoomSoundHandler>();
		sound.audioSource = go.AddComponent<AudioSource>();
		sound.swishes = new[] { Kit.Clip("Swish") };
		Room room = go.AddComponent<Room>();
		room.roomSound = sound;
		room.holder = Kit.Go("Holder", go.transform).transform;
		room.innerWallMaterial = innerWall;
		room.innerWallDarkColor = new Color(0.3f, 0.3f, 0.3f);
		room.showFinalPosCurve = Kit.Curve();
		room.frontWall = UvMesh("FrontWall", room.holder, innerWall);
		room.staticBackWall = UvMesh("BackWall", room.holder, innerWall);
		room.staticObjects = new[] { Kit.Renderer("InnerWall", room.holder, innerWall).gameObject };
		// Runs after the holder, walls and static objects exist and before the part templates are
		// assigned.
		EditorUi.RoomParts(room);
		room.wallPrefab = WallPrefab();
		room.itemPrefab = ItemPrefab();
		room.detailPrefab = DetailPrefab();
		room.characterPrefab = CharacterPrefab();
		room.levelExitSwirlPrefab = ExitSwirlPrefab();
		return go;
	}

	static GameObject UvMesh (string name, Transform parent, Material mat)
	{
		GameObject go = Kit.Renderer(name, parent, mat).gameObject;
		// A renderer with a UVHelper whose exclude list is empty.
		go.AddComponent<UVHelper>().excludes = new int[0];
		return go;
	}

	static GameObject WallPrefab ()
	{
		GameObject go = Kit.Prefab("Wall");
		Wall wall = go.AddComponent<Wall>();
		// Six variants, one child per listed wall type and named after it. Door, EnergyField and
		// Back get their own subclasses; Solid, Opening and none use WallBase.
		wall.wallTypes = new WallBase[] {
			WallType<WallBase>(go.transform, WallData.Type.Solid),
			WallType<WallBase>(go.transform, WallData.Type.Opening),
			WallType<Door>(go.transform, WallData.Type.Door),
			WallType<EnergyField>(go.transform, WallData.Type.EnergyField),
			WallType<WallBack>(go.transform, WallData.Type.Back),
			WallType<WallBase>(go.transform, WallData.Type.none)
		};
		return go;
	}

	static T WallType<T> (Transform parent, WallData.Type type) where T : WallBase
	{
		// Every variant gets one child, Variation0, holding a mesh renderer with its own new
		// wall_mat material. The variations array holds only that child.
		GameObject go = Kit.Go(type.ToString(), parent);
		GameObject variation = Kit.Go("Variation0", go.transform);
		Kit.Renderer("Mesh", variation.transform, Kit.Material("wall_mat"));
		T wall = go.AddComponent<T>();
		wall.data = new WallData { type = type };
		wall.variations = new[] { variation };
		Door door = wall as Door;
		EnergyField field = wall as EnergyField;
		// Only a Door gets an Animator, and only an EnergyField gets the field object, flasher
		// renderer, audio handler and open and close clips. Other types skip both branches.
		if (door != null)
		{
			door.doorAnimator = go.AddComponent<Animator>();
		}
		else if (field != null)
		{
			field.energyField = Kit.Go("Field", go.transform);
			field.gateFlasher = Kit.Renderer("Flasher", go.transform, Kit.Material("flasher_mat")).gameObject;
			field.audioHandler = AudioHandler(go.transform);
			field.openClip = Kit.Clip("FieldOpen");
			field.closeClip = Kit.Clip("FieldClose");
		}
		return wall;
	}

	static ItemAudioHandler AudioHandler (Transform parent)
	{
		// The handler and its AudioSource live on one child named Audio under the given parent.
		GameObject go = Kit.Go("Audio", parent);
		ItemAudioHandler handler = go.AddComponent<ItemAudioHandler>();
		handler.audioSource = go.AddComponent<AudioSource>();
		return handler;
	}

	static GameObject ItemPrefab ()
	{
		GameObject go = Kit.Prefab("Item");
		Item item = go.AddComponent<Item>();
		Transform t = go.transform;
		// One child per item type, built by ItemType and named after the type. SpawnPoint and
		// Collectible get only the base setup from ItemType.
		ItemButton lever = ItemType<ItemButton>(t, ItemData.Type.Button);
		lever.itemAnimation = lever.gameObject.AddComponent<Animation>();
		lever.audioHandler = AudioHandler(lever.transform);
		lever.wallMaterialRenderers = new Renderer[0];
		ItemTeleporter teleporter = ItemType<ItemTeleporter>(t, ItemData.Type.Teleporter);
		teleporter.itemAnimation = teleporter.gameObject.AddComponent<Animation>();
		teleporter.activationObjects = new[] { Kit.Go("Portal", teleporter.transform) };
		teleporter.deactivationObjects = new GameObject[0];
		teleporter.wallMaterialRenderers = new Renderer[0];
		ItemExit exit = ItemType<ItemExit>(t, ItemData.Type.Exit);
		exit.itemAnimation = exit.gameObject.AddComponent<Animation>();
		exit.particleHolder = Kit.Go("Particles", exit.transform);
		exit.glow = Kit.Go("Glow", exit.transform);
		exit.cube = Kit.Go("Cube", exit.transform).transform;
		exit.activationObjects = new[] { Kit.Go("ExitLight", exit.transform) };
		exit.performanceHeavyObjects = new GameObject[0];
		exit.audioHandler = AudioHandler(exit.transform);
		exit.quickActivation = Kit.Clip("ExitQuick");
		exit.wallMaterialRenderers = new Renderer[0];
		ItemType<ItemBase>(t, ItemData.Type.SpawnPoint);
		ItemPickup core = ItemType<ItemPickup>(t, ItemData.Type.PowerCore);
		// The power core's cube child is linked both ways: the cube's holder is the pickup, and
		// the pickup's activation and cancel events call the cube's methods.
		CubeCharAnim cube = Kit.Go("CubeChar", core.transform).AddComponent<CubeCharAnim>();
		cube.holder = core;
		cube.animator = cube.gameObject.AddComponent<Animator>();
		Animations.PowerCore(cube.animator);
		core.activationCallback = new UnityEngine.Events.UnityEvent();
		core.activationCallback.AddListener(cube.CubeActivated);
		core.cancelActivationCallback = new UnityEngine.Events.UnityEvent();
		core.cancelActivationCallback.AddListener(cube.CancelCubeActivation);
		cube.root = Kit.Go("Root", cube.transform);
		cube.glowPlane = Kit.Go("GlowPlane", cube.transform).transform;
		cube.cubeAnimRoot = Kit.Go("AnimRoot", cube.transform).transform;
		cube.inAnimEase = Kit.Curve();
		cube.outAnimEase = Kit.Curve();
		cube.audioHandler = AudioHandler(cube.transform);
		TeleporterButton portalSwitch = ItemType<TeleporterButton>(t, ItemData.Type.PortalButton);
		portalSwitch.itemAnimation = portalSwitch.gameObject.AddComponent<Animation>();
		portalSwitch.particle = portalSwitch.gameObject.AddComponent<ParticleSystem>();
		portalSwitch.lightGroup = Kit.Go("Lights", portalSwitch.transform);
		portalSwitch.audioHandler = AudioHandler(portalSwitch.transform);
		portalSwitch.wallMaterialRenderers = new Renderer[0];
		ItemType<ItemCollectible>(t, ItemData.Type.Collectible);
		// Collected from the finished hierarchy, including inactive objects, so this line must
		// stay after the last ItemType call or later item types would be left out.
		item.itemTypes = go.GetComponentsInChildren<ItemBase>(true);
		// The click box is centred 0.3 below the item's origin.
		ZoomIn(go.AddComponent<ItemProperty>(), -0.3f);
		return go;
	}

	static T ItemType<T> (Transform parent, ItemData.Type type) where T : ItemBase
	{
		T item = Kit.Go(type.ToString(), parent).AddComponent<T>();
		item.data = new ItemData { type = type };
		return item;
	}

	static GameObject DetailPrefab ()
	{
		GameObject go = Kit.Prefab("Detail");
		Detail detail = go.AddComponent<Detail>();
		// The click box is centred 0.3 above the detail's origin, the opposite side from items.
		ZoomIn(go.AddComponent<DetailProperty>(), 0.3f);
		// Enum.GetValues returns the values sorted by their underlying numbers. The loop skips the
		// first one, so an enum with five values gives four children, and types[1] goes into slot
		// 0.
		DetailData.Type[] types = (DetailData.Type[])System.Enum.GetValues(typeof(DetailData.Type));
		detail.detailTypes = new DetailBase[types.Length - 1];
		for (int i = 1; i < types.Length; i++)
		{
			DetailBase d = Kit.Go(types[i].ToString(), go.transform).AddComponent<DetailBase>();
			d.data = new DetailData { type = types[i] };
			// Each detail type gets two renderers, Part1 and Part2, each with its own new
			// detail_mat material.
			d.children = new[] { Kit.Renderer("Part1", d.transform, Kit.Material("detail_mat")).gameObject, Kit.Renderer("Part2", d.transform, Kit.Material("detail_mat")).gameObject };
			detail.detailTypes[i - 1] = d;
		}
		return go;
	}

	/// <summary>
	/// A part edited up close: a small box where its art stands inside the room (so in play the
	/// room is hit first) takes the editor's clicks, and the editor zooms in on it.
	/// </summary>
	static void ZoomIn (PropertyBase property, float height)
	{
		BoxCollider box = property.gameObject.AddComponent<BoxCollider>();
		// The box is 0.4 by 0.2 by 0.4 and offset only vertically by height. The zoom target is
		// the property's own transform.
		box.center = new Vector3(0, height, 0);
		box.size = new Vector3(0.4f, 0.2f, 0.4f);
		property.zoomIn = true;
		property.zoomObject = property.transform;
	}

	static GameObject CharacterPrefab ()
	{
		GameObject go = Kit.Prefab("Character");
		Animator animator = go.AddComponent<Animator>();
		CharacterAudio audio = go.AddComponent<CharacterAudio>();
		audio.audioSource = go.AddComponent<AudioSource>();
		audio.moveSFX = new[] { Kit.Clip("Step") };
		audio.idleLoop = Kit.Clip("IdleLoop");
		audio.electrocution = Kit.Clip("Electrocution");
		// Character is added before Animations.Character runs, so moveTimePerRoom below reads the
		// value the new Character component holds at that moment.
		Character character = go.AddComponent<Character>();
		CharacterAnimation anim = go.AddComponent<CharacterAnimation>();
		character.characterAnimation = anim;
		anim.animator = animator;
		anim.character = character;
		anim.charAudio = audio;
		anim.hipBone = Kit.Go("Hip", go.transform).transform;
		anim.characterGeo = Kit.Go("Geo", go.transform);
		anim.ponyTail = Kit.Go("PonyTail", go.transform);
		// The pony tail object gets a Cloth component and then CharacterPonyTail.
		anim.ponyTail.AddComponent<Cloth>();
		anim.ponyTail.AddComponent<CharacterPonyTail>();
		anim.glow = Kit.Go("Character Glow", go.transform);
		anim.glowPlane = Kit.Go("Character Glow Plane", go.transform);
		// The two glow objects carry ObjectEnableAdder labels that match their object names.
		anim.glow.AddComponent<ObjectEnableAdder>().label = "Character Glow";
		anim.glowPlane.AddComponent<ObjectEnableAdder>().label = "Character Glow Plane";
		// Must stay after the Animator and the Character component exist, since it takes both the
		// animator and the character's moveTimePerRoom.
		Animations.Character(animator, character.moveTimePerRoom);
		return go;
	}

	static GameObject ExitSwirlPrefab ()
	{
		GameObject go = Kit.Prefab("LevelExitSwirl");
		LevelExitParticle swirl = go.AddComponent<LevelExitParticle>();
		swirl.cloud = Kit.Go("Cloud", go.transform).transform;
		// The swirl's total time is fixed at 2.
		swirl.totalTime = 2f;
		return go;
	}

	static GameObject EnterFXPrefab ()
	{
		GameObject go = Kit.Prefab("CharacterEnterFX");
		// Template for the CharacterEnterFX pool entry, with its particle system on the same
		// object.
		CharacterEnterWorldFX fx = go.AddComponent<CharacterEnterWorldFX>();
		fx.aura = go.AddComponent<ParticleSystem>();
		return go;
	}

	static GameObject SparksPrefab ()
	{
		GameObject go = Kit.Prefab("ElectricSparks");
		// Template for the ElectricSparks pool entry: one particle system and a light animation,
		// both on the root.
		ElectricSparks sparks = go.AddComponent<ElectricSparks>();
		sparks.particles = new[] { go.AddComponent<ParticleSystem>() };
		sparks.lightAnim = go.AddComponent<Animation>();
		return go;
	}

	// ---------------------------------------------------------------- UI

	static HintUIManager Hints (Transform canvas, Camera uiCam, RoomManager rooms, Light mainLight, ChapterHandler chapters)
	{
		GameObject go = Kit.Ui("Hints", canvas, Screen.width, Screen.height);
		HintUIManager hints = go.AddComponent<HintUIManager>();
		hints.UICamera = uiCam;
		// The cast relies on Build having given the canvas a RectTransform before this call.
		hints.canvasRectT = (RectTransform)canvas;
		hints.roomManager = rooms;
		hints.mainLight = mainLight;
		hints.chapterHandler = chapters;
		HintSwipeIcon swipe = Kit.Ui("SwipeIcon", go.transform).AddComponent<HintSwipeIcon>();
		swipe.rectTR = (RectTransform)swipe.transform;
		swipe.swipeIconRectTR = (RectTransform)Kit.Ui("Finger", swipe.transform).transform;
		// The swipe hint animates the Finger child, while its centre and line images sit directly
		// under the swipe icon; the line's rect is the line image's own RectTransform.
		swipe.swipeIconAnim = swipe.swipeIconRectTR.gameObject.AddComponent<Animator>();
		swipe.centerImage = Kit.Image("Center", swipe.transform);
		swipe.lineImage = Kit.Image("Line", swipe.transform);
		swipe.lineRectTR = swipe.lineImage.rectTransform;
		hints.moveRoomIcon = swipe;
		HintClickIcon click = Kit.Ui("ClickIcon", go.transform).AddComponent<HintClickIcon>();
		click.rectTR = (RectTransform)click.transform;
		// The click hint's Animator sits on the icon object itself.
		click.anim = click.gameObject.AddComponent<Animator>();
		hints.moveCharacterIcon = click;
		return hints;
	}

	static GameObject Hud (Transform canvas, HintUIManager hints)
	{
		GameObject hud = Kit.Ui("HUD", canvas, Screen.width, Screen.height);
		HUDManager manager = hud.AddComponent<HUDManager>();
		GameObject holder = Kit.Ui("HudHolder", hud.transform, Screen.width, Screen.height);
		manager.HudHolder = holder;
		manager.hudCnvsGrp = holder.AddComponent<CanvasGroup>();
		manager.HintHolder = hints;
		manager.levelNameLabel = Kit.PlainLabel("LevelName", holder.transform);
		Kit.PlainLabel("SFXTriggers", holder.transform).gameObject.AddComponent<SFXTriggersLabel>();
		manager.versionLabel = Kit.PlainLabel("Version", holder.transform);

		// Kit.Hider reuses a UIHider already on the object, or adds one.
		UIHider top = Kit.Hider(Kit.Ui("TopBar", holder.transform));
		Kit.IconButton("PauseButton", top.transform, manager.PauseLevel);
		Kit.IconButton("RestartButton", top.transform, manager.ResetLevel);
		UIHider levels = Kit.Hider(Kit.Ui("LevelButtons", holder.transform));
		Kit.IconButton("PreviousLevelButton", levels.transform, manager.LoadPreviouseLevel);
		Kit.IconButton("NextLevelButton", levels.transform, manager.LoadNextLevel);
		IconButton editor = Kit.IconButton("EditorButton", holder.transform, manager.ShowEditor);
		manager.ShowEditorButton = editor.gameObject;
		// The HUD's hiders are the top bar, the level buttons and the editor button. The hint and
		// moves holders get their own hiders, assigned separately.
		manager.hiders = new[] { top, levels, Kit.Hider(editor.gameObject) };

		GameObject hintHolder = Kit.Ui("HintButtonHolder", holder.transform);
		manager.HintButtonHider = Kit.Hider(hintHolder);
		IconButton hintButton = Kit.IconButton("HintButton", hintHolder.transform, manager.StartHints);
		hintHolder.AddComponent<HintButtonHolder>().hintButton = hintButton;
		// The hint manager gets its button here, after Hints has run, and still before activation.
		hints.hintButton = hintButton.gameObject;

		GameObject moves = Kit.Ui("MovesHolder", holder.transform);
		manager.MovesHolderHider = Kit.Hider(moves);
		MovesHolder movesHolder = moves.AddComponent<MovesHolder>();
		movesHolder.movesLabel = Kit.PlainLabel("MovesLeft", moves.transform);
		movesHolder.infiniteIcon = Kit.Image("InfiniteIcon", moves.transform).gameObject;
		movesHolder.completeIcon = Kit.Image("CompleteIcon", moves.transform).gameObject;
		movesHolder.flasher = Kit.Image("Flasher", moves.transform);
		movesHolder.movesHolder = moves.transform;
		// The moves holder and each of the three stars below listen to the same hider's state
		// changes.
		manager.MovesHolderHider.stateEvent.AddListener(movesHolder.UIHiderStateUpdated);
		for (int i = 0; i < 3; i++)
		{
			// Stars are numbered 0, 1 and 2 and named Star1 to Star3.
			StarDisplay star = Kit.Ui("Star" + (i + 1), moves.transform).AddComponent<StarDisplay>();
			star.starNumber = i;
			star.image = star.gameObject.AddComponent<Image>();
			star.pulser = Kit.Image("Pulser", star.transform);
			star.startPulser = Kit.Image("StartPulser", star.transform);
			star.fullStar = Kit.Sprite("FullStar");
			star.emptyStar = Kit.Sprite("EmptyStar");
			manager.MovesHolderHider.stateEvent.AddListener(star.UIHiderStateUpdated);
		}
		return hud;
	}

	static GameObject PauseMenu (Transform canvas, LoadingFader fader, AnalyticsManager analytics)
	{
		GameObject go = Kit.Ui("PauseMenu", canvas, Screen.width, Screen.height);
		PauseScreenManager pause = go.AddComponent<PauseScreenManager>();
		pause.LoadingScreenFader = fader;
		pause.analyticsManager = analytics;
		pause.excludedExtents = new RectTransform[0];
		GameObject holder = Kit.Ui("PauseScreen", go.transform, Screen.width, Screen.height);
		pause.pauseScreenHolder = holder;
		pause.pauseHider = Kit.Hider(holder);
		pause.pauseMenuPanel = Kit.Ui("PausePanel", holder.transform).AddComponent<UIPanel>();
		// The pause panel starts inactive.
		pause.pauseMenuPanel.gameObject.SetActive(false);
		Transform panel = pause.pauseMenuPanel.transform;
		pause.CurrLevelLabel = Kit.PlainLabel("CurrentLevel", panel);
		pause.DeviceIDLabel = Kit.PlainLabel("DeviceID", panel);
		Kit.IconButton("ResumeButton", panel, pause.ClosePauseMenu);
		Kit.IconButton("RestartButton", panel, pause.ResetLevel);
		pause.previouseLevelButton = Kit.IconButton("PreviousLevelButton", panel, pause.LoadPreviouseLevel);
		pause.nextLevelButton = Kit.IconButton("NextLevelButton", panel, pause.LoadNextLevel);
		Kit.IconButton("MenuButton", panel, pause.BackToMainMenu);
		pause.musicToggleButton = Kit.Toggle("MusicToggle", panel, pause.MuteMusic);
		pause.sfxToggleButton = Kit.Toggle("SfxToggle", panel, pause.MuteSfx);
		// The mute toggle ignores the reported bool and always calls MuteAudio.
		Kit.Toggle("MuteToggle", panel, on => pause.MuteAudio());
		pause.qualityToggleButton = Kit.ToggleText("QualityToggle", panel, "ID_HIGH_QUALITY", pause.ToggleQuality);
		// The debug screen goes under the pause holder, not the panel, and receives this pause
		// manager for its close button.
		pause.debugScreenHolder = DebugScreen(holder.transform, pause);
		DebugOnly(Kit.IconButton("DebugButton", panel, pause.OpenDebugMenu));
		// The pause menu's own hider list is empty; its holder's hider is held in pauseHider
		// instead.
		pause.hiders = new UIHider[0];
		return go;
	}

	static GameObject ResultScreen (Transform canvas, LoadingFader fader)
	{
		GameObject go = Kit.Ui("ResultScreen", canvas, Screen.width, Screen.height);
		ResultScreenManager result = go.AddComponent<ResultScreenManager>();
		result.LoadingScreenFader = fader;
		result.fpsCounter = go.AddComponent<LorviroFPSCounter>();
		GameObject holder = Kit.Ui("ResultHolder", go.transform);
		result.resultScreenHolder = holder;
		UIHider hider = Kit.Hider(holder);
		// The result screen has a single hider, on its holder.
		result.hiders = new[] { hider };
		result.CurrLevelLabel = Kit.PlainLabel("CurrentLevel", holder.transform);
		// Three big stars, numbered 0 to 2, each with empty, full, glow and flasher images.
		result.stars = new BigStarDisplay[3];
		for (int i = 0; i < 3; i++)
		{
			BigStarDisplay star = Kit.Ui("BigStar" + (i + 1), holder.transform).AddComponent<BigStarDisplay>();
			star.starNumber = i;
			star.emptyStarImage = Kit.Image("Empty", star.transform);
			star.fullStarImage = Kit.Image("Full", star.transform);
			star.starGlow = Kit.Image("Glow", star.transform);
			star.flasher = Kit.Image("Flasher", star.transform);
			result.stars[i] = star;
		}
		result.nextLevelButton = Kit.IconButton("NextButton", holder.transform, result.LoadNextLevel);
		Kit.IconButton("RetryButton", holder.transform, result.ResetLevel);
		Kit.IconButton("MenuButton", holder.transform, () => result.BackToMainMenu());
		result.saveReplayDataButton = Kit.IconButton("SaveReplayButton", holder.transform, result.SaveReplayData).gameObject;
		result.saveReplayWarningLabel = Kit.Label("ReplayWarning", holder.transform, "ID_REPLAY_WARNING").gameObject;

		GameObject cube = Kit.Go("ResultCube", holder.transform);
		CubeCharResultScreenAnim cubeChar = cube.AddComponent<CubeCharResultScreenAnim>();
		cubeChar.animator = cube.AddComponent<Animator>();
		cubeChar.holder = Kit.Go("CubeHolder", cube.transform);
		cubeChar.glowPlane = Kit.Go("GlowPlane", cube.transform).transform;
		cubeChar.cubeAnimRoot = Kit.Go("AnimRoot", cube.transform).transform;
		cubeChar.audioSource = cube.AddComponent<AudioSource>();
		// Four sound entries, each with one blank clip named Cube0 to Cube3.
		cubeChar.soundData = new CubeCharResultScreenAnim.ResultScreenCubeSoundData[4];
		for (int i = 0; i < 4; i++)
		{
			cubeChar.soundData[i] = new CubeCharResultScreenAnim.ResultScreenCubeSoundData { clips = new[] { Kit.Clip("Cube" + i) } };
		}
		result.cubeChar = cubeChar;
		ResultScreenDebugMenu debug = Kit.Ui("ResultDebugMenu", holder.transform).AddComponent<ResultScreenDebugMenu>();
		// The debug menu controls the result cube object built just above.
		debug.cubeChar = cube;
		result.debugMenu = debug;
		Kit.IconButton("CloseResultDebug", debug.transform, result.HideDebugMenu);
		// The debug menu's open button is debug-only, while its close button lives inside the menu
		// itself.
		DebugOnly(Kit.IconButton("ResultDebugButton", holder.transform, result.ShowDebugMenu));
		return go;
	}
}
