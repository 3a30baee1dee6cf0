/*
 * Drives one stacked piece of a level pillar. Index sets its turn and name, Stars picks a front
 * and back side, sets their star look and collects 20 segment slots from them, and SetIsNextLevel
 * swaps the sides for a next-level prefab. Index must be set before Stars, because side choice,
 * rotation, UV offsets and slot order all read it. Releasing the mouse on its collider raises
 * LevelClickedEvent, but only while navigation is enabled and no navigation move or UI interaction
 * came after the press.
 */
using UnityEngine;

public class PillarPart : MonoBehaviour
{
	public PillarPartSide[] sides;

	public GameObject nextLevelPrefab;

	public Material nextLevelMaterial;

	public SegmentSide.SegmentData[] segmentPositions = new SegmentSide.SegmentData[20];

	private int index;

	private int starCount;

	private int indexInChapter;

	private int chapter;

	private PillarPartSide front;

	private PillarPartSide back;

	private bool mouseWasDown;

	private bool mouseEnabled;

	private Transform TR;

	private float rotationOffset;

	public float yPosition => TR.position.y;

	public float yRotation => rotationOffset;

	public int Index
	{
		get
		{
			return index;
		}
		set
		{
			index = value;
			// Turns a quarter turn per index into degrees in [0, 360): index 1 gives quarterTurns =
			// -0.25, floor -1, so 270; index 4 wraps back to 0.
			float quarterTurns = -index / 4f;
			rotationOffset = 360f * (quarterTurns - Mathf.Floor(quarterTurns));
			transform.name = "PillarPart_" + index;
		}
	}

	public int Stars
	{
		get
		{
			return starCount;
		}
		set
		{
			starCount = value;
			// Sides are picked on the first assignment only; later assignments reuse the same
			// front and back.
			if (front == null && back == null)
			{
				SetupSides();
			}
			front.SetStars(starCount);
			back.SetStars(starCount);
			// Slots are filled by walking the four lists in order, starting at list index % 2 and
			// wrapping. With five entries per list, index 1 takes front-second, back-first,
			// back-second and front-first, filling all 20 slots.
			int listIndex = index % 2;
			SegmentSide.SegmentData[][] segmentLists = new SegmentSide.SegmentData[4][]
			{
				front.GetFirstSegmentPositions(),
				front.GetSecondSegmentPositions(),
				back.GetFirstSegmentPositions(),
				back.GetSecondSegmentPositions()
			};
			int segmentIndex = 0;
			for (int i = 0; i < 20; i++)
			{
				segmentPositions[i] = segmentLists[listIndex][segmentIndex];
				segmentIndex++;
				if (segmentIndex >= segmentLists[listIndex].Length)
				{
					segmentIndex = 0;
					listIndex++;
					if (listIndex >= segmentLists.Length)
					{
						listIndex = 0;
					}
				}
			}
			// The lowest part, index 0, drops its bottom plates.
			if (index == 0)
			{
				RemoveBottomPlates();
			}
		}
	}

	private void OnEnable()
	{
		MainMenuEvents.navigationMovedEvent += NavigationMovedEvent;
		MainMenuEvents.navigationEnabledEvent += navigationEnabledEvent;
		MainMenuEvents.uiInteractionEvent += UiInteractionEvent;
	}

	private void OnDisable()
	{
		MainMenuEvents.navigationMovedEvent -= NavigationMovedEvent;
		MainMenuEvents.navigationEnabledEvent -= navigationEnabledEvent;
		MainMenuEvents.uiInteractionEvent -= UiInteractionEvent;
	}

	private void Awake()
	{
		TR = transform;
	}

	private void Start()
	{
	}

	private void UiInteractionEvent()
	{
		mouseWasDown = false;
	}

	private void navigationEnabledEvent(bool enabled)
	{
		mouseEnabled = enabled;
	}

	private void OnMouseDown()
	{
		mouseWasDown = true;
	}

	private void OnMouseUp()
	{
		if (mouseEnabled && mouseWasDown)
		{
			MainMenuEvents.LevelClickedEvent(index, indexInChapter, chapter);
		}
	}

