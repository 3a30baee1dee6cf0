/*
 * Shows a star as full or empty in a UI image and in two mesh objects. The isFull setter keeps all
 * three in step, and Start applies the inspector value.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarMesh : MonoBehaviour
{
	public Image starImage;
	public Sprite fullStar;
	public Sprite emptyStar;

	public GameObject fullStarMesh;
	public GameObject emptyStarMesh;
	public bool _isFull;

	private void Start()
	{
		isFull = _isFull;
	}

	public void SetMaterial(Material mat)
	{
		// Both meshes get the same material, whichever one is currently shown.
		fullStarMesh.GetComponent<Renderer>().material = mat;
		emptyStarMesh.GetComponent<Renderer>().material = mat;
	}

	public bool isFull {
		get
		{
			return _isFull;
		}
		set
		{
			_isFull = value;
			starImage.sprite = (_isFull ? fullStar : emptyStar);
			// An empty star uses the empty sprite with a dimmer white tint.
			starImage.color = (_isFull ? Color.white : ColorUtil.GetWhite(0.35f));
			fullStarMesh.SetActive(_isFull);
			emptyStarMesh.SetActive(!_isFull);
		}
	}
}
