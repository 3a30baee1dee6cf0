/*
 * Base for property panel rows: keeps fieldHeight in step with the row's LayoutElement minimum
 * height, which PropertyPanel sums, and lets subclasses fill a row from property data.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropertyFieldBase : MonoBehaviour
{
	[System.NonSerialized] public float fieldHeight;

	protected LayoutElement layoutElement;
	
	void Awake()
	{
		if(layoutElement == null)
		{
			layoutElement = GetComponent<LayoutElement>();
		}
		
		fieldHeight = layoutElement.minHeight;
	}

	public void UpdateHeight(float height)
	{
		fieldHeight = height;

		if(layoutElement == null)
		{
			layoutElement = GetComponent<LayoutElement>();
		}

		layoutElement.minHeight = height;
	}

	public virtual void SetData(PropertyBase.PropertyData data)
	{ 
		// Do nothing
	}
}
