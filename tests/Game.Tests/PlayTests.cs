/*
 * Plays chapter 1 levels through Session's slide and tap commands. It checks room positions, the
 * hero's current room, TrackingManager's move and star counters, the GameEvents raised, the result
 * screen and saved progress. Most tests open RowLevel through the chapter override before boot,
 * then wait 3 seconds before the first input. Cells are given as (column, row), and Session turns
 * a slide in cells into screen pixels using the current room positions. ToExit holds the known
 * solution of RowLevel, and PackAndDebugTests reuses it to reach the result screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Playing a level through InputManager: slides, taps, mechanics, the exit and hints.</summary>
public class PlayTests
{
	// Chapter 1, level 6: the top row shows exit, spawn, corridor; one slide left puts it in order.
	static readonly System.Action RowLevel = Session.Level(0, 5);

	/// <summary>Solves the row level: one slide back into order, then a tap on the exit.</summary>
	internal static void ToExit (Session s)
	{
		// Row 2 reads exit, spawn, corridor. A one-cell left slide wraps the exit from column 0 to
		// column 2.
		s.Slide(1, 2, -1, 0);
		s.Do("wait 1");
		// The exit room is now at (2, 2), so this tap walks the hero there.
		s.TapRoom(2, 2);
	}

	/// <summary>
	/// Returns whichever room is at the cell now. A reference taken before a slide therefore
	/// follows that room to its new cell.
	/// </summary>
	static Room RoomAt (int col, int row) { return Session.Rooms.GetRoom(col, row); }
	/// <summary>
	/// Null once the level has ended and the character is gone.
	/// </summary>
	static Character Hero { get { return Object.FindObjectOfType<Character>(); } }

	[Fact]
	public void SlidingARowWrapsTheEdgeRoomAndCountsOneMove ()
	{
		using (Session s = new Session(before: RowLevel))
		{
			s.Do("wait 3");
			Room exit = RoomAt(0, 2);
			s.Slide(1, 2, -1, 0);
			s.Do("wait 1");
			Assert.Equal(new RoomPos(2, 2), exit.Position);
			Assert.Equal(1, TrackingManager.tracker.moves);
			// One slide counts one move, and the screen then shows 2 moves left.
			Assert.Contains("text MovesLeft: 2", s.Screen);
		}
	}

	[Fact]
	public void EachSlideDirectionReportsTheEdgeItWrappedPast ()
	{
		// Level, the room dragged, the drag in cells, and the edge the wrapping room passes.
		object[][] cases = {
			new object[] { 11, 1, 2, 1, 0, InputManager.Direction.Right },
			new object[] { 6, 0, 0, 0, 1, InputManager.Direction.Up },
			new object[] { 8, 2, 0, 0, -1, InputManager.Direction.Down }
		};
		// Each case is a level index, the dragged cell, the drag in cells, and the single
		// direction expected.
		foreach (object[] c in cases)
		{
			using (Session s = new Session(before: Session.Level(0, (int)c[0])))
			{
				List<InputManager.Direction> wraps = new List<InputManager.Direction>();
				GameEvents.OnRowMovedEventHandler row = (r, d) => wraps.Add(d);
				GameEvents.OnColMovedEventHandler col = (r, d) => wraps.Add(d);
				// The handlers are attached before boot finishes and removed after each case. The
				// events are static, so handlers left attached would record into later cases'
				// lists.
				GameEvents.onRowMovedEvent += row;
				GameEvents.onColMovedEvent += col;
				s.Do("wait 3");
				s.Slide((int)c[1], (int)c[2], (int)c[3], (int)c[4]);
				s.Do("wait 1");
				GameEvents.onRowMovedEvent -= row;
				GameEvents.onColMovedEvent -= col;
				// Exactly one event must fire, carrying the edge the wrapped room passed.
				Assert.Equal(new[] { (InputManager.Direction)c[5] }, wraps.ToArray());
			}
		}
	}

	[Fact]
	public void AShortQuickDragFlicksOneCellWhileASlowOneSnapsBack ()
	{
		using (Session s = new Session(before: RowLevel))
		{
			s.Do("wait 3");
			Room exit = RoomAt(0, 2);
			// A 0.3-cell drag over 1 second snaps back, so the exit stays and no move is counted.
			s.Slide(1, 2, -0.3f, 0, 1f);
			s.Do("wait 1");
			Assert.Equal(new RoomPos(0, 2), exit.Position);
			Assert.Equal(0, TrackingManager.tracker.moves);
			// The same distance in 0.1 seconds counts as a flick, moving one full cell and costing
			// one move.
			s.Slide(1, 2, -0.3f, 0, 0.1f);
			s.Do("wait 1");
			Assert.Equal(new RoomPos(2, 2), exit.Position);
			Assert.Equal(1, TrackingManager.tracker.moves);
		}
	}

	[Fact]
	public void InputWaitsWhileABlockerIsSet ()
	{
		using (Session s = new Session(before: RowLevel))
		{
			s.Do("wait 3");
			Room exit = RoomAt(0, 2);
			// While a blocker is set, the slide does nothing. Releasing with the same id "Test"
			// lets the next slide through.
			InputEvents.BlockInputEvent(true, "Test", "blocked");
			s.Slide(1, 2, -1, 0);
			s.Do("wait 1");
			Assert.Equal(new RoomPos(0, 2), exit.Position);
			InputEvents.BlockInputEvent(false, "Test", "released");
			s.Slide(1, 2, -1, 0);
			s.Do("wait 1");
			Assert.Equal(new RoomPos(2, 2), exit.Position);
		}
	}

	[Fact]
	public void TappingAReachableRoomWalksThereAndAnUnreachableOneDoesNothing ()
	{
		using (Session s = new Session(before: RowLevel))
		{
			s.Do("wait 3");
			s.Slide(1, 2, -1, 0);
			s.Do("wait 1");
			// After the slide the spawn room, with the hero in it, is at (0, 2). Cell (0, 0) has
			// no path from it, so the hero stays put and no move is counted.
			s.TapRoom(0, 0);
			s.Do("wait 2");
			Assert.Equal(RoomAt(0, 2), Hero.GetCurrentRoom());
			Assert.Equal(1, TrackingManager.tracker.moves);
			// The corridor is now at (1, 2) and reachable, so this walk is the second move.
			s.TapRoom(1, 2);
			s.Do("wait 2");
			Assert.Equal(RoomAt(1, 2), Hero.GetCurrentRoom());
			Assert.Equal(2, TrackingManager.tracker.moves);
		}
	}

	[Fact]
	public void AnUndoWithNoPathOrNoMovesLeftMovesNothingAndLaterMovesStillCount ()
	{
		using (Session s = new Session(before: RowLevel))
		{
			s.Do("wait 3");
			Room spawn = Hero.GetCurrentRoom();
			// Thresholds whose last two are equal leave the last star with no moves at all.
			TrackingManager.tracker.stars = new[] { 1, 2, 2 };
			// An undo before any move has nothing to roll back.
			InputEvents.UndoCharacterMoveEvent(RoomAt(0, 0));
			// Before any slide, the corridor is at (2, 2), so the hero walks into it for move 1.
			s.TapRoom(2, 2);
			s.Do("wait 2");
			Assert.Equal(RoomAt(2, 2), Hero.GetCurrentRoom());
			Assert.Equal(1, TrackingManager.tracker.moves);
			s.Slide(0, 0, 1, 0);
			s.Do("wait 1");
			// The slide is move 2. With thresholds 1, 2, 2 the third star has none left, so
			// currStar is 2 and movesLeft is 0.
			Assert.Equal(2, TrackingManager.tracker.currStar);
			Assert.Equal(0, TrackingManager.tracker.movesLeft);
			s.TapRoom(1, 2);
			s.Do("wait 2");
			// With no moves left, the tap back to the spawn room is ignored.
			Assert.Equal(RoomAt(2, 2), Hero.GetCurrentRoom());
			Assert.NotEqual(spawn, Hero.GetCurrentRoom());
		}
	}

	[Fact]
	public void APowerCorePickupCancelledOnceIsPickedUpAgain ()
	{
		using (Session s = new Session(before: Session.Level(0, 4)))
		{
			List<bool> pickups = new List<bool>();
			GameEvents.ItemPickupEventHandler record = (id, type, canceled) => pickups.Add(canceled);
			GameEvents.itemPickupEvent += record;
			s.Do("wait 3");
			ItemPickup core = Object.FindObjectOfType<ItemPickup>();
			for (int i = 0; i < 3; i++)
			{
				// The same trigger is fired three times for the one core. The recorded cancel
				// flags show pick-up, cancel, then pick-up again.
				GameEvents.ProximityTriggerEvent(ItemData.Type.PowerCore, core.Id, core.UniqueId);
			}
			GameEvents.itemPickupEvent -= record;
			Assert.Equal(new[] { false, true, false }, pickups.ToArray());
		}
	}

	[Fact]
	public void LeversSwitchesAndPowerCoresOpenTheWay ()
	{
		// Level 2 a lever and doors, 3 a lever and energy fields, 4 a switch and teleporters, 5 a
		// power core: the exit is out of reach until the mechanism on the way is used.
		int[][] cases = {
			new[] { 1, 1, 1, 2, 1 },
			new[] { 2, 1, 1, 2, 1 },
			new[] { 3, 1, 1, 1, 0 },
			new[] { 4, 2, 1, -1, -1 }
		};
		// c[0] is the level index, (c[1], c[2]) the mechanism's room, and (c[3], c[4]) a room
		// tried before and after it, where -1 skips that step. For index 1, tapping (2, 1) first
		// does not reach the exit, then (1, 1) works the lever, then (2, 1) again leads on.
		foreach (int[] c in cases)
		{
			using (Session s = new Session(before: Session.Level(0, c[0])))
			{
				s.Do("wait 3");
				Room exit = Session.Rooms.GetRoomWithItem(ItemData.Type.Exit);
				if (c[3] >= 0)
				{
					s.TapRoom(c[3], c[4]);
					s.Do("wait 3");
					Assert.NotEqual(exit, Hero.GetCurrentRoom());
				}
				s.TapRoom(c[1], c[2]);
				s.Do("wait 4");
				if (c[3] >= 0)
				{
					s.TapRoom(c[3], c[4]);
				}
				s.Do("wait 16");
				// Indices count from 0 while the screen counts from 1, so index 1 shows as 1-2.
				Assert.Equal("text CurrentLevel: 1-" + (c[0] + 1), s.Screen.Find(line => line.StartsWith("text CurrentLevel")));
			}
		}
	}

	[Fact]
	public void ATapSkipsTheExitAnimation ()
	{
		using (Session s = new Session(before: RowLevel))
		{
			s.Do("wait 3");
			ToExit(s);
			// A tap at 1.4 seconds into the exit sequence ends it, and the character is gone.
			// Without the tap, the character is still there at 2.4 seconds.
			s.Do("wait 1.4", "tap 10 10", "wait 1");
			Assert.Null(Hero);
		}
		using (Session s = new Session(before: RowLevel))
		{
			s.Do("wait 3");
			ToExit(s);
			s.Do("wait 2.4");
			Assert.NotNull(Hero);
		}
	}

	[Fact]
	public void ATapSkipsTheCubeThrow ()
	{
		using (Session s = new Session(before: Session.Level(0, 4)))
		{
			s.Do("wait 3");
			s.TapRoom(2, 1);
			s.Do("wait 1.5", "tap 10 10", "wait 0.2");
			// Tapping the core's room starts the throw. A tap at 1.5 seconds skips it, and the
			// exit is active 0.2 seconds later.
			Assert.True(Object.FindObjectOfType<ItemExit>().isActivated);
		}
	}

	[Fact]
	public void ReachingTheExitShowsTheStarsEarnedAndKeepsProgress ()
	{
		using (Session s = new Session(before: RowLevel))
		{
			s.Do("wait 3");
			// Three slides and two steps: 5 moves, on the second threshold, earn two stars.
			s.Slide(1, 2, -1, 0);
			s.Do("wait 1");
			s.Slide(1, 2, -1, 0);
			s.Do("wait 1");
			s.Slide(1, 2, 1, 0);
			s.Do("wait 1");
			s.TapRoom(2, 2);
			s.Do("wait 12");
			Assert.Contains("text CurrentLevel: 1-6", s.Screen);
			// On the result screen, the camera has moved back past z = -1.
			Assert.True(Camera.main.transform.position.z < -1);
			BigStarDisplay[] stars = Object.FindObjectsOfType<BigStarDisplay>();
			Assert.Equal(2, System.Array.FindAll(stars, star => star.fullStarImage.gameObject.activeSelf).Length);
			// Restart reloads PlayerPrefs from the same folder, so the checks after it read what
			// was written to disk. The only entry is this level's 2 stars.
			s.Restart();
			Assert.True(PlayerPrefsManager.instance.IsLevelCleared(0, 5));
			Assert.Equal(new[] { 2 }, PlayerPrefsManager.instance.GetStarList());
		}
	}

	[Fact]
	public void ResultScreenGoesToTheNextLevelRetriesOrLeaves ()
	{
		using (Session s = new Session(before: RowLevel))
		{
			s.Do("wait 3");
			ToExit(s);
			// Retry reloads Level06, and Next then opens Level07.
			s.Do("wait 12", "click RetryButton", "wait 3");
			Assert.Contains("text LevelName: Levels/Chapter1/Level06", s.Screen);
			ToExit(s);
			s.Do("wait 12", "click NextButton", "wait 3");
			Assert.Contains("text LevelName: Levels/Chapter1/Level07", s.Screen);
			// Level 7 is solved by sliding column 0 up one cell and tapping the exit at (0, 2).
			// Escape on its result screen returns to MainMenu.
			s.Slide(0, 0, 0, 1);
			s.Do("wait 1");
			s.TapRoom(0, 2);
			s.Do("wait 12", "key Escape", "wait 3");
			Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		}
	}

	[Fact]
	public void TheFifteenthLevelLeadsToTheChapterCutscene ()
	{
		using (Session s = new Session(before: Session.Level(0, 14)))
		{
			// Old reports are cleared, so the assertion sees only what this level reports.
			Social.reported.Clear();
			s.Do("wait 3");
			s.Slide(2, 0, 0, 1);
			s.Do("wait 1");
			s.TapRoom(2, 2);
			s.Do("wait 12");
			Assert.Equal(100.0, Social.reported[GPGSWSIds.achievement_complete_chapter_1]);
			s.Do("click NextButton", "wait 3");
			// Next after the fifteenth level plays the chapter cutscene and then returns to
			// MainMenu.
			Assert.Contains("Cutscene_1.mp4", Handheld.moviesPlayed);
			Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		}
	}

	[Fact]
	public void AfterTheChapterEndAnEarlierLevelsNextGoesToTheLevelAfterIt ()
	{
		using (Session s = new Session(before: Session.Level(0, 14)))
		{
			s.Do("wait 3");
			s.Slide(2, 0, 0, 1);
			s.Do("wait 1");
			s.TapRoom(2, 2);
			// Retry, then PreviousLevelButton opens level 14, which the slide and tap below solve.
			s.Do("wait 12", "click RetryButton", "wait 3", "click PreviousLevelButton", "wait 3");
			s.Slide(1, 1, -1, 0);
			s.Do("wait 1");
			s.TapRoom(2, 1);
			s.Do("wait 12", "click NextButton", "wait 3");
			// Next from level 14 goes to level 15, not back to the cutscene.
			Assert.Contains("text LevelName: Levels/Chapter1/Level15", s.Screen);
		}
	}

	[Fact]
	public void HintsPlayTheRecordedSolutionAndRollBackAWrongMove ()
	{
		using (Session s = new Session(before: RowLevel))
		{
			s.Do("wait 3", "click HintButton", "wait 1");
			Assert.Equal(UIEvents.UIState.hintShowing, Defines.uiState);
			// The hint shows its swipe icon for the recorded slide.
			Assert.True(Object.FindObjectOfType<HintSwipeIcon>() != null);
			Room corridor = RoomAt(2, 1);
			// A slide against the hint is rolled back, and the corridor stays at (2, 1).
			s.Slide(1, 1, 1, 0);
			s.Do("wait 2");
			Assert.Equal(new RoomPos(2, 1), corridor.Position);
			s.Slide(1, 2, -1, 0);
			s.Do("wait 1");
			// After the slide the hint expects, it shows a click icon on the exit.
			Assert.True(Object.FindObjectOfType<HintClickIcon>() != null);
			s.TapRoom(2, 2);
			s.Do("wait 12");
			Assert.Contains("text CurrentLevel: 1-6", s.Screen);
		}
	}

	[Fact]
	public void EscapeClosesThePauseMenu ()
	{
		using (Session s = new Session(before: RowLevel))
		{
			s.Do("wait 3", "click PauseButton", "wait 1", "key Escape", "wait 1");
			// Escape resumes time and brings back the pause button.
			Assert.Equal(1, Time.timeScale);
			Assert.Contains("button PauseButton", s.Screen);
		}
	}
}
