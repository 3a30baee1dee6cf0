/*
 * Shows one integer both as a mesh and as a text label; SetText changes only the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberRenderer : MonoBehaviour
{
	public NumberMesh numMesh;
	public Text label;

	private int currNumber;
	public int Number
	{
		get
		{
			return currNumber;
		}
		set
		{
			currNumber = value;
			numMesh.setNumber(value);
			label.text = value.ToString();
		}
	}

	public void SetText(string text)
	{
		label.text = text;
	}

	public void SetMaterial(Material mat)
	{
		numMesh.SetMaterial(mat);
	}
}
