/*
 * Drives the in-game level editor through a scripted Session: commands such as wait, click, type,
 * key, tap and drag go in as strings, and the assertions read the session's Screen lines, the
 * static game state (Session.Rooms, TrackingManager, PlayerPrefs) and files on disk. Tap turns a
 * world point into a screen point through Camera.main so it lands on a room or wall, and Wall
 * finds a room's EditorWall by its direction. NewLevel opens the editor and creates an empty
 * level. Corridor then fills a 3 by 1 level so it can be saved and played. Each test owns one
 * Session in a using block, which disposes it when the test ends.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The in-game level editor, behind Config.cfg and the debug build.</summary>
public class EditorTests
{
	static LevelEditor Editor { get { return Object.FindObjectOfType<LevelEditor>(); } }

	static void Tap (Session s, Transform target)
	{
		Tap(s, target.position);
	}

	static void Tap (Session s, Vector3 at)
	{
		// Coordinates are written with the invariant culture so the decimal mark is always a dot,
		// for example "tap 540.5 960" rather than "540,5" on a machine with a comma locale.
		Vector3 p = Camera.main.WorldToScreenPoint(at);
		s.Do("tap " + p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Returns the transform of the first EditorWall under room (col, row) whose direction equals
	/// side, or null if none matches.
	/// </summary>
	static Transform Wall (int col, int row, RoomData.Wall side)
	{
		foreach (EditorWall wall in Session.Rooms.GetRoom(col, row).GetComponentsInChildren<EditorWall>())
		{
			if (wall.direction == side)
			{
				return wall.transform;
			}
		}
		return null;
	}

	/// <summary>Opens the editor on the first level and makes a new level of this size.</summary>
	static Session NewLevel (string width, string height)
	{
		Session s = new Session(debug: true, before: Session.EditorConfig());
		s.Do("wait 13", "click EditorButton", "wait 2", "click New level", "wait 1", "type LevelName room", "type LevelWidth " + width, "type LevelHeight " + height, "key Return", "wait 6");
		return s;
	}

	/// <summary>A 3 by 1 level: open walls from spawn to exit. A list folds after each placing.</summary>
	static void Corridor (Session s)
	{
		// Both faces of each shared wall are opened: the right wall of room 0 with the left wall
		// of room 1, and the right wall of room 1 with the left wall of room 2. Each tool is
		// chosen again before every tap because its list folds after each placement.
		s.Do("click WallTypesToggle", "click Opening");
		Tap(s, Wall(0, 0, RoomData.Wall.Right));
		Tap(s, Wall(1, 0, RoomData.Wall.Left));
		Tap(s, Wall(1, 0, RoomData.Wall.Right));
		Tap(s, Wall(2, 0, RoomData.Wall.Left));
		s.Do("click ItemsToggle", "click SpawnPoint");
		Tap(s, Session.Rooms.GetRoom(0, 0).transform);
		s.Do("click ItemsToggle", "click Exit");
		Tap(s, Session.Rooms.GetRoom(2, 0).transform);
	}

	[Fact]
	public void TheEditorOpensOnlyBehindConfigAndTheDebugBuild ()
	{
		// Without debug the editor button never appears, even with the editor config. With debug
		// it opens edit mode and shows the editor walls of room (0, 0).
		using (Session s = new Session(before: Session.EditorConfig()))
		{
			s.Do("wait 13");
			Assert.DoesNotContain("button EditorButton", s.Screen);
		}
		using (Session s = new Session(debug: true, before: Session.EditorConfig()))
		{
			s.Do("wait 13", "click EditorButton", "wait 2");
			Assert.Equal(UIEvents.UIState.editModeShowing, Defines.uiState);
			Assert.True(Session.Rooms.GetRoom(0, 0).editorWalls[0].activeSelf);
		}
	}

	[Fact]
	public void ANewLevelTakesANameAndANumericSize ()
	{
		// The width "abc" is not numeric: the level stays 3 wide and focus stays on LevelWidth.
		// Typing 4, then Tab and Return, builds a 4 by 2 level instead.
		using (Session s = NewLevel("abc", "2"))
		{
			Assert.Equal("LevelWidth", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
			Assert.Equal(3, Session.Rooms.width);
			s.Do("type LevelWidth 4", "key Tab", "key Return", "wait 6");
			Assert.Equal(4, Session.Rooms.width);
			Assert.Equal(2, Session.Rooms.height);
			// Escape closes the new-level form without creating anything, so its Create button is
			// gone from the screen.
			s.Do("click New level", "wait 1", "key Escape", "wait 1");
			Assert.DoesNotContain("button ID_EDITOR_CREATE \"Create\"", s.Screen);
		}
	}

	[Fact]
	public void WallsItemsAndDetailsArePlacedByClicking ()
	{
		using (Session s = NewLevel("3", "1"))
		{
			Corridor(s);
			Room first = Session.Rooms.GetRoom(0, 0);
			Assert.Equal(WallData.Type.Opening, first.data.rightWallData.type);
			Assert.Equal(ItemData.Type.SpawnPoint, first.data.itemData[0].type);
			// A second SpawnPoint moves the single spawn, leaving room 0 with no items. Choosing
			// None and tapping clears room 1.
			s.Do("click ItemsToggle", "click SpawnPoint");
			Tap(s, Session.Rooms.GetRoom(1, 0).transform);
			Assert.Empty(first.data.itemData);
			Assert.Equal(ItemData.Type.SpawnPoint, Session.Rooms.GetRoom(1, 0).data.itemData[0].type);
			s.Do("click ItemsToggle", "click None");
			Tap(s, Session.Rooms.GetRoom(1, 0).transform);
			Assert.Empty(Session.Rooms.GetRoom(1, 0).data.itemData);
			// The detail button is named by the enum value's name, so the click matches whatever
			// (DetailData.Type)1 is called.
			s.Do("click DetailsToggle", "click " + (DetailData.Type)1);
			Tap(s, first.transform);
			Assert.Equal((DetailData.Type)1, first.data.detailData[0].type);
		}
	}

	[Fact]
	public void ClickedPartsShowTheirPropertiesWhichCanBeChanged ()
	{
		using (Session s = NewLevel("3", "1"))
		{
			// The first tap with Door places the door. Choosing Door again and tapping the same
			// wall shows its properties instead.
			s.Do("click WallTypesToggle", "click Door");
			Tap(s, Wall(1, 0, RoomData.Wall.Right));
			s.Do("click WallTypesToggle", "click Door", "wait 1");
			Tap(s, Wall(1, 0, RoomData.Wall.Right));
			Assert.Contains("text PropertyName: WALL : Door", s.Screen);
			// Two IdUp clicks take the door id from 0 to 2, which the save keeps.
			s.Do("click IdUp", "click IdUp", "click ID_EDITOR_SAVE", "wait 3");
			Assert.Equal(2, Session.Rooms.GetRoom(1, 0).data.rightWallData.id);
			s.Do("click EditorButton", "wait 3", "click ItemsToggle", "click Button");
			Tap(s, Session.Rooms.GetRoom(0, 0).transform);
			s.Do("click ItemsToggle", "click Button", "wait 1");
			Tap(s, Session.Rooms.GetRoom(0, 0).transform);
			Assert.Contains("text PropertyName: ROOM : ROW : 0 : COL : 0", s.Screen);
			Assert.Contains("text PropertyName: Button", s.Screen);
			s.Do("click RemoveObject");
			Assert.Empty(Session.Rooms.GetRoom(0, 0).data.itemData);
		}
	}

	[Fact]
	public void TapsInTheEditorOnlyShowPropertiesAndNeverPlayTheLevel ()
	{
		using (Session s = new Session(debug: true, before: Session.EditorConfig(Session.Level(0, 1))))
		{
			// The editor only shows properties here: moves stay 0 and completedLevels stays empty,
			// so the taps neither moved the character nor finished the level.
			s.Do("wait 13", "click EditorButton", "wait 3", "tap 540 960", "tap 766 960", "wait 6");
			Assert.Contains("text PropertyName: Exit", s.Screen);
			Assert.Equal(0, TrackingManager.tracker.moves);
			Assert.Equal(string.Empty, PlayerPrefs.GetString("completedLevels", string.Empty));
		}
	}

	[Fact]
	public void AClickedItemIsZoomedOnSnapsAndScrubsWhileADetailListTogglesAllItsRows ()
	{
		using (Session s = NewLevel("3", "1"))
		{
			Transform room = Session.Rooms.GetRoom(0, 0).transform;
			// Choosing a type moves the camera back, so each tap waits for it.
			s.Do("click ItemsToggle", "click Collectible", "wait 1");
			Tap(s, room);
			s.Do("click DetailsToggle", "click GreenFoliage", "wait 1");
			Tap(s, room);
			s.Do("click DetailsToggle", "click GreenFoliage", "wait 2");
			// The distance is taken before the item is tapped; after the zoom the camera must be
			// more than 1 unit closer.
			float distance = Vector3.Distance(Camera.main.transform.position, room.position);
			// Taps 0.3 below and 0.3 above the room centre pick the collectible and the foliage
			// detail respectively.
			Tap(s, room.position + new Vector3(0, -0.3f, 0));
			s.Do("wait 2");
			Assert.Contains("text PropertyName: Collectible", s.Screen);
			Assert.True(Vector3.Distance(Camera.main.transform.position, room.position) < distance - 1);
			Transform collectible = Object.FindObjectOfType<Item>().GetItem().transform;
			s.Do("click Snap12");
			Assert.Equal(new Vector3(0, 0, 0.378f), collectible.localPosition);
			s.Do("drag PosX 100 0");
			Assert.True(collectible.localPosition.x > 0.9f);

			Tap(s, room.position + new Vector3(0, 0.3f, 0));
			GameObject[] parts = Object.FindObjectOfType<Detail>().GetDetail().children;
			s.Do("click RowToggle");
			Assert.False(parts[0].activeSelf);
			s.Do("click AllRowsToggle");
			Assert.True(parts[0].activeSelf && parts[1].activeSelf);
		}
	}

	[Fact]
	public void StarThresholdsStayStrictlyIncreasing ()
	{
		using (Session s = NewLevel("3", "1"))
		{
			// A new level keeps the thresholds it was made from: 2, 4 and 6.
			s.Do("click StarUp2", "click StarUp2", "click StarUp2", "click StarUp2");
			Assert.Equal(new[] { 2, 8, 9 }, TrackingManager.tracker.stars);
			s.Do("click StarDown3", "click StarDown3", "click StarDown3", "click StarDown3", "click StarDown3", "click StarDown3");
			Assert.Equal(new[] { 1, 2, 3 }, TrackingManager.tracker.stars);
		}
	}

	[Fact]
	public void ASavedLevelBecomesTheLastChapterReloadsAndPlaysWhileCancelKeepsItUnchanged ()
	{
		using (Session s = NewLevel("3", "1"))
		{
			Corridor(s);
			s.Do("click StarUp1", "click StarUp1", "click StarUp1", "click ID_EDITOR_SAVE", "wait 3");
			// The file name comes from the level name typed in NewLevel, so "room" becomes
			// UserCreatedLevels/room.bytes. GetChapter(-1) must return the user chapter.
			Assert.True(File.Exists("UserCreatedLevels/room.bytes"));
			Assert.Equal("UserCreatedLevels", ChapterManager.instance.GetChapter(-1).name);
			Assert.Contains("text LevelName: UserCreatedLevels/room.bytes", s.Screen);
			s.Do("click EditorButton", "wait 3", "click WallTypesToggle", "click Solid");
			Tap(s, Wall(0, 0, RoomData.Wall.Right));
			// Cancel drops the unsaved Solid wall, so the saved Opening is still there.
			s.Do("click ID_EDITOR_CANCEL", "wait 3");
			Assert.Equal(WallData.Type.Opening, Session.Rooms.GetRoom(0, 0).data.rightWallData.type);
			s.Do("click PreviousLevelButton", "wait 3");
			Assert.Contains("text LevelName: Levels/Chapter5/Level15", s.Screen);
			s.Do("click NextLevelButton", "wait 3");
			// Walking to the exit room finishes the level, which is shown as level 6-1.
			s.TapRoom(2, 0);
			s.Do("wait 12");
			Assert.Contains("text CurrentLevel: 6-1", s.Screen);
		}
	}

	[Fact]
	public void AReplaySavedFromTheResultScreenPlaysAsHints ()
	{
		using (Session s = NewLevel("3", "1"))
		{
			Corridor(s);
			s.Do("click StarUp1", "click StarUp1", "click ID_EDITOR_SAVE", "wait 3");
			s.TapRoom(2, 0);
			// The replay is saved beside the level as room_replay.bytes. After a retry, the hint
			// plays it back and shows a click icon.
			s.Do("wait 12", "click SaveReplayButton");
			Assert.True(File.Exists("UserCreatedLevels/room_replay.bytes"));
			s.Do("click RetryButton", "wait 3", "click HintButton", "wait 1");
			Assert.Equal(UIEvents.UIState.hintShowing, Defines.uiState);
			Assert.True(Object.FindObjectOfType<HintClickIcon>() != null);
		}
	}

	[Fact]
	public void LevelsAreSavedAsBytesUnderTheUserFolder ()
	{
		using (new Session("LoadingScene"))
		{
			LevelData level = LevelMaker.Build("a", new[] { "r:S l:E" }, new[] { 1, 2, 3 });
			// SaveFile keeps only the file name under UserCreatedLevels and adds .bytes only when
			// it is missing, so no b.bytes.bytes appears.
			FileManager.SaveFile("Levels/Chapter1/a", level);
			FileManager.SaveFile("UserCreatedLevels/b.bytes", level);
			Assert.True(File.Exists("UserCreatedLevels/a.bytes"));
			Assert.True(File.Exists("UserCreatedLevels/b.bytes"));
			Assert.False(File.Exists("UserCreatedLevels/b.bytes.bytes"));
		}
	}
}
