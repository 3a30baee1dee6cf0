/*
 * A panel row whose height comes from the spacer data and is applied to both fieldHeight and its
 * layout element.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpacerField : PropertyFieldBase
{
	public override void SetData (PropertyBase.PropertyData data)
	{
		PropertyBase.SpacerProperty spacerProp = (PropertyBase.SpacerProperty)data;

		fieldHeight = spacerProp.height;

		UpdateHeight(fieldHeight);
	}
}