	private void NavigationMovedEvent()
	{
		mouseWasDown = false;
	}

	public void SetIndexInChapter(int idx)
	{
		indexInChapter = idx;
	}

	public int GetIndexInChapter()
	{
		return indexInChapter;
	}

	public void SetChapter(int chptr)
	{
		chapter = chptr;
	}

	public int GetChapter()
	{
		return chapter;
	}

	public void SetupSides()
	{
		// Back sits six sides past front, so when sides.Length divides 6 both indices match and
		// back stays unset. With 12 sides and index 1, front is side 1 and back is side 7; every
		// other side is destroyed.
		int sideCount = sides.Length;
		int frontIndex = index % sideCount;
		int backIndex = (index + 6) % sideCount;
		float rotation = 90f + 90f * (index % 2);
		for (int i = 0; i < sideCount; i++)
		{
			PillarPartSide pillarPartSide = sides[i];
			if (i == frontIndex)
			{
				front = pillarPartSide;
			}
			else if (i == backIndex)
			{
				back = pillarPartSide;
			}
			else
			{
				Destroy(pillarPartSide.gameObject);
			}
		}
		front.SetRotation(rotation);
		back.SetRotation(rotation + 180f);
		// Odd parts shift UVs by 0.75, and the back adds 0.5 more, so odd parts get 0.75 and 1.25
		// while even parts get 0 and 0.5.
		float hOffset = ((index % 2 != 0) ? 0.75f : 0f);
		front.SetIndex(index, hOffset);
		back.SetIndex(index, 0.5f + hOffset);
	}

	public void SetIsNextLevel(bool showTopPlate = false)
	{
		// Setting Stars first runs SetupSides, so front and back exist before they are destroyed.
		Stars = 0;
		Destroy(front.gameObject);
		Destroy(back.gameObject);
		GameObject nextLevel = Instantiate(nextLevelPrefab);
		Transform nextLevelTR = nextLevel.transform;
		nextLevelTR.parent = transform;
		nextLevelTR.localPosition = Vector3.zero;
		nextLevelTR.localEulerAngles = Vector3.zero;
		nextLevelTR.localScale = Vector3.one;
		if (showTopPlate)
		{
			NewLevelPart newLevelPart = nextLevel.GetComponent<NewLevelPart>();
			newLevelPart.ShowTopPlate(showTopPlate);
		}
		RemoveTopPlates();
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		Vector3 size = boxCollider.size;
		Vector3 center = boxCollider.center;
		// The collider is stretched over the rest of the chapter while its bottom stays at local
		// -0.5: with levelsPerChapters 15 and indexInChapter 10, height is 5 and center is 2.
		size.y = Defines.levelsPerChapters - indexInChapter;
		boxCollider.size = size;
		center.y = (Defines.levelsPerChapters - indexInChapter) * 0.5f - 0.5f;
		boxCollider.center = center;
	}

	public void SetTopPlateMaterial(Material mat = null)
	{
		if (mat == null)
		{
			mat = nextLevelMaterial;
		}
		front.SetTopMaterial(mat);
		back.SetTopMaterial(mat);
	}

	public void SetMaterial(Material mat)
	{
		front.SetMaterial(mat);
		back.SetMaterial(mat);
	}

	public void RemoveTopPlates()
	{
		front.RemoveTopPlates();
		back.RemoveTopPlates();
	}

	public void RemoveBottomPlates()
	{
		front.RemoveBottomPlates();
		back.RemoveBottomPlates();
	}

	public void ClearUnusedSegments(SegmentSide.SegmentData[] prevPartSegments)
	{
		// Wherever both this part and the previous part have objects at a slot, this part's bottom
		// and the previous part's top are destroyed; prevPartSegments needs at least 20 entries.
		for (int i = 0; i < 20; i++)
		{
			if (prevPartSegments[i].haveObjects && segmentPositions[i].haveObjects)
			{
				if (segmentPositions[i].bottom != null)
				{
					Destroy(segmentPositions[i].bottom);
				}
				if (prevPartSegments[i].top != null)
				{
					Destroy(prevPartSegments[i].top);
				}
			}
		}
	}
}
