/*
 * Loads, creates, saves and steps through levels, building rooms through RoomManager from files
 * that ChapterManager resolves. Static SystemEvents drive it. Reset and unload reload the current
 * indexes, a load event picks given indexes, and next and previous walk the manifest, wrapping to
 * the first level. Every index-based load runs LoadLevelRoutine, which waits for any load in
 * progress and blocks input. It then rebuilds the rooms one AddRoom yield at a time, raises
 * Completed and unblocks input. The tracker receives the chapter, level, stars and replay flag of
 * each load.
 */
using System;
using UnityEngine;

using System.Collections;

[RequireComponent(typeof(RoomManager))]
[RequireComponent(typeof(ChapterManager))]
public class LevelManager : MonoBehaviour
{
	public RoomManager roomManager;
	public ProceduralCamera proceduralCamera;

	public string currentLevel = null;
	/// <summary>
	/// Set by LoadLevelRoutine only after the level file loads, so a failed load leaves the
	/// previous indexes.
	/// </summary>
	public int currentChapterIndex = 0, currentLevelIndex = 0;

	public HintUIManager hintManager = null;
	public LoadingFader fader = null;

	[Header("Test Data")]
	public LevelPackData LvlPackTestData; //test only

	/// <summary>
	/// True while LoadLevelRoutine runs. Waiting loads poll it, so only one routine rebuilds rooms
	/// at a time.
	/// </summary>
	private bool isLoading = false;

	[Range(0f,1f)]
	public float timeWarp = 1f;
	float lastTimeWarp = 1f;

	public float saveVersion = 0.5f;
	public bool includeUserCreatedLevels = true;

	/// <summary>
	/// Passed to AddRoom so only the first level built is marked as the first run. It is cleared
	/// after each build.
	/// </summary>
	private bool firstRun = true;

	void Start () {	
		if(!roomManager) {
			Debug.LogWarning("No RoomManager assigned, will do a lookup", this);
			roomManager = GetComponent<RoomManager>();
		}

		if (!GameServicesManager.isConnected) {
			GameServicesManager.instance.Connect();
		}

		if(LevelPackManager.currPackData == null)
			LevelPackManager.currPackData = LvlPackTestData;

		if(includeUserCreatedLevels) {
			// User levels stay listed only when debug objects are shown. Otherwise LevelExists
			// hides the UserCreatedLevels chapter from next and previous.
			includeUserCreatedLevels = Defines.showGenericDebugObjects;
		}

		TrackingManager.tracker.fromGame = true;

		timeWarp = ConfigurationManager.TimeScale;
		lastTimeWarp = timeWarp;
		Time.timeScale = timeWarp;
		
		ChapterManager.instance.UpdateLevelManifest();
		
		// Overrides from ChapterManager choose the starting level once and are then reset.
		if(ChapterManager.instance.overridenChapter != -1)
		{
			currentChapterIndex = ChapterManager.instance.overridenChapter;
			ChapterManager.instance.overridenChapter = -1;
		}
		
		if(ChapterManager.instance.overridenLevel != -1)
		{
			currentLevelIndex = ChapterManager.instance.overridenLevel;
			ChapterManager.instance.overridenLevel = -1;
		}

		LoadLevel(currentChapterIndex, currentLevelIndex);
	}

	private void OnEnable()
	{
		SystemEvents.levelResetEvent += HandleLevelResetEvent;
		SystemEvents.levelUnloadEvent += HandleLevelUnloadEvent;
		SystemEvents.loadLevelEvent += HandleLoadLevelEvent;
		SystemEvents.nextLevelEvent += HandleNextLevelEvent;
		SystemEvents.previouseLevelEvent += HandlePreviouseLevelEvent;
	}

	private void OnDisable()
	{
		SystemEvents.levelResetEvent -= HandleLevelResetEvent;
		SystemEvents.levelUnloadEvent -= HandleLevelUnloadEvent;
		SystemEvents.loadLevelEvent -= HandleLoadLevelEvent;
		SystemEvents.nextLevelEvent -= HandleNextLevelEvent;
		SystemEvents.previouseLevelEvent -= HandlePreviouseLevelEvent;
	}

	private void HandleLevelResetEvent()
	{
		LoadLevel(currentChapterIndex,currentLevelIndex);
	}

	private void HandleLoadLevelEvent( int chapter, int level )
	{
		LoadLevel(chapter,level);
	}

	private void HandleNextLevelEvent()
	{
		Debug.Log("Moving to next level");

		int c = currentChapterIndex;
		int l = currentLevelIndex;
		// Tries the next level in this chapter, then the first level of the next chapter with a
		// fade, then wraps to 0,0. If even 0,0 is missing, the current level reloads.
		if(LevelExists(currentChapterIndex, currentLevelIndex + 1)) {
			l++;
		}
		else if(LevelExists(currentChapterIndex + 1, 0)) {
			c++;
			l = 0;
			fader.FadeOut(0.3f, 0.8f);
		}
		else {
			if(LevelExists(0,0)) {
				c = 0;
				l = 0;
			}
		}

		LoadLevel(c,l);
	}

