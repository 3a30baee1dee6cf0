/*
 * Runs the new-level form. On enable it focuses the first field; Tab and Shift+Tab cycle focus
 * with wraparound, Return submits and Escape closes through the level editor. The change handlers
 * store the name and the parsed width and height, with -1 marking an unparsable number.
 * CreateLevel refocuses the first missing field instead of submitting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NewLevelPopup : MonoBehaviour
{
	public LevelEditor levelEditor;
	public Selectable[] fields;

	private int currSelected;
	private EventSystem system;
	private bool isShowing;

	private string newLevelName = string.Empty;
	private int newLevelWidth = -1;
	private int newLevelHeight = -1;

	void OnEnable()
	{
		if(system == null)
		{
			system = EventSystem.current; 
		}

		isShowing = true;
		SetSelected(0);
	}

	void OnDisable()
	{
		isShowing = false;
	}

	void Start()
	{
		system = EventSystem.current; 
	}

	void Update()
	{
		if(!isShowing)
		{
			return;
		}

		// Shift Tab
		bool shiftKeyDown = false;
		if(Input.GetKey(KeyCode.LeftShift))
		{
			shiftKeyDown = true;
		}
		if (Input.GetKeyDown (KeyCode.Tab))
		{

			if(shiftKeyDown == true)
			{
				SetSelected(currSelected - 1);
			}
			else
			{
				SetSelected(currSelected + 1 );
			}
		}

		// Return is read on key release and takes precedence over Escape in the same frame.
		if (Input.GetKeyUp (KeyCode.Return))
		{
			CreateLevel();
		}
		else if(Input.GetKeyUp (KeyCode.Escape))
		{
			CloseNewLevelPanel ();
		}
	}

	/// <summary>
	/// Wraps by one step only: with 3 fields, -1 becomes 2 and 3 becomes 0.
	/// </summary>
	void SetSelected(int idx)
	{
		currSelected = idx;
		if (currSelected < 0)
		{
			currSelected = fields.Length - 1;
		}
		else if (currSelected >= fields.Length)
		{
			currSelected = 0;
		}
		Selectable newSelectable = fields[currSelected];

		InputField input = newSelectable.GetComponent<InputField>();
		if (input != null) 
		{
			input.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(system));  //if it's an input field, also set the text caret
		}

		system.SetSelectedGameObject(newSelectable.gameObject, new BaseEventData(system));
	}

	public void OnLevelNameChange(string levelName)
	{
		newLevelName = levelName;
	}

	public void OnLevelWidthChange(string width)
	{
		// TryParse writes 0 on failure, so -1 is restored explicitly; a typed -1 therefore reads
		// the same as an unparsable entry.
		if(!int.TryParse(width, out newLevelWidth))
		{
			newLevelWidth = -1;
		}
	}

	public void OnLevelHeightChange(string height)
	{
		if(!int.TryParse(height, out newLevelHeight))
		{
			newLevelHeight = -1;
		}
	}

	public void CreateLevel()
	{
		if(newLevelName == string.Empty)
		{
			SetSelected(0);
			return;
		}

		if(newLevelWidth == -1)
		{
			SetSelected(1);
			return;
		}

		if(newLevelHeight == -1)
		{
			SetSelected(2);
			return;
		}

		CloseNewLevelPanel();
		levelEditor.CreateLevel(newLevelName, newLevelWidth, newLevelHeight);
	}

	public void CloseNewLevelPanel()
	{
		levelEditor.CloseNewLevelPanel();
	}
}
