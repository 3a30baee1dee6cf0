/*
 * Debug menu that lists objects which can be switched on and off, with one row per object built
 * from rowPrefab. Init runs only while the debug menu is shown. The main list becomes the single
 * shared instance, clears itself on exit, level reset and next level, and then rebuilds its rows
 * from the inspector array objects. Other code adds rows through AddObject, and OnDestroy of the
 * main list removes its rows and handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

[System.Serializable]
public class ObjectEnableListEvent : UnityEvent<GameObject, bool>
{
}

public class ObjectEnableList : MonoBehaviour {
	public static bool	addingEnabled = true;

	public static ObjectEnableList instance;

	/// <summary>
	/// The target of one row: either a GameObject to activate or a callback. defaultValue holds the
	/// state used for callback rows, and each row updates it.
	/// </summary>
	[System.Serializable] public class ObjectEnableListObject
	{
		public enum ObjectEnableListObjectTypes
		{
			GameObject,
			Callback
		}

		public ObjectEnableListObjectTypes type;

		public GameObject gameObject;
		public ObjectEnableListEvent callback;

		public string label = string.Empty;
		public bool defaultValue = true;
	}


	public ObjectEnableListObject[] objects;

	private List<ObjectEnableListObject> currObjects = new List<ObjectEnableListObject>();

	public GameObject rowPrefab;

	private List<GameObject> rows = new List<GameObject>();

	private Transform tr;
	private RectTransform rt;

	private bool initialized;

	public bool isMainList = true;


	#region MonoBehaviour

	void Awake()
	{
		Init();
	}

	public void Init()
	{
		if (initialized || !Defines.showDebugMenu)
		{
			return;
		}

		initialized = true;

		if (isMainList)
		{
			GameEvents.exitReachedEvent += ClearList;
			SystemEvents.levelResetEvent += ClearList;
			SystemEvents.nextLevelEvent += ClearList;

			// A second main list destroys its own GameObject; its OnDestroy then unsubscribes the
			// handlers added just above.
			if (instance == null)
			{
				Debug.Log("Object enable list setting instance");
				instance = this;
			}
			else
			{
				Destroy(gameObject);
				return;
			}
		}

		tr = transform;
		rt = GetComponent<RectTransform>();

		if (addingEnabled)
		{
			CreateDefaultRows();
		}
	}

	void Start()
	{

	}

	#endregion MonoBehaviour

	private void CreateDefaultRows()
	{
		if (!addingEnabled)
		{
			return;
		}

		foreach (ObjectEnableListObject obj in objects)
		{
			currObjects.Add(obj);
			CreateRow(obj);
		}
	}


	private void CreateRow(ObjectEnableListObject obj)
	{
		GameObject rowObj = Instantiate(rowPrefab);
		Transform rowTr = rowObj.transform;
		rowTr.SetParent(tr, false);

		ObjectEnableRow row = rowTr.GetComponent<ObjectEnableRow>();
		row.selectedObject = obj;

		row.Init();

		rows.Add(rowObj);

		Vector2 size = rt.sizeDelta;
		// Each row is 120 high with 2 between rows, so three rows give 3*120 + 2*2 = 364.
		size.y = rows.Count * 120 + (rows.Count - 1) * 2;
		rt.sizeDelta = size;
	}


	#region Adding objects

	public void AddObject(GameObject obj)
	{
		if (!addingEnabled)
		{
			Debug.LogWarning("ObjectEnableList :: " + obj.name + " is trying to be added to the list even though adding is not enabled.");
			return;
		}

		// Rows added here are not stored in currObjects, so ClearList drops them and rebuilds only
		// the inspector rows.
		ObjectEnableListObject _obj = new ObjectEnableListObject();
		_obj.gameObject = obj;
		CreateRow(_obj);
	}

	public void AddObject(string label, GameObject obj)
	{
		if (!addingEnabled)
		{
			Debug.LogWarning("ObjectEnableList :: " + obj.name + " is trying to be added to the list even though adding is not enabled.");
			return;
		}

		ObjectEnableListObject _obj = new ObjectEnableListObject();
		_obj.gameObject = obj;
		_obj.label = label;
		CreateRow(_obj);
	}

	public void AddObject(string label, GameObject obj, ObjectEnableListEvent callback)
	{
		if (!addingEnabled)
		{
			Debug.LogWarning("ObjectEnableList :: " + obj.name + " is trying to be added to the list even though adding is not enabled.");
			return;
		}

		ObjectEnableListObject _obj = new ObjectEnableListObject();
		_obj.gameObject = obj;
		_obj.label = label;
		_obj.callback = callback;
		CreateRow(_obj);
	}


	///////////////////
	///   Recycling
	///////////////////
	public void ClearList()
	{
		currObjects.Clear();

		foreach (GameObject obj in rows)
		{
			Destroy(obj);
		}

		rows.Clear();

		// The rebuilt rows share the entries in objects, so they start from the last state each
		// row saved in defaultValue.
		CreateDefaultRows();
	}

	void OnDestroy()
	{
		if (isMainList)
		{
			WillBeDestroyed();
		}
	}

	public void WillBeDestroyed()
	{
		currObjects.Clear();

		foreach (GameObject obj in rows)
		{
			Destroy(obj);
		}

		rows.Clear();

		GameEvents.exitReachedEvent -= ClearList;

		SystemEvents.levelResetEvent -= ClearList;
		SystemEvents.nextLevelEvent -= ClearList;

		// Only the registered instance clears the static field, so a later list can register.
		if (instance == this)
			instance = null;
	}
	#endregion
}