	private void HandlePreviouseLevelEvent()
	{
		Debug.Log("Trying to move to previouse level :: currentChapterIndex : " + currentChapterIndex + " :: currentLevelIndex : " + currentLevelIndex);

		int c = currentChapterIndex;
		int l = currentLevelIndex;
		if(LevelExists(currentChapterIndex, currentLevelIndex - 1)) {
			l--;
		}
		else if(LevelExists(currentChapterIndex - 1, Defines.levelsPerChapters - 1)) {
			c--;
			l = Defines.levelsPerChapters - 1;
			fader.FadeOut(0.3f, 0.8f);
		}
		else {
			if(LevelExists(0,0)) {
				c = 0;
				l = 0;
			}
		}

		Debug.Log("Moving to previouse level :: Chapter : " + c + " :: Level : " + l);

		LoadLevel(c,l);
	}

	private void HandleLevelUnloadEvent()
	{
		InputEvents.BlockInputEvent(true, "LevelManager", "HandleLevelUnloadEvent");
		UnloadLevel();
		// Rooms drop at once, and the same level reloads after 1.5 seconds through the normal load
		// path.
		StartCoroutine(DelayCoroutine());
	}

	private IEnumerator DelayCoroutine()
	{
		yield return new WaitForSeconds(1.5f);
		LoadLevel(currentChapterIndex,currentLevelIndex);
	}

	public void CreateLevel(string level = "default", int width = 3, int height = 3) {
		StartCoroutine(CreateLevelRoutine(level, width, height));
	}

	/// <summary>
	/// Builds a width by height grid of default rooms for a user level called level, without
	/// reading a file.
	/// </summary>
	public IEnumerator CreateLevelRoutine(string level = "default", int width = 3, int height = 3) {
		Debug.Log("Creating " + level + " " + width + " by " + height + " level...");
		float startTime = Time.realtimeSinceStartup;

		roomManager.Destroy();
		roomManager.Init(width, height);

		currentLevel = ConfigurationManager.UserCreatedLevelDirectory + level;

		SoundManager.AddSfxToBlackList("energyFieldOpen");
		SoundManager.AddSfxToBlackList("energyFieldClose");
		
		for (var y = 0; y < height; y++) {
			// One random offset per row is shared by every AddRoom call in that row.
			int randOffset = UnityEngine.Random.Range(0, width);
			for (var x = 0; x < width; x++) {
				RoomPos pos = new RoomPos(x, y);
				RoomData roomData = new RoomData();
				roomData.pos = pos;
				
				yield return roomManager.AddRoom(roomData.pos.col, roomData.pos.row, roomData, height, width, randOffset, firstRun);
			}
		}
		firstRun = false;

		SystemEvents.LevelLoadEvent(SystemEvents.LevelLoadEventType.Created, currentLevel);
		
		InputEvents.BlockInputEvent(false, "LevelManager", "CreateLevel");
		GameEvents.RegisterMoveEvent(true, false);
		Debug.Log("Level created in " + (Time.realtimeSinceStartup - startTime) + "s");

		//Play Sounds
		SoundManager.PlaySFXClip("roomsEnter");
	}

	public void LoadLevel(string path)
	{
		ChapterManager.ChapterAndLevelIdx li = ChapterManager.instance.GetChapterAndLevelIndexes(path);
		LoadLevel(li.chapter,li.level);
	}

	public void LoadLevel(int chapter, int level) {

		Debug.Log("Load level : " + chapter + " " +  level);

		StartCoroutine(LoadLevelRoutine(chapter, level));
	}

