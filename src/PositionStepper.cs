/*
 * Edits one float with plus and minus steps or by a horizontal mouse drag. It shows the value
 * after preText, rounded to three places, and reports each change through Listener together with
 * the stepper's ID.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

[System.Serializable]
public class PositionStepperEvent : UnityEvent<int, float> { }

public class PositionStepper : MonoBehaviour
{
	public string preText = string.Empty;
	public Text label;
	public int ID;
	public Color labelColor = Color.red;
	public float stepValue = 0.1f;
	public PositionStepperEvent Listener;

	private float value;
	private bool dragging;
	private float startDragPos;
	private float startValue;

	void Start()
	{
		label.color = labelColor;
	}

	void Update()
	{
		if(!dragging)
		{
			return;
		}

		if(Input.GetMouseButtonUp (0))
		{
			dragging = false;
			return;
		}

		// For example, with stepValue 0.1, moving 50 pixels right adds 0.1 * 5 = 0.5 to the value
		// held when the drag began.
		value = startValue + (stepValue * ((Input.mousePosition.x - startDragPos) * .1f));

		if(Listener != null)
		{
			Listener.Invoke(ID, value);
		}

		UpdateLabel();
	}

	/// <summary>
	/// Updates only the label without invoking Listener, so setting the value from data does not
	/// echo back.
	/// </summary>
	public void SetValue(float val)
	{
		value = val;
		UpdateLabel();
	}

	public void Increase()
	{
		value += stepValue;
		UpdateLabel();

		if(Listener != null)
		{
			Listener.Invoke(ID, value);
		}
	}

	public void Decrease()
	{
		value -= stepValue;
		UpdateLabel();

		if(Listener != null)
		{
			Listener.Invoke(ID, value);
		}
	}

	void UpdateLabel()
	{
		label.text = preText + (float)Math.Round(value, 3);
	}

	public void StartDrag()
	{
		startValue = value;
		startDragPos = Input.mousePosition.x;
		dragging = true;
	}

	public void StopDrag()
	{
		dragging = false;
	}
}
