/*
 * Shows one name row in the property panel: the name, a visibility toggle when the data carries a
 * scene object, and a remove button when it carries a removal callback. Toggling flips the
 * object's active state and swaps the icon; removing runs the callback and then has the level
 * editor clear the panel and recenter the camera.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class NamePropertyField : PropertyFieldBase
{
	public LevelEditor levelEditor;
	public Text nameLabel;
	public GameObject checkBox;
	public GameObject removeButton;
	public Image hideButtonIcon;
	public Sprite showIcon, hideIcon;

	private GameObject obj;
	private bool objectIncluded;
	private bool objectActive;
	private UnityEvent removeCallback;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	public override void SetData (PropertyBase.PropertyData data) 
	{
		// Data of any other property type throws InvalidCastException here.
		PropertyBase.NameProperty nameProp = (PropertyBase.NameProperty)data;

		nameLabel.text = nameProp.name;
		
		obj = nameProp.obj;
		removeCallback = nameProp.removeCallback;

		objectIncluded = obj != null;

		checkBox.SetActive(objectIncluded);
		if(objectIncluded)
		{
			SetObjectActive(obj.activeSelf);
		}

		removeButton.SetActive(removeCallback != null);
	}

	public void ToggleObjectActive()
	{
		if(!objectIncluded)
		{
			return;
		}
		
		objectActive = !objectActive;
		SetObjectActive(objectActive);
	}

	public void SetObjectActive(bool objActive)
	{
		objectActive = objActive;
		obj.SetActive(objectActive);
		hideButtonIcon.sprite = objectActive ? hideIcon : showIcon;
	}

	public void Remove()
	{
		if(removeCallback != null)
		{
			removeCallback.Invoke();
			levelEditor.ItemRemoved();
		}
	}
}
