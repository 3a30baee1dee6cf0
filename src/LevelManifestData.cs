/*
 * Serializable manifest of chapters; each chapter has a name, a path and its levels, and each
 * level has a name and a path. The version comes from DataBase.
 */
using UnityEngine;

[System.Serializable]
public class LevelManifestData : DataBase
{
	public ChapterInfo[] chapters;

	[System.Serializable]
	public struct ChapterInfo
	{
		public ChapterInfo(string name, string path, LevelInfo[] levels)
		{
			this.name = name;
			this.path = path;
			this.levels = levels;
		}

		public string name;
		public string path;
		public LevelInfo[] levels;
	}

	[System.Serializable]
	public struct LevelInfo
	{
		public LevelInfo(string name, string path)
		{
			this.name = name;
			this.path = path;
		}

		public string name;
		public string path;
	}
}
