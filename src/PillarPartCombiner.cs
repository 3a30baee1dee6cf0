using UnityEngine;

public class PillarPartCombiner : MonoBehaviour
{
	public bool disableAtStart = true;

	public Material material;

	private GameObject GO;

	private Transform TR;

	private Vector3 startPosition;

	private Vector3 startRotation;

	private Vector3 startScale;

	private void Awake()
	{
		MainMenuEvents.mergeMeshesEvent += CombineMeshes;
		TR = base.transform;
		GO = base.gameObject;
		if (disableAtStart)
		{
			GO.SetActive(false);
		}
	}

	/// <summary>
	/// Merges all child meshes, except those tagged IgnoreCombine, into one mesh on this object and
	/// destroys the children.
	/// </summary>
	public void CombineMeshes()
	{
		startPosition = TR.position;
		startRotation = TR.eulerAngles;
		startScale = TR.localScale;
		MeshFilter[] componentsInChildren = GetComponentsInChildren<MeshFilter>(includeInactive: true);
		if (componentsInChildren.Length == 0)
		{
			Debug.LogWarning("PillarPartCombiner :: " + TR.name + " :: No meshes found in children " + base.transform.childCount);
			MainMenuEvents.mergeMeshesEvent -= CombineMeshes;
			return;
		}
		int num = 0;
		int num2 = componentsInChildren.Length;
		for (int i = 0; i < num2; i++)
		{
			GameObject gameObject = componentsInChildren[i].gameObject;
			if (!(gameObject.tag == "IgnoreCombine"))
			{
				num++;
			}
		}
		// Reset to identity while baking so the children's world matrices equal their offsets from
		// this object; the saved transform is restored afterwards.
		TR.position = Vector3.zero;
		TR.eulerAngles = Vector3.zero;
		TR.localScale = Vector3.one;
		CombineInstance[] array = new CombineInstance[num];
		num = 0;
		for (int j = 0; j < num2; j++)
		{
			GameObject gameObject2 = componentsInChildren[j].gameObject;
			if (!(gameObject2.tag == "IgnoreCombine"))
			{
				if (material == null)
				{
					// With no material assigned, the first child's material is used for the whole
					// merged mesh.
					material = gameObject2.GetComponent<MeshRenderer>().material;
				}
				array[num].mesh = componentsInChildren[j].sharedMesh;
				array[num].transform = componentsInChildren[j].transform.localToWorldMatrix;
				Object.Destroy(componentsInChildren[j].gameObject);
				num++;
			}
		}
		MeshFilter meshFilter = GO.AddComponent<MeshFilter>();
		MeshRenderer meshRenderer = GO.AddComponent<MeshRenderer>();
		meshRenderer.material = material;
		meshRenderer.useLightProbes = false;
		meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		meshFilter.mesh = new Mesh();
		meshFilter.mesh.CombineMeshes(array, mergeSubMeshes: true, useMatrices: true);
		TR.position = startPosition;
		TR.eulerAngles = startRotation;
		TR.localScale = startScale;
		GO.SetActive(true);
		// Unsubscribes so the merge happens once; a second run would find no children left.
		MainMenuEvents.mergeMeshesEvent -= CombineMeshes;
	}

	private void OnDestroy()
	{
		MainMenuEvents.mergeMeshesEvent -= CombineMeshes;
	}
}
