/*
 * Plays the Level scene through Session, which starts on Chapter1 Level01 unless a before action
 * overrides the chapter or level. The checks cover the fly-in and its camera path, rebuilding a
 * room from edited data, restart and next or previous across chapters, the pause menu and its kept
 * settings, the J key, a level whose file is missing, and the loading scene. Find returns the
 * first object of a type, or null when there is none.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelSceneTests
{
	static T Find<T> () where T : Object { return Object.FindObjectOfType<T>(); }

	[Fact]
	public void FirstLevelFliesInWithCharacterNameAndMoveBudget ()
	{
		using (Session s = new Session())
		{
			s.Do("wait 12");
			Assert.Contains("text LevelName: Levels/Chapter1/Level01", s.Screen);
			Assert.Contains("text MovesLeft: 2", s.Screen);
			RoomManager rooms = Find<RoomManager>();
			Assert.Equal(9, rooms.rooms.Length);
			// The 3 by 3 grid has rooms 1.08 apart, so room (2, 1) sits at (2.16, 1.08, 0).
			Assert.True(Vector3.Distance(new Vector3(2 * 1.08f, 1.08f, 0), rooms.GetRoom(2, 1).transform.position) < 0.001f);
			Assert.True(Find<CharacterAnimation>().characterGeo.activeSelf);
		}
	}

	[Fact]
	public void FirstLevelCameraFliesFromSpawnToExitThenFramesTheLevel ()
	{
		using (Session s = new Session())
		{
			s.Do("wait 3");
			Transform cam = Camera.main.transform;
			RoomManager rooms = Find<RoomManager>();
			// Camera x is compared to one decimal place: near the spawn after 3 seconds, near the
			// exit after 8, and at 1.08 after 12, the middle of the columns at 0, 1.08 and 2.16.
			Assert.Equal(rooms.GetRoomWithItem(ItemData.Type.SpawnPoint).transform.position.x, cam.position.x, 1);
			s.Do("wait 5");
			Assert.Equal(rooms.GetRoomWithItem(ItemData.Type.Exit).transform.position.x, cam.position.x, 1);
			s.Do("wait 4");
			Assert.Equal(1.08f, cam.position.x, 2);
		}
	}

	[Fact]
	public void ARoomBuildsANoneWallAndAClearingItemAndItsConnectionsCompareAlike ()
	{
		using (Session s = new Session())
		{
			s.Do("wait 3");
			// An item of type None in a room's data clears the items before it, and the build goes on;
			// a wall of type none keeps just its none part.
			Room room = Find<RoomManager>().GetRoom(0, 0);
			RoomData data = room.data;
			data.itemData = new List<ItemData> { new ItemData { type = ItemData.Type.None }, new ItemData { type = ItemData.Type.Collectible } };
			data.topWallData = new WallData { type = WallData.Type.none };
			// The enumerator from Build is drained with MoveNext at once instead of being run as a
			// coroutine over frames.
			System.Collections.IEnumerator build = room.Build(data);
			while (build.MoveNext()) { }
			s.Do("wait 0.1");
			Assert.NotNull(room.GetItem(ItemData.Type.Collectible));
			Assert.Single(room.GetWall(RoomData.Wall.Top).wallTypes, part => part && part.gameObject.activeSelf);
			// An equal but separate RoomConnection must be found in the set, so its equality and
			// hash code depend on the rooms, not on the instance.
			HashSet<RoomConnection> connections = new HashSet<RoomConnection> { new RoomConnection(room, Find<RoomManager>().GetRoom(0, 1)) };
			Assert.Contains(new RoomConnection(room, Find<RoomManager>().GetRoom(0, 1)), connections);
		}
	}

	[Fact]
	public void RestartReloadsTheLevelAsAnotherTry ()
	{
		using (Session s = new Session())
		{
			s.Do("wait 12");
			Room before = Find<RoomManager>().GetRoom(0, 0);
			s.Do("click RestartButton", "wait 12");
			// The old room was destroyed by the reload, so the engine's bool conversion gives
			// false. The reload counts as a second try.
			Assert.False(before);
			Assert.Equal(2, TrackingManager.tracker.tries);
			Assert.Contains("text MovesLeft: 2", s.Screen);
		}
	}

	[Fact]
	public void NextAndPreviousCrossChaptersWithTheFade ()
	{
		// Chapter 0 and level 14 are zero-based, so play starts on Chapter1 Level15. Next crosses
		// to Chapter2 Level01 with the fader present during the load and gone after it.
		using (Session s = new Session(before: () => { ChapterManager.instance.overridenChapter = 0; ChapterManager.instance.overridenLevel = 14; }))
		{
			s.Do("wait 3", "click NextLevelButton");
			Assert.True(Find<LoadingFader>() != null);
			s.Do("wait 3");
			Assert.Contains("text LevelName: Levels/Chapter2/Level01", s.Screen);
			Assert.Null(Find<LoadingFader>());
			s.Do("click PreviousLevelButton", "wait 3");
			Assert.Contains("text LevelName: Levels/Chapter1/Level15", s.Screen);
			s.Do("click PreviousLevelButton", "wait 3");
			Assert.Contains("text LevelName: Levels/Chapter1/Level14", s.Screen);
		}
	}

	[Fact]
	public void PreviousOnTheFirstLevelLoadsItAgain ()
	{
		using (Session s = new Session())
		{
			s.Do("wait 14", "click PreviousLevelButton", "wait 3");
			Assert.Contains("text LevelName: Levels/Chapter1/Level01", s.Screen);
			Assert.Equal(2, TrackingManager.tracker.tries);
		}
	}

	[Fact]
	public void PauseMenuPausesMutesKeepsSettingsAndLeavesThroughTheLoadingScene ()
	{
		using (Session s = new Session(before: () => ChapterManager.instance.overridenLevel = 3))
		{
			s.Do("wait 3", "click PauseButton", "wait 1");
			Assert.Equal(0, Time.timeScale);
			// Level index 3 is shown as 1-4. Pausing sets timeScale to 0, and Resume sets it back
			// to 1.
			Assert.Contains("text CurrentLevel: 1-4", s.Screen);
			Assert.Contains("button NextLevelButton (disabled)", s.Screen);
			s.Do("click MusicToggle", "click SfxToggle", "click High quality");
			Assert.Equal(0, QualitySettings.GetQualityLevel());
			s.Do("click MuteToggle");
			Assert.True(SoundManager.currentlyMuted);
			s.Do("click MuteToggle");
			Assert.False(SoundManager.currentlyMuted);
			s.Do("click ResumeButton", "wait 1");
			Assert.Equal(1, Time.timeScale);
			Assert.Contains("button PauseButton", s.Screen);

			// The muted flags and quality 0 outlive a restart through PlayerPrefs, and quality 0
			// is read back as QualityState.low.
			s.Restart();
			Assert.Equal(1, PlayerPrefs.GetInt("musicMuted"));
			Assert.Equal(1, PlayerPrefs.GetInt("sfxMuted"));
			Assert.Equal(0, PlayerPrefs.GetInt("Quality", 2));
			Assert.Equal(QualityManager.QualityState.low, QualityManager.qualityState);
			// Leaving goes through LoadingScene, then MainMenu, with timeScale back at 1.
			s.Do("wait 12", "click PauseButton", "wait 1", "click MenuButton", "wait 0.5");
			Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
			s.Do("wait 2");
			Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
			Assert.Equal(1, Time.timeScale);
		}
	}

	[Fact]
	public void KeyJHidesAndShowsTheHud ()
	{
		using (Session s = new Session(before: () => ChapterManager.instance.overridenLevel = 1))
		{
			s.Do("wait 3", "key J");
			Assert.DoesNotContain("button PauseButton", s.Screen);
			s.Do("key J");
			Assert.Contains("button PauseButton", s.Screen);
		}
	}

	[Fact]
	public void LevelWithoutItsFileReportsFailedAndTheGameGoesOn ()
	{
		using (Session s = new Session())
		{
			s.Do("wait 12");
			List<SystemEvents.LevelLoadEventType> seen = new List<SystemEvents.LevelLoadEventType>();
			SystemEvents.LevelLoadEventHandler record = (type, name) => seen.Add(type);
			SystemEvents.levelLoadEvent += record;
			// The second level of the first chapter is pointed at a file that does not exist. The
			// handler is removed before the assertions so it stays off the static event for later
			// tests.
			ChapterManager.instance.levelManifest.chapters[0].levels[1].path = "Levels/Chapter1/Missing";
			s.Do("click NextLevelButton", "wait 2");
			SystemEvents.levelLoadEvent -= record;
			Assert.Contains(SystemEvents.LevelLoadEventType.Failed, seen);
			Assert.Null(Find<Room>());
			s.Do("wait 1");
			// After a failed load, no level name is shown and no Room exists.
			Assert.DoesNotContain(s.Screen, line => line.StartsWith("text LevelName"));
		}
	}

	[Fact]
	public void LoadingSceneOpensTheSceneItIsGivenAndClearsIt ()
	{
		// The loading scene opens the scene named in sceneToLoad, then sets it back to an empty
		// string.
		using (Session s = new Session("LoadingScene", before: () => LoadingSceneManager.sceneToLoad = "Level"))
		{
			s.Do("wait 2");
			Assert.Equal("Level", SceneManager.GetActiveScene().name);
			Assert.Equal(string.Empty, LoadingSceneManager.sceneToLoad);
		}
	}
}
