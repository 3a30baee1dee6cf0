// Makes the shipped level data with the game's own LevelData, LevelManifestData, ReplayData and
// FileManager: `dotnet run --project start -- --make-levels src/Resources`. Each level is written
// from a small text plan, one line per row from the top, one word per room. In the part before a
// colon, l, r, t and b open that wall and L, R, T and B make it a door (an energy field when the
// word starts with ~); after the colon, S is the spawn point, E the exit, B a lever, P a power
// core, T a teleporter and W the teleporter switch; x is a closed room. Its replay is the solution
// as the game records it: the row or column wraps, and the rooms the character is sent to.
using System.Collections.Generic;

public static class LevelMaker
{
	public class Level
	{
		public string[] plan;
		// The first star threshold: the fewest moves the level needs, unless set looser.
		public int best;
		public List<ReplayMoveBase> solution = new List<ReplayMoveBase>();

		public Level Walk (int col, int row)
		{
			solution.Add(new ReplayCharacterMoveData { toCol = col, toRow = row });
			return this;
		}

		public Level Slide (bool row, int line, InputManager.Direction direction)
		{
			solution.Add(new ReplayRoomMoveData { row = row ? line : -1, col = row ? -1 : line, direction = direction });
			return this;
		}
	}

	/// <summary>A level of the campaign, chapter and level from 0.</summary>
	public static Level Plan (int chapter, int level)
	{
		int index = chapter * Defines.levelsPerChapters + level;
		switch (index)
		{
			case 0:
				// The first level is solved by walking: the corridor already joins spawn and exit.
				return new Level { plan = new[] { "x x x", "r:S lr l:E", "x x x" }, best = 2 }.Walk(2, 1);
			case 1:
				// A lever opens the doors on the way to the exit.
				return new Level { plan = new[] { "x x x", "r:S lR:B L:E", "x x x" }, best = 2 }.Walk(1, 1).Walk(2, 1);
			case 2:
				// The same with energy fields; its first threshold is one move loose, so the best
				// solution beats it (which the debug build reports to the tracking server).
				return new Level { plan = new[] { "x x x", "r:S ~lR:B ~L:E", "x x x" }, best = 3 }.Walk(1, 1).Walk(2, 1);
			case 3:
				// The switch powers the teleporters; the lower one leads to the exit.
				return new Level { plan = new[] { "x x x", "r:S lr:W l:T", "r:T l:E x" }, best = 4 }.Walk(1, 1).Walk(1, 0);
			case 4:
				// The exit opens once the power core on the way has been carried into it.
				return new Level { plan = new[] { "x x x", "r:S lr:P l:E", "x x x" }, best = 2 }.Walk(2, 1);
		}
		int line = index % 3;
		bool rowSlide = index % 2 == 1;
		// Spawn, corridor and exit in their solved order, then turned one cell out of place.
		string[] cells = rowSlide ? new[] { "r:S", "lr", "l:E" } : new[] { "t:S", "tb", "b:E" };
		int shift = index % 4 < 2 ? 1 : 2;
		string[,] grid = new string[3, 3];
		for (int row = 0; row < 3; row++)
		{
			for (int col = 0; col < 3; col++)
			{
				grid[row, col] = "x";
			}
		}
		for (int i = 0; i < 3; i++)
		{
			int moved = (i + shift) % 3;
			if (rowSlide)
			{
				grid[line, moved] = cells[i];
			}
			else
			{
				grid[moved, line] = cells[i];
			}
		}
		Level made = new Level { plan = new string[3], best = 3 };
		for (int row = 0; row < 3; row++)
		{
			made.plan[2 - row] = grid[row, 0] + " " + grid[row, 1] + " " + grid[row, 2];
		}
		// One cell back into order: shifted by one it goes back left (or down), by two on right (or up).
		InputManager.Direction back = rowSlide
			? (shift == 1 ? InputManager.Direction.Left : InputManager.Direction.Right)
			: (shift == 1 ? InputManager.Direction.Down : InputManager.Direction.Up);
		made.Slide(rowSlide, line, back);
		return rowSlide ? made.Walk(2, line) : made.Walk(line, 2);
	}

	public static LevelData Build (string name, string[] plan, int[] stars)
	{
		int height = plan.Length;
		int width = plan[0].Split(' ').Length;
		LevelData level = new LevelData { id = name, name = name, width = width, height = height, stars = stars, version = 0.5f };
		level.roomData = new ArrayMap<RoomData>(width, height);
		for (int line = 0; line < height; line++)
		{
			string[] words = plan[line].Split(' ');
			int row = height - 1 - line;
			for (int col = 0; col < width; col++)
			{
				level.roomData[col, row] = Room(words[col], col, row);
			}
		}
		return level;
	}

	static readonly Dictionary<char, ItemData.Type> items = new Dictionary<char, ItemData.Type> {
		{ 'S', ItemData.Type.SpawnPoint }, { 'E', ItemData.Type.Exit }, { 'B', ItemData.Type.Button },
		{ 'P', ItemData.Type.PowerCore }, { 'T', ItemData.Type.Teleporter }, { 'W', ItemData.Type.PortalButton }
	};

	static RoomData Room (string word, int col, int row)
	{
		RoomData room = new RoomData { pos = new RoomPos(col, row) };
		string[] parts = word.Split(':');
		WallData.Type closed = parts[0].StartsWith("~") ? WallData.Type.EnergyField : WallData.Type.Door;
		foreach (char c in parts[0])
		{
			char side = char.ToLower(c);
			WallData wall = side == 'l' ? room.leftWallData : side == 'r' ? room.rightWallData : side == 't' ? room.topWallData : side == 'b' ? room.bottomWallData : null;
			if (wall != null)
			{
				wall.type = char.IsUpper(c) ? closed : WallData.Type.Opening;
			}
		}
		if (parts.Length > 1)
		{
			foreach (char c in parts[1])
			{
				room.itemData.Add(new ItemData { type = items[c] });
			}
		}
		return room;
	}

	/// <summary>Writes every level of the campaign, its replay, and the manifest that lists them.</summary>
	public static void Make (string folder)
	{
		List<LevelManifestData.ChapterInfo> chapters = new List<LevelManifestData.ChapterInfo>();
		for (int c = 0; c < Defines.totalChapters; c++)
		{
			string chapterName = "Chapter" + (c + 1);
			LevelManifestData.LevelInfo[] levels = new LevelManifestData.LevelInfo[Defines.levelsPerChapters];
			for (int l = 0; l < levels.Length; l++)
			{
				string levelName = "Level" + (l + 1).ToString("00");
				string path = "Levels/" + chapterName + "/" + levelName;
				Level level = Plan(c, l);
				FileManager.SaveFile(folder + "/" + path + ".bytes", (DataBase)Build(levelName, level.plan, new[] { level.best, level.best + 2, level.best + 4 }));
				ReplayData replay = new ReplayData { replayData = level.solution, version = 0.5f };
				FileManager.SaveFile(folder + "/" + path.Replace("Levels", "Replays") + "_replay.bytes", (DataBase)replay);
				levels[l] = new LevelManifestData.LevelInfo(levelName, path);
			}
			chapters.Add(new LevelManifestData.ChapterInfo(chapterName, "Levels/" + chapterName, levels));
		}
		LevelManifestData manifest = new LevelManifestData { chapters = chapters.ToArray(), version = 0.5f };
		FileManager.SaveFile(folder + "/Levels/manifest.bytes", manifest);
	}
}
