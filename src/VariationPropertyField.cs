/*
 * Editor field that steps a variation index up or down within its min and max, updates the label
 * and reports each new value through the property's change callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class VariationPropertyField : PropertyFieldBase 
{
	public Text variationLabelLabel;
	private PropertyBase.VariationChangerProperty variationData;

	private void Start()
	{
	}

	public override void SetData(PropertyBase.PropertyData data)
	{
		// The cast expects a VariationChangerProperty; any other type throws InvalidCastException.
		variationData = (PropertyBase.VariationChangerProperty)data;
		UpdateLabel();
	}

	public void IncreaseId()
	{
		variationData.variation++;
		// The callback still fires when the value is clamped: at a max of 3, increasing leaves 3
		// and invokes the callback with 3.
		if (variationData.variation > variationData.max)
			variationData.variation = variationData.max;

		UpdateLabel();

		variationData.changeCallback.Invoke(variationData.variation);
	}
	public void DecreaseId()
	{
		variationData.variation--;
		if (variationData.variation < variationData.min)
			variationData.variation = variationData.min;

		UpdateLabel();

		variationData.changeCallback.Invoke(variationData.variation);
	}

	void UpdateLabel()
	{
		variationLabelLabel.text = "VARIATION: " + variationData.variation.ToString();
	}
}
