/*
 * A lazily created singleton that loads the level manifest and answers chapter and level lookups
 * from it. Chapters and GetChapter reload the manifest first while needUpdate is set. Each reload
 * appends one extra chapter built from the .bytes files in the user level directory.
 * GetChapterAndLevelIndexes maps a level path back to chapter and level indexes.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ChapterManager
{
	public LevelManifestData levelManifest;
	/// <summary>
	/// Stays true if loading fails, so the next Chapters or GetChapter call tries the load again.
	/// </summary>
	private bool needUpdate = true;
	private static ChapterManager _instance;
	/// <summary>
	/// One-shot overrides that LevelManager.Start reads and resets to -1 to pick the first level it
	/// loads.
	/// </summary>
	public int overridenChapter = -1;       
	public int overridenLevel = -1;
	
	public static ChapterManager instance {
		get
		{
			if(_instance == null)
				_instance = new ChapterManager();
			return _instance;
		}
	}

	public int Chapters
	{
		get
		{
			if (needUpdate) {
				UpdateLevelManifest();
			}
			return levelManifest.chapters.Length;
		}
	}

	public int GetLevelCountInChapter(int index)
	{
		return GetChapter(index).levels.Length;
	}		
	
	public int GetLevelCountInChapter(LevelManifestData.ChapterInfo chapter)
	{
		return chapter.levels.Length;
	}

	public LevelManifestData.ChapterInfo GetChapter(int index)
	{
		if (needUpdate) {
			Debug.Log("No manifest is loaded, update it");
			UpdateLevelManifest();
		}
		
		//negative is offset
		if (index < 0) {
			// For example, with 5 chapters an index of -1 becomes 4, the last chapter.
			index = Chapters + index;
		}

		if (levelManifest.chapters == null || index >= Chapters) {
			Debug.LogError("No chapters found in manifest, did you remember to update it?");
		}
		if (levelManifest.chapters[index].levels == null) {
			Debug.LogError("No levels found in chapter " + index + ", did you remember to update it?");
		}
		return levelManifest.chapters[index];
	}
	
	public string GetLevelPath(int chapter, int index)
	{
		return GetLevelPath(GetChapter(chapter), index);
	}

	/// <summary>
	/// Builds chapterName/levelName from the names, not from the level's path field. An index past
	/// the end logs and returns null.
	/// </summary>
	public string GetLevelPath(LevelManifestData.ChapterInfo chapter, int index)
	{
		if (index >= chapter.levels.Length) {
			Debug.LogError("Tried to get level name from a level that doesn't exist in chapter " + chapter.name + ": " + index);
			return null;
		}
		return chapter.name + "/" + chapter.levels[index].name;
	}

	public struct ChapterAndLevelIdx
	{
		public string path;
		public int chapter;
		public int level;
	}

	public ChapterAndLevelIdx GetChapterAndLevelIndexes( string path )
	{
		// The extension is added to whichever side lacks it, so a/b and a/b.bytes compare as
		// equal.
		string pathExtension = ".bytes";
		if(path.Contains(".bytes"))
		{
			pathExtension = string.Empty;
		}

		ChapterAndLevelIdx toReturn = new ChapterAndLevelIdx();
		
		bool foundLevel = false;
		// Reads levelManifest directly without checking needUpdate, so a manifest must already be
		// loaded.
		int chapterCount = levelManifest.chapters.Length;
		for(int di = 0;di < chapterCount;++di)
		{
			int levelCount = levelManifest.chapters[di].levels.Length;
			for(int dii = 0;dii < levelCount;++dii)
			{
				LevelManifestData.LevelInfo li = levelManifest.chapters[di].levels[dii];
				string liPathExtension = ".bytes";
				if(li.path.Contains(".bytes"))
				{
					liPathExtension = string.Empty;
				}

				if(li.path + liPathExtension == path + pathExtension)
				{
					toReturn.chapter = di;
					toReturn.level = dii;
					toReturn.path = li.path;
					foundLevel = true;
					break;
				}
			}

			if(foundLevel) break;
		}

		// An unknown path falls back to chapter 0, level 0 instead of failing, which needs that
		// first chapter to hold a level.
		if(!foundLevel)
		{
			Debug.Log("Couldn't find level : " + path + " will use first level instead");
			toReturn.path = levelManifest.chapters[0].levels[0].path;
			toReturn.level = 0;
			toReturn.chapter = 0;
		}

		return toReturn;
	}

	public void UpdateLevelManifest()
	{
		levelManifest = null;
		// Reading from file each time replaces the user chapter appended before, so repeated calls
		// do not stack chapters.
		levelManifest = FileManager.LoadFile(ConfigurationManager.LevelDirectory + "manifest") as LevelManifestData;
		
		if (levelManifest == null) {
			Debug.LogError("Uh oh, couldn't find a level manifest");
			return;
		}
		
		UpdateCreatedChapters();
		needUpdate = false;
	}
	
	/// <summary>
	/// Appends the user levels as the last chapter, named after the directory. Returns without
	/// changes if the directory is missing or holds no .bytes files.
	/// </summary>
	private void UpdateCreatedChapters() {
		var directory = new DirectoryInfo(ConfigurationManager.UserCreatedLevelDirectory);
		if (!directory.Exists) {
			Debug.Log("No user created levels found in: " + ConfigurationManager.UserCreatedLevelDirectory);
			return;
		}
		var files = directory.GetFiles("*.bytes");
		if (files == null || files.Length <= 0) {
			Debug.Log("No user created levels found in: " + ConfigurationManager.UserCreatedLevelDirectory);
			return;
		}
		
		var levels = new List<LevelManifestData.LevelInfo>();
		for (var i = 0; i < files.Length; i++) {
			var file = files [i];
			// Replays are saved beside user levels as name_replay.bytes, so they are kept out of
			// the level list.
			if(file.Name.Contains("_replay"))
			{
				Debug.Log("Should ignore this level : " + file.Name);
			}
			else
			{
				// The name drops the extension (level1.bytes gives level1). The path is
				// directoryName/level1.bytes.
				LevelManifestData.LevelInfo newLevel = new LevelManifestData.LevelInfo(file.Name.Remove(file.Name.Length - file.Extension.Length), directory.Name + "/" + file.Name);
				levels.Add(newLevel);
			}
		}
		var tempChapter = new LevelManifestData.ChapterInfo(directory.Name, directory.Name, levels.ToArray());

		var newChapters = new LevelManifestData.ChapterInfo[levelManifest.chapters.Length + 1];
		for (var i = 0; i < newChapters.Length; i ++) {
			if (i == newChapters.Length - 1) {
				newChapters[i] = tempChapter;
			} else {
				newChapters[i] = levelManifest.chapters[i];
			}
		}
		levelManifest.chapters = newChapters;
	}
}
