/*
 * Base for every wall kind, holding its WallData and choosing which visual variation is active.
 * Setting State calls the virtual UpdateState only on a real change, and subclasses override it to
 * animate. Variation activates one child object and hides or destroys the rest.
 * SetInnerWallMaterial swaps inner-wall materials at most once per instance.
 */
using UnityEngine;

public class WallBase : MonoBehaviour
{
	public WallData data;
	public GameObject[] variations;
	public int defaultId;

	private bool innerWallMaterialSet = false;

	private int lastRandomVariation = -1;

	public void SetVariation(int variation)
	{
		Variation = variation;
	}

	public int Variation
	{
		get{
			return data.variation;
		}
		set
		{
			if(variations == null) return;

			// Out-of-range values wrap to 0, so index 5 with 3 variations selects the first.
			if(value >= variations.Length)
			{
				value = 0;
			}

			if(data.variation != -1 && variations[data.variation] != null)
				variations[data.variation].SetActive(false);
			// A random pick is never stored in data.variation, so lastRandomVariation remembers it
			// to switch it off next time.
			if(lastRandomVariation != -1 && variations[lastRandomVariation] != null)
				variations[lastRandomVariation].SetActive(false);

			// -1 asks for a random index from 0 to Length-1.
			if(value == -1)
			{
				value = Random.Range(0, variations.Length);
				lastRandomVariation = value;
			}
			else
			{
				data.variation = value;
			}

			if(variations[value] != null)
			{
				int varCount = variations.Length;
				for(int i = 0; i < varCount; i++)
				{
					if(i != value)
					{
						// Outside edit mode, with obsolete parts being deleted, the other
						// variations are destroyed rather than hidden.
						if(Defines.deleteObsoleteRoomParts && !Defines.editMode)
						{
							Destroy(variations[i]);
						}
						else
						{
							variations[i].SetActive(false);
						}
					}
					else
					{
						variations[i].SetActive(true);
					}
				}
			}
		}
	}

	public int Id
	{
		get
		{
			return data.id;
		}
		set
		{
			data.id = value;
		}
	}

	public WallData.Type Type
	{
		get
		{
			return data.type;
		}
	}

	public WallData.State State
	{
		get
		{
			return data.state;
		}
		set
		{
			if(value != data.state)
			{
				data.state = value;
				UpdateState();
			}
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}
	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public virtual void SetInnerWallMaterial(Material mat)
	{
		if(innerWallMaterialSet)
			return;

		// Only the none-type wall swaps materials, but every call still marks the work as done.
		if(data.type == WallData.Type.none)
		{
			foreach(GameObject variation in variations)
			{
				Renderer rend = variation.transform.GetChild(0).GetComponent<Renderer>();
				
				if(rend == null)
				{
					Debug.Log("Couldn't find renderer : " + variation.name);
					continue;
				}
				bool foundInnerWall = false;
				
				int materials = rend.sharedMaterials.Length;
				Material[] newMats = new Material[materials];
				for(int m = 0; m < materials; m++)
				{
					Material innerMaterial = rend.sharedMaterials[m];

					// Slots are matched by name substring; other slots keep their shared material,
					// and materials are assigned only when a match was found.
					if(innerMaterial.name.Contains("innerWall_mat"))
					{
						foundInnerWall = true;
						newMats[m] = mat;
					}
					else
					{
						newMats[m] = innerMaterial;
					}
				}

				if(foundInnerWall)
					rend.materials = newMats;
			}
		}
		innerWallMaterialSet = true;
	}

	public virtual void UpdateState()
	{
		// The base type has no state visuals; subclasses override this to react.
		return;
	}
}
