/*
 * Builds the property panel's rows from a list of property data. Each entry's type picks a prefab,
 * which is instantiated under this transform, filled through its field's SetData and recorded as a
 * child. Row heights are summed, and the panel's height is set to that sum while its width is
 * kept. Hide destroys the rows and zeroes the sum, so it must run before each new SetProperties
 * call or rows and height accumulate.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropertyPanel : MonoBehaviour
{
	public LevelEditor levelEditor;
	public GameObject nameFieldPrefab;
	public GameObject idFieldPrefab;
	public GameObject infoFieldPrefab;
	public GameObject variationFieldPrefab;
	public GameObject CheckboxListFieldPrefab;
	public GameObject DetailListFieldPrefab;
	public GameObject PositionFieldPrefab;
	public GameObject spacerPrefab;

	/// <summary>
	/// Sum of the heights of all rows added since the last Hide.
	/// </summary>
	private float totalHeight;
	private RectTransform rectTrans;
	/// <summary>
	/// Every row instantiated since the last Hide, kept so Hide can destroy them.
	/// </summary>
	private List<GameObject> childs = new List<GameObject>();

	void Awake()
	{
		rectTrans = GetComponent<RectTransform>();
	}

	public void SetProperties(List<PropertyBase.PropertyData> data)
	{
		// An entry whose type matches none of these branches is skipped and adds no height.
		foreach(PropertyBase.PropertyData prop in data)
		{
			if(prop.type == PropertyBase.PropertyData.PropertyType.name)
			{
				AddNameField(prop);
			}
			else if(prop.type == PropertyBase.PropertyData.PropertyType.idChanger)
			{
				AddIdField(prop);
			}
			else if(prop.type == PropertyBase.PropertyData.PropertyType.information)
			{
				AddInfoField(prop);
			}
			else if(prop.type == PropertyBase.PropertyData.PropertyType.variationChanger)
			{
				AddVariationField(prop);
			}
			else if(prop.type == PropertyBase.PropertyData.PropertyType.checkBoxList)
			{
				AddCheckBoxListField(prop);
			}
			else if(prop.type == PropertyBase.PropertyData.PropertyType.detailList)
			{
				AddDetailListField(prop);
			}
			else if(prop.type == PropertyBase.PropertyData.PropertyType.position)
			{
				AddPositionField(prop);
			}
			else if(prop.type == PropertyBase.PropertyData.PropertyType.spacer)
			{
				AddSpacerField(prop);
			}
		}

		// For example, a 30-unit name row plus a 10-unit spacer gives a height of 40.
		rectTrans.sizeDelta = new Vector2(rectTrans.rect.width, totalHeight);
	}

	public void AddNameField(PropertyBase.PropertyData property)
	{
		GameObject obj = Instantiate(nameFieldPrefab);
		// SetParent keeps the world transform by default, so local scale and position are reset to
		// sit at this panel's origin at unit scale.
		obj.transform.SetParent(transform);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;

		NamePropertyField field = obj.GetComponent<NamePropertyField>();
		// Only name rows get the editor reference; their remove button calls ItemRemoved on it.
		field.levelEditor = levelEditor;
		field.SetData(property);

		// Read after SetData, so a row that changes its height in SetData, as a spacer does, adds
		// the new value.
		totalHeight += field.fieldHeight;

		childs.Add(obj);
	}

	public void AddIdField(PropertyBase.PropertyData property)
	{
		GameObject obj = Instantiate(idFieldPrefab);
		obj.transform.SetParent(transform);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;

		IDPropertyField field = obj.GetComponent<IDPropertyField>();
		field.SetData(property);

		totalHeight += field.fieldHeight;
		childs.Add(obj);
	}

	public void AddInfoField(PropertyBase.PropertyData property)
	{
		GameObject obj = Instantiate(infoFieldPrefab);
		obj.transform.SetParent(transform);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;

		InfoPropertyField field = obj.GetComponent<InfoPropertyField>();
		field.SetData(property);

		totalHeight += field.fieldHeight;
		childs.Add(obj);
	}

	public void AddVariationField(PropertyBase.PropertyData property)
	{
		GameObject obj = Instantiate(variationFieldPrefab);
		obj.transform.SetParent(transform);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;

		VariationPropertyField field = obj.GetComponent<VariationPropertyField>();
		field.SetData(property);

		totalHeight += field.fieldHeight;
		childs.Add(obj);
	}

	public void AddCheckBoxListField(PropertyBase.PropertyData property)
	{
		GameObject obj = Instantiate(CheckboxListFieldPrefab);
		obj.transform.SetParent(transform);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;

		CheckboxListField field = obj.GetComponent<CheckboxListField>();
		field.SetData(property);

		totalHeight += field.fieldHeight;
		childs.Add(obj);
	}

	public void AddDetailListField(PropertyBase.PropertyData property)
	{
		GameObject obj = Instantiate(DetailListFieldPrefab);
		obj.transform.SetParent(transform);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;

		DetailListField field = obj.GetComponent<DetailListField>();
		field.SetData(property);

		totalHeight += field.fieldHeight;
		childs.Add(obj);
	}

	public void AddPositionField(PropertyBase.PropertyData property)
	{
		GameObject obj = Instantiate(PositionFieldPrefab);
		obj.transform.SetParent(transform);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;

		PositionPropertyField field = obj.GetComponent<PositionPropertyField>();
		field.SetData(property);

		totalHeight += field.fieldHeight;
		childs.Add(obj);
	}

	public void AddSpacerField(PropertyBase.PropertyData property)
	{
		GameObject obj = Instantiate(spacerPrefab);
		obj.transform.SetParent(transform);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;

		SpacerField field = obj.GetComponent<SpacerField>();
		field.SetData(property);

		totalHeight += field.fieldHeight;
		childs.Add(obj);
	}

	public void Hide()
	{
		foreach(GameObject child in childs)
		{
			// Destroy takes effect at the end of the frame, so old rows remain in the hierarchy
			// until then.
			Destroy(child);
		}

		childs.Clear();

		totalHeight = 0f;
	}
}
