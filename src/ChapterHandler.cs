/*
 * Swaps the background prefab and the audio chapter when a level load starts in a chapter other
 * than the one shown. LevelManager sets the tracker's chapter just before it raises Started, so
 * the comparison sees the new chapter.
 */
using UnityEngine;

public class ChapterHandler : MonoBehaviour
{
	/// <summary>
	/// Starts at -1 so the first Started event for chapter 0 or later differs and builds a
	/// background.
	/// </summary>
	public int currChapter = -1;

	public SoundManager soundManager;
	public GameObject[] backgroundPrefabs;
	public GameObject levelPackBackgroundPrefab;

	public Transform backgroundHolder;

	public LevelManager levelManager;

	private GameObject currBackground;

	private void OnEnable()
	{
		SystemEvents.levelLoadEvent += HandleLoadLevelEvent;
	}

	private void OnDisable()
	{
		SystemEvents.levelLoadEvent -= HandleLoadLevelEvent;
	}

	void Start () {
	}

	private void HandleLoadLevelEvent( SystemEvents.LevelLoadEventType type, string name )
	{
		if(type == SystemEvents.LevelLoadEventType.Started)
		{
			int chapter = TrackingManager.tracker.currChapter;
			if(chapter != currChapter) {
				currChapter = chapter;
				UpdateBackground();
				UpgradeAudio();
			}
		}
	}

	private void UpdateBackground()
	{
		int c = currChapter;
		// A chapter past the prefab array, or one with an empty slot, shows prefab 0. The real
		// index is restored below, so later comparisons and SetChapter still use it. For example,
		// chapter 5 with 4 prefabs shows prefab 0 while currChapter stays 5.
		if(currChapter >= backgroundPrefabs.Length || backgroundPrefabs[currChapter] == null)
			currChapter = 0;

		if(currBackground != null)
			Destroy(currBackground);

		Debug.Log("LevelPackManager.isDefaultLevels " + LevelPackManager.isDefaultLevels);
		
		// Custom level packs share one prefab, whatever the chapter.
		currBackground = Instantiate(LevelPackManager.isDefaultLevels ? backgroundPrefabs[currChapter] : levelPackBackgroundPrefab);
		Transform t = currBackground.transform;
		t.parent = backgroundHolder;
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;

		if(currChapter != c) {
			currChapter = c;
		}
	}

	public BGHolder GetCurrentBgHolder()
	{
		// Needs a background built by an earlier Started event. Until then currBackground is null.
		return currBackground.GetComponent<BGHolder>();
	}

	private void UpgradeAudio()
	{
		soundManager.SetChapter(currChapter);
	}
}