	public IEnumerator LoadLevelRoutine(int chapter, int level) {
		// Polls at each frame end until the running load clears isLoading.
		while (isLoading) {
			yield return new WaitForEndOfFrame();
		}

		float startTime = Time.realtimeSinceStartup;
		isLoading = true;

		TrackingManager.tracker.currLevel = level;
		TrackingManager.tracker.currChapter = chapter;
		TrackingManager.tracker.usedHints = false;
		
		// Raised after the tracker chapter is set above, so ChapterHandler can compare chapters
		// and swap the background.
		SystemEvents.LevelLoadEvent(SystemEvents.LevelLoadEventType.Started,string.Empty);

		SoundManager.AddSfxToBlackList("energyFieldOpen");
		SoundManager.AddSfxToBlackList("energyFieldClose");
		
		InputEvents.BlockInputEvent(true, "LevelManager", "LoadLevel");
		roomManager.Destroy();			

		LevelManifestData.ChapterInfo chapterInfo = ChapterManager.instance.GetChapter(chapter);
		LevelData levelData = FileManager.LoadFile(chapterInfo.levels[level].path) as LevelData;

		// A missing level file reports Failed and releases the load lock.
		if (levelData == null) {
			SystemEvents.LevelLoadEvent(SystemEvents.LevelLoadEventType.Failed,string.Empty);
			isLoading = false;
			yield break;
		}

		ReplayData replayData = null;

		// The replay location depends on whether this is a user level, matching SaveReplay.
		// hintManager receives null when no replay exists.
		if(chapterInfo.levels[level].path.Contains(ConfigurationManager.UserCreatedLevelDirectory))
		{
			replayData = FileManager.LoadFile(chapterInfo.levels[level].path.Replace(".bytes","_replay.bytes")) as ReplayData;
		}
		else
		{
			replayData = FileManager.LoadFile(chapterInfo.levels[level].path.Replace("Levels","Replays")  + "_replay") as ReplayData;
		}

		if(replayData != null)
		{
			TrackingManager.tracker.haveReplayData = true;
		}
		else
		{
			TrackingManager.tracker.haveReplayData = false;
		}
		
		hintManager.SetHintData(replayData);

		
		if(levelData.stars != null)
		{
			TrackingManager.tracker.stars = levelData.stars;
		}
		else
		{
			// Levels without stars get three zeros, so tracker.stars is set to an array here on
			// every successful load.
			TrackingManager.tracker.stars = new int[] {0,0,0};
		}

		currentLevel = chapterInfo.levels[level].path;
		currentChapterIndex = chapter;
		currentLevelIndex = level;

		roomManager.Init(levelData.width, levelData.height);
		for (var y = 0; y < levelData.height; y++) {
			int randOffset = UnityEngine.Random.Range(0, levelData.width);
			for (var x = 0; x < levelData.width; x++) {
				// roomData is indexed x, then y. The routine yields whatever AddRoom returns, so
				// building is spread out instead of done in one step.
				yield return roomManager.AddRoom(x, y, levelData.roomData[x, y], levelData.height, levelData.width, randOffset, firstRun);
			}
		}
		firstRun = false;

		GameEvents.RegisterMoveEvent(true, false);

		GameEvents.GameStateEvent(GameEvents.GameState.Playing);
		SystemEvents.LevelLoadEvent(SystemEvents.LevelLoadEventType.Completed,currentLevel);
		InputEvents.BlockInputEvent(false, "LevelManager", "BlockInputEvent");

		//Play Sounds
		SoundManager.PlaySFXClip("roomsEnter");
		isLoading = false;
		Debug.Log("Level loaded in " + (Time.realtimeSinceStartup - startTime) + "s");

		// Only chapter 0, level 0 plays the camera intro from the spawn room to the exit room.
		if(currentChapterIndex == 0 && currentLevelIndex == 0)
		{
			Defines.playFirstLevelIntro = true;

			proceduralCamera.PlayIntroSequence(roomManager.GetRoomWithItem(ItemData.Type.SpawnPoint), roomManager.GetRoomWithItem(ItemData.Type.Exit));
		}
		else
		{
			Defines.playFirstLevelIntro = false;
		}


	}

	public void SaveLevel() {
		SaveLevel(currentLevel, TrackingManager.tracker.stars);
	}

	/// <summary>
	/// Writes the current rooms to currentLevel, reloads the manifest, then reloads the level by
	/// path so the rooms are rebuilt from the saved file.
	/// </summary>
	public void SaveLevel(string level, int[] stars) {
		// Copies rooms by flat index into a map sized to the current grid.
		var roomDatas = new ArrayMap<RoomData>(roomManager.width, roomManager.height);
		for (var i = 0; i < roomManager.rooms.Length; i++) {
			roomDatas[i] = roomManager.rooms[i].data;
		}
		
		var levelData = new LevelData();
		levelData.version = saveVersion;
		levelData.width = roomManager.width;
		levelData.height = roomManager.height;
		levelData.stars = stars;
		levelData.roomData = roomDatas;
		
		FileManager.SaveFile(currentLevel, levelData);

		ChapterManager.instance.UpdateLevelManifest();

		// Resolving by path again picks up the indexes a newly saved user level gets after the
		// manifest reload.
		LoadLevel(currentLevel);
	}

	public void SaveReplay(ReplayData data) {
		// The replay path is built the same way LoadLevelRoutine builds it: beside a user level as
		// name_replay.bytes, and under Replays for built-in levels.
		string replayLevel = currentLevel.Contains(ConfigurationManager.UserCreatedLevelDirectory)
			? currentLevel.Replace(".bytes", "_replay.bytes")
			: currentLevel.Replace("Levels","Replays") + "_replay";
		Debug.Log("Save Replay : " + replayLevel);

		FileManager.SaveFile(replayLevel, data);
	}

	public void UnloadLevel()
	{
		roomManager.DropRooms();
	}

	public bool LevelExists(int chapter, int level) {
		// A negative chapter does not exist here, though GetChapter would count it from the end.
		if (chapter >= 0 && chapter < ChapterManager.instance.Chapters) {
			LevelManifestData.ChapterInfo chapterData = ChapterManager.instance.GetChapter(chapter);

			if(!includeUserCreatedLevels && chapterData.name == "UserCreatedLevels")
			{
				return false;
			}

			if (chapterData.levels != null && level >= 0 && level < chapterData.levels.Length) {
				return true;
			}
		}
		return false;
	}
}
