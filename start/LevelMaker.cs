// Makes the shipped level data with the game's own LevelData, LevelManifestData and FileManager:
// `dotnet run --project start -- --make-levels src/Resources`. Each level is written from a small
// text plan, one line per row from the top, one word per room: the letters l, r, t and b open that
// wall, and after a colon S is the spawn point and E the exit; x is a closed room.
using System.Collections.Generic;

public static class LevelMaker
{
	/// <summary>The plan of a level of the campaign: chapter and level from 0.</summary>
	public static string[] Plan (int chapter, int level)
	{
		int index = chapter * Defines.levelsPerChapters + level;
		if (index == 0)
		{
			// The first level is solved by walking: the corridor already joins spawn and exit.
			return new[] { "x x x", "r:S lr l:E", "x x x" };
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
		string[] plan = new string[3];
		for (int row = 0; row < 3; row++)
		{
			plan[2 - row] = grid[row, 0] + " " + grid[row, 1] + " " + grid[row, 2];
		}
		return plan;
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

	static RoomData Room (string word, int col, int row)
	{
		RoomData room = new RoomData { pos = new RoomPos(col, row) };
		string[] parts = word.Split(':');
		foreach (char c in parts[0])
		{
			WallData wall = c == 'l' ? room.leftWallData : c == 'r' ? room.rightWallData : c == 't' ? room.topWallData : c == 'b' ? room.bottomWallData : null;
			if (wall != null)
			{
				wall.type = WallData.Type.Opening;
			}
		}
		if (parts.Length > 1)
		{
			foreach (char c in parts[1])
			{
				room.itemData.Add(new ItemData { type = c == 'S' ? ItemData.Type.SpawnPoint : ItemData.Type.Exit });
			}
		}
		return room;
	}

	/// <summary>Writes every level of the campaign and the manifest that lists them.</summary>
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
				int best = c == 0 && l == 0 ? 2 : 3;
				FileManager.SaveFile(folder + "/" + path + ".bytes", (DataBase)Build(levelName, Plan(c, l), new[] { best, best + 2, best + 4 }));
				levels[l] = new LevelManifestData.LevelInfo(levelName, path);
			}
			chapters.Add(new LevelManifestData.ChapterInfo(chapterName, "Levels/" + chapterName, levels));
		}
		LevelManifestData manifest = new LevelManifestData { chapters = chapters.ToArray(), version = 0.5f };
		FileManager.SaveFile(folder + "/Levels/manifest.bytes", manifest);
	}
}
