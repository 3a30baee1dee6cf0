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
			float f = (float)index * 1f;
			// Turns a quarter turn per index into degrees in [0, 360): index 1 gives f2 = -0.25,
			// floor -1, so 270; index 4 wraps back to 0.
			float f2 = (0f - f) * 1f / 4f;
			float num = 360f * (f2 - Mathf.Floor(f2));
			rotationOffset = num;
			base.transform.name = "PillarPart_" + index;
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
			// Sides are picked lazily here because front and back must exist before stars can be
			// set on them.
			if (front == null && back == null)
			{
				SetupSides();
			}
			front.SetStars(starCount);
			back.SetStars(starCount);
			// Odd indices start at the front's second segment list so alternating parts line up
			// with the rotated sides.
			int num = index % 2;
			// Four lists of five segments each fill the 20 slots; the walk wraps to the first list
			// when it runs past the last.
			SegmentSide.SegmentData[][] array = new SegmentSide.SegmentData[4][]
			{
				front.GetFirstSegmentPositions(),
				front.GetSecondSegmentPositions(),
				back.GetFirstSegmentPositions(),
				back.GetSecondSegmentPositions()
			};
			int num2 = 0;
			for (int i = 0; i < 20; i++)
			{
				segmentPositions[i] = array[num][num2];
				num2++;
				if (num2 >= array[num].Length)
				{
					num2 = 0;
					num++;
					if (num >= array.Length)
					{
						num = 0;
					}
				}
			}
			// The lowest part has nothing beneath it to share plates with.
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
		TR = base.transform;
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

	/// <summary>
	/// A click counts only if the press began on this part and no navigation move or UI interaction
	/// happened in between.
	/// </summary>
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

	/// <summary>
	/// Keeps only the side at index % count as front and the one six steps further as back; every
	/// other side object is destroyed, so this must run once, before any star or material call.
	/// </summary>
	public void SetupSides()
	{
		int num = sides.Length;
		int num2 = index % num;
		int num3 = (index + 6) % num;
		// Odd parts are turned 90 degrees more than even ones, giving 90 or 180, and the back
		// faces the opposite way.
		float f = 90f + 90f * (float)(index % 2);
		for (int i = 0; i < num; i++)
		{
			PillarPartSide pillarPartSide = sides[i];
			if (i == num2)
			{
				front = pillarPartSide;
			}
			else if (i == num3)
			{
				back = pillarPartSide;
			}
			else
			{
				Object.Destroy(pillarPartSide.gameObject);
			}
		}
		front.SetRotation(f);
		back.SetRotation(f + 180f);
		// The back side's UVs sit half a texture further across, and odd parts shift another 0.75,
		// so neighbouring faces don't repeat the texture.
		float hOffset = ((index % 2 != 0) ? 0.75f : 0f);
		front.SetIndex(index, hOffset);
		back.SetIndex(index, 0.5f + hOffset);
	}

	/// <summary>
	/// Stars = 0 first so the sides exist and segment data is filled before they are destroyed and
	/// replaced by the next-level prefab.
	/// </summary>
	public void SetIsNextLevel(bool showTopPlate = false)
	{
		Stars = 0;
		Object.Destroy(front.gameObject);
		Object.Destroy(back.gameObject);
		GameObject gameObject = Object.Instantiate(nextLevelPrefab);
		Transform transform = gameObject.transform;
		transform.parent = base.transform;
		transform.localPosition = Vector3.zero;
		transform.localEulerAngles = Vector3.zero;
		transform.localScale = Vector3.one;
		if (showTopPlate)
		{
			NewLevelPart component = gameObject.GetComponent<NewLevelPart>();
			component.ShowTopPlate(showTopPlate);
		}
		RemoveTopPlates();
		BoxCollider component2 = GetComponent<BoxCollider>();
		Vector3 size = component2.size;
		Vector3 center = component2.center;
		// The collider grows to cover the rest of the chapter: indexInChapter 5 gives height 10,
		// centred at 4.5 so its base stays at -0.5.
		size.y = 15 - indexInChapter;
		component2.size = size;
		center.y = (float)(15 - indexInChapter) * 0.5f - 0.5f;
		component2.center = center;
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

	/// <summary>
	/// Where two stacked parts both have plates on the same slot, this part's bottom and the
	/// previous part's top are removed so only one plate remains between them.
	/// </summary>
	public void ClearUnusedSegments(SegmentSide.SegmentData[] prevPartSegments)
	{
		for (int i = 0; i < 20; i++)
		{
			if (prevPartSegments[i].haveObjects && segmentPositions[i].haveObjects)
			{
				if (segmentPositions[i].bottom != null)
				{
					Object.Destroy(segmentPositions[i].bottom);
				}
				if (prevPartSegments[i].top != null)
				{
					Object.Destroy(prevPartSegments[i].top);
				}
			}
		}
	}
}
