/*
 * Drives a room detail built from child meshes. Start restores which children are shown and
 * mirrored from the saved DetailData, and gives every handled child one shared material instance.
 * Outside edit mode it may merge the visible meshes into a single mesh on this object.
 * SaveDetailChanges writes the current child state back into the arrays that Start reads, and
 * color edits the shared material.
 */
using UnityEngine;

public class DetailBase : MonoBehaviour {

    public DetailData data;
    /// <summary>
    /// Indexed in step with data.activeChildren, data.flippedX and data.flippedY.
    /// </summary>
    public GameObject[] children;

    /// <summary>
    /// Taken from the first handled child's renderer and assigned to the rest, so one color change
    /// affects all of them.
    /// </summary>
    private Material material;
    private GameObject GO;
    private Transform TR;

    /// <summary>
    /// Saved by CombineMeshes while it moves the object to the origin, then written back
    /// afterwards.
    /// </summary>
    private Vector3 startPosition;
    private Vector3 startRotation;
    private Vector3 startScale;


    public virtual void Start() {

        GO = gameObject;
        TR = transform;


        // When no child flags are saved, every child keeps its authored active state and only the
        // material is shared.
        if (data.activeChildren != null && data.activeChildren.Length > 0) {

            int l = children.Length;
            int savedCount = data.activeChildren.Length;

            for (int i = 0; i < l; i++) {

                GameObject child = children[i];

                bool childActive = false;
                // Children past the saved array count as inactive. For example, with 5 children
                // and 3 saved flags, children 3 and 4 are hidden.
                if (i < savedCount) {
                    childActive = data.activeChildren[i];
                }
                if(childActive) {

                    Renderer r = child.GetComponent<Renderer>();
                    if(material == null) {
                        material = r.material;
                    }
                    r.material = material;

                    child.SetActive(childActive);

                    Transform t = child.transform;
                    Vector3 scale = t.localScale;
                    // Scale on x and y is replaced by 1 or -1, so any other authored scale on
                    // those axes is lost, while z is kept.
                    scale.x = (data.flippedX[i] ? -1 : 1);
                    scale.y = (data.flippedY[i] ? -1 : 1);
                    t.localScale = scale;
                }
                else {
                    // Outside edit mode, unused children may be destroyed rather than hidden, so
                    // they cannot be shown again later.
                    if(Defines.deleteObsoleteRoomParts && !Defines.editMode) {
                        child.SetActive(false);
                        GameObject.Destroy(child);
                    }
                    else {
                        child.SetActive(false);
                    }
                }
            }
        }
        else {
            int l = children.Length;
            for (int i = 0; i < l; i++) {
                Renderer r = children[i].GetComponent<Renderer>();
                if (material == null) {
                    material = r.material;
                }
                r.material = material;
            }
        }


        if (!Defines.editMode && Defines.combineDetails) {
            CombineMeshes();
        }
    }

    public DetailData.Type Type {
        get { return data.type; }
    }

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public virtual void SaveDetailChanges() {
        int l = children.Length;
        data.activeChildren = new bool[l];
        data.flippedX = new bool[l];
        data.flippedY = new bool[l];

        for (int i = 0; i < l; i++) {
            GameObject child = children[i];
            data.activeChildren[i] = child.activeSelf;
            Transform t = child.transform;
            // Only an exact -1 counts as flipped, which matches the values Start writes.
            data.flippedX[i] = t.localScale.x == -1;
            data.flippedY[i] = t.localScale.y == -1;
        }
    }

    public void CombineMeshes() {

        startPosition = TR.position;
        startRotation = TR.eulerAngles;
        startScale = TR.localScale;

        // Inactive children are included here and then skipped by the activeSelf checks below.
        MeshFilter[] filters = GetComponentsInChildren<MeshFilter>(true);

        // With nothing to merge, a warning is logged and this method is removed from the menu
        // merge event.
        if(filters.Length == 0) {
            Debug.LogWarning("DetailBase :: Combiner :: " + TR.name + " :: No meshes found in children " + transform.childCount );
            MainMenuEvents.mergeMeshesEvent -= CombineMeshes;
            return;
        }

        // Count children
        int count = 0;
        // The first pass only counts, so the CombineInstance array gets its exact size. Both
        // passes must use the same skip rules, or the array size and the fill index disagree.
        int l = filters.Length;
        for (int i = 0; i < l; i++) {

            GameObject chObj = filters[i].gameObject;

            if (chObj.tag=="IgnoreCombine") {
                continue;
            }

            if(!chObj.activeSelf) {
                continue;
            }

            count++;
        }

        // Placing the root at the origin with no rotation and unit scale makes each child's
        // localToWorldMatrix give its pose relative to this object. The merged mesh then lines up
        // once the saved transform is restored.
        TR.position = Vector3.zero;
        TR.eulerAngles = Vector3.zero;
        TR.localScale = Vector3.one;

        CombineInstance[] combine = new CombineInstance[count];

        count = 0;
        for (int i = 0; i < l; i++) {

            GameObject chObj = filters[i].gameObject;

            if (chObj.tag == "IgnoreCombine") {
                continue;
            }

            if (!chObj.activeSelf) {
                continue;
            }

            // material is still null here if Start assigned none, for example when every saved
            // child flag was false. It is then taken from the first merged child.
            if(material == null) {
                material = chObj.GetComponent<MeshRenderer>().material;
            }

            combine[count].mesh = filters[i].sharedMesh;
            combine[count].transform = filters[i].transform.localToWorldMatrix;

            Destroy(filters[i].gameObject);

            count++;
        }


        MeshFilter MF = GO.AddComponent<MeshFilter>();
        MeshRenderer MR = GO.AddComponent<MeshRenderer>();
        MR.material = material;
        MR.useLightProbes = false;
        MR.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        MR.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;

        MF.mesh = new Mesh();
        // The first true merges all parts into one submesh, and the second applies each stored
        // matrix.
        MF.mesh.CombineMeshes(combine, true, true);


        TR.position = startPosition;
        TR.eulerAngles = startRotation;
        TR.localScale = startScale;

        GO.SetActive(true);
    }

    public Color color { get { return material.color; } set { material.color = value; } }
}
