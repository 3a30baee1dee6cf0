/*
 * Up/down control that steps through the strings in texts by index. It uses the same tap and
 * press-and-hold handling as the numeric stepper: 0.5 s before the first repeat, then one step
 * every tickInterval, and one step on a quick release. Each step clamps the index to
 * 0..texts.Length-1, shows that string and sends both index and string through stepperEvent. While
 * disabled, the label shows "-".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class TextStepperEvent : UnityEngine.Events.UnityEvent<int, string>
{
}

public class TextStepper : MonoBehaviour 
{
	public bool stepperEnabled = true;

	public float tickInterval = 0.1f;


	public int currentIndex;
	public string[] texts;
	public string header;
	public Text HeaderLabel;
	public Text valueLabel;


	public TextStepperEvent stepperEvent;
	

	/// <summary>
	/// Step size and bounds are fixed, and Start replaces maxValue with the last index of texts.
	/// </summary>
	private int increments = 1;
	private int maxValue = 10;
	private int minValue;

	private Coroutine waitRoutine;

	private bool ticked;
	private bool mouseDowned;

	void Start ()
	{
		maxValue = texts.Length - 1;
		SetIndex(currentIndex);
		SetHeader(header);
		SetEnabled(stepperEnabled);
	}

	#region Public methods

	public void SetText (string text)
	{
		// Selects a string by value; text that is not in texts leaves the index unchanged.
		int testIndex = System.Array.IndexOf(texts, text);
		if (testIndex < 0)
		{
			return;
		}

		currentIndex = testIndex;
		if (!stepperEnabled)
		{
			return;
		}

		valueLabel.text = texts[currentIndex];
	}
	
	public void SetIndex (int idx)
	{
		// Stored even when disabled, so enabling shows it again; the index is not clamped here, so
		// it must lie within texts.
		currentIndex = idx;
		if (!stepperEnabled)
		{
			return;
		}

		valueLabel.text = texts[currentIndex];
	}

	public void SetHeader (string headerText)
	{
		HeaderLabel.text = headerText;
	}

	public void SetEnabled (bool isEnabled)
	{
		stepperEnabled = isEnabled;

		if (!stepperEnabled)
		{
			valueLabel.text = "-";
			// A held button stops repeating, as its release is not taken while disabled.
			if (waitRoutine != null)
			{
				StopCoroutine(waitRoutine);
			}
			mouseDowned = false;
		}
		else
		{
			SetIndex(currentIndex);
		}
	}

	#endregion


	#region Input methods

	// Increment Button Functionality
	public void StartIncrement()
	{
		if (!stepperEnabled)
		{
			return;
		}

		mouseDowned = true;
		ticked = false;

		// Wait a bit to see if change the trigger repeat delay
		waitRoutine = StartCoroutine(TickIncrement(0.5f));
	}

	public void StopIncrement()
	{
		if (!stepperEnabled || !mouseDowned)
		{
			return;
		}

		if (waitRoutine != null)
		{
			StopCoroutine(waitRoutine);
		}

		// No repeat tick fired before release, so the release counts as a tap and steps once.
		if (!ticked)
		{
			Increment();
		}
		mouseDowned = false;
	}

	IEnumerator TickIncrement(float delay)
	{
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(delay));
		ticked = true;

		Increment();
		
		// Replacing waitRoutine keeps the running repeat reachable by the Stop methods.
		waitRoutine = StartCoroutine(TickIncrement(tickInterval));
	}

	public void Increment ()
	{
		if (!stepperEnabled)
		{
			return;
		}

		currentIndex += increments;
		// With texts {"Low","Mid","High"}, incrementing at index 2 gives 3, which is clamped to 2,
		// so "High" stays shown.
		if (currentIndex > maxValue)
		{
			currentIndex = maxValue;
		}
		valueLabel.text = texts[currentIndex];

		if (stepperEvent != null)
		{
			stepperEvent.Invoke(currentIndex, texts[currentIndex]);
		}
	}

	// Decrement Button Functionality
	public void StartDecrement()
	{
		if (!stepperEnabled)
		{
			return;
		}

		mouseDowned = true;
		ticked = false;
		// Wait a bit to see if change the trigger repeat delay
		waitRoutine = StartCoroutine(TickDecrement(0.5f));
	}

	public void StopDecrement()
	{
		if (!stepperEnabled || !mouseDowned)
		{
			return;
		}

		if (waitRoutine != null)
		{
			StopCoroutine(waitRoutine);
		}

		if (!ticked)
		{
			Decrement();
		}
		mouseDowned = false;
	}

	IEnumerator TickDecrement(float delay)
	{
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(delay));
		ticked = true;

		Decrement();

		waitRoutine = StartCoroutine(TickDecrement(tickInterval));
	}

	public void Decrement ()
	{
		if (!stepperEnabled)
		{
			return;
		}

		currentIndex -= increments;
		// Decrementing at index 0 stays at 0.
		if (currentIndex < minValue)
		{
			currentIndex = minValue;
		}
		valueLabel.text = texts[currentIndex];

		if (stepperEvent != null)
		{
			stepperEvent.Invoke(currentIndex, texts[currentIndex]);
		}
	}

	#endregion
}
