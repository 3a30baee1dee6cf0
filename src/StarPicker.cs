using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps star thresholds strictly increasing along a chain of linked pickers; a change pushes
/// neighbours so each stays above its previous and below its next.
/// </summary>
public class StarPicker : MonoBehaviour 
{
	public LevelEditor levelEditor;
	public StarPicker nextStarPicker;
	public StarPicker prevStarPicker;
	public Text valueField;
	public Text StarNumberField;
	public int starNumber;

	private int value;

	private void OnEnable()
	{
		value = TrackingManager.tracker.stars[starNumber];
		valueField.text = value.ToString();
	}

	private void Start()
	{
		StarNumberField.text = (starNumber + 1).ToString();
	}

	/// <summary>
	/// Raises this threshold to one above the previous star, e.g. previous 5 with value 5 gives 6,
	/// then passes the change on down the chain.
	/// </summary>
	public void PreviousStarUpdated(int prevStarValue)
	{
		if (prevStarValue >= value)
			value = prevStarValue + 1;

		UpdateValue();
		UpdateNextStar();
	}

	public void NextStarUpdated(int nextStarValue)
	{
		if (nextStarValue <= value)
			value = nextStarValue - 1;

		UpdateValue();
		UpdatePreviousStar();
	}

	public void IncreaseValue()
	{
		value++;
		UpdateValue();
		UpdateNextStar();
	}

	public void DecreaseValue()
	{
		value--;
		UpdateValue();
		UpdatePreviousStar();
	}

	void UpdateValue()
	{
		// Values are floored at the star's index (0 for the first star), so each star keeps room for
		// the ones below it; decreasing at the floor stays there and the editor is still notified.
		if (value < starNumber)
			value = starNumber;

		valueField.text = value.ToString();
		levelEditor.StarChanged(starNumber, value);
	}

	void UpdatePreviousStar()
	{
		if (prevStarPicker != null)
			prevStarPicker.NextStarUpdated(value);
	}

	void UpdateNextStar()
	{
		if (nextStarPicker != null)
			nextStarPicker.PreviousStarUpdated(value);
	}
}
