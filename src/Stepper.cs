/*
 * Numeric up/down control with tap and press-and-hold buttons. A press starts a coroutine that
 * waits 0.5 s, then steps and reschedules itself every tickInterval until release; a release
 * before the first tick gives one step. Each step clamps to minValue..maxValue, shows the value
 * rounded to valueDecimals and sends the unrounded value through stepperEvent. While disabled, the
 * label shows "-" and input is ignored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class FloatStepperEvent : UnityEngine.Events.UnityEvent<float>
{
}

public class Stepper : MonoBehaviour 
{
	public bool stepperEnabled = true;

	public float currentValue;

	public float increments = 1f;
	public float minValue;
	public float maxValue = 10f;

	public float tickInterval = 0.1f;
	public int valueDecimals = 2;

	public string header;
	public Text HeaderLabel;
	public Text valueLabel;


	public FloatStepperEvent stepperEvent;


	/// <summary>
	/// Holds the most recently started tick coroutine, since each tick replaces it with its
	/// successor.
	/// </summary>
	private Coroutine waitRoutine;

	private bool ticked;
	/// <summary>
	/// True only between a start and its stop, so a stop without a matching start does nothing.
	/// </summary>
	private bool mouseDowned;

	void Start ()
	{
		SetValue(currentValue);
		SetHeader(header);
		SetEnabled(stepperEnabled);
	}

	#region Public methods

	public void SetValue (float value)
	{
		// Stored even when disabled, so enabling later shows it; it is neither clamped nor rounded
		// here.
		currentValue = value;
		if (!stepperEnabled)
		{
			return;
		}

		valueLabel.text = currentValue.ToString();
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
			SetValue(currentValue);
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

		// No tick happened during the hold, so the release counts as a tap and makes the single
		// step.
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

        waitRoutine = StartCoroutine( TickIncrement(tickInterval) );
	}


	public void Increment ()
	{
		if (!stepperEnabled)
		{
			return;
		}

		currentValue += increments;
		// With maxValue 10, 9.5 plus 1 gives 10.5, which is clamped to 10.
		if (currentValue > maxValue)
		{
			currentValue = maxValue;
		}
		// Rounding hides float drift: three 0.1 steps from 0 may give 0.3000001, which shows as
		// 0.3 with valueDecimals 2.
		valueLabel.text = ((float)System.Math.Round(currentValue, valueDecimals)).ToString();

		if (stepperEvent != null)
		{
			stepperEvent.Invoke(currentValue);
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

		waitRoutine = StartCoroutine( TickDecrement(tickInterval) );
	}

	public void Decrement ()
	{
		if (!stepperEnabled)
		{
			return;
		}

		currentValue -= increments;
		if (currentValue < minValue)
		{
			currentValue = minValue;
		}
		valueLabel.text = ((float)System.Math.Round(currentValue, valueDecimals)).ToString();

		if (stepperEvent != null)
		{
			stepperEvent.Invoke(currentValue);
		}
	}

	#endregion
}
