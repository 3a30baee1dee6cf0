/*
 * Waits for mergeMeshesEvent, then merges every child mesh not tagged IgnoreCombine into one mesh
 * on this object, destroys those children and shows the object. It unsubscribes after a merge or
 * after finding no meshes, so it merges at most once; with disableAtStart the object stays hidden
 * until then.
 */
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
		TR = transform;
		GO = gameObject;
		if (disableAtStart)
		{
			GO.SetActive(false);
		}
	}

	public void CombineMeshes()
	{
		startPosition = TR.position;
		startRotation = TR.eulerAngles;
		startScale = TR.localScale;
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>(includeInactive: true);
		if (meshFilters.Length == 0)
		{
			Debug.LogWarning("PillarPartCombiner :: " + TR.name + " :: No meshes found in children " + transform.childCount);
			MainMenuEvents.mergeMeshesEvent -= CombineMeshes;
			return;
		}
		// A first pass counts the combinable meshes so the CombineInstance array can be sized
		// exactly.
		int combineCount = 0;
		int filterCount = meshFilters.Length;
		for (int i = 0; i < filterCount; i++)
		{
			GameObject child = meshFilters[i].gameObject;
			if (child.tag != "IgnoreCombine")
			{
				combineCount++;
			}
		}
		// Children are baked with their localToWorldMatrix, so this transform is reset to identity
		// first; the merged vertices then land in this object's local space, and the saved pose is
		// put back afterwards.
		TR.position = Vector3.zero;
		TR.eulerAngles = Vector3.zero;
		TR.localScale = Vector3.one;
		CombineInstance[] combine = new CombineInstance[combineCount];
		combineCount = 0;
		for (int j = 0; j < filterCount; j++)
		{
			GameObject child = meshFilters[j].gameObject;
			if (child.tag != "IgnoreCombine")
			{
				if (material == null)
				{
					// With no material assigned, the first combined child's material is used for
					// the whole mesh.
					material = child.GetComponent<MeshRenderer>().material;
				}
				combine[combineCount].mesh = meshFilters[j].sharedMesh;
				combine[combineCount].transform = meshFilters[j].transform.localToWorldMatrix;
				Destroy(meshFilters[j].gameObject);
				combineCount++;
			}
		}
		MeshFilter meshFilter = GO.AddComponent<MeshFilter>();
		MeshRenderer meshRenderer = GO.AddComponent<MeshRenderer>();
		meshRenderer.material = material;
		meshRenderer.useLightProbes = false;
		meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		meshFilter.mesh = new Mesh();
		meshFilter.mesh.CombineMeshes(combine, mergeSubMeshes: true, useMatrices: true);
		TR.position = startPosition;
		TR.eulerAngles = startRotation;
		TR.localScale = startScale;
		GO.SetActive(true);
		MainMenuEvents.mergeMeshesEvent -= CombineMeshes;
	}

	private void OnDestroy()
	{
		MainMenuEvents.mergeMeshesEvent -= CombineMeshes;
	}
}
