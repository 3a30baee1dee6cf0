using UnityEngine;

// Add to root CFX prefab object to destroy object when all item prefabs children are destroyed (due to autodestruction)
public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{	
	void Update()
	{
		// Checked every frame, so a root spawned with no children is destroyed at once.
		if(transform.childCount == 0)
			GameObject.Destroy(gameObject);
	}
}
