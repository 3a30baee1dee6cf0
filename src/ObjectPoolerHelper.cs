/*
 * Carries a used flag that ObjectPooler reads, so an inactive pooled object can still be held back
 * from reuse.
 */
using UnityEngine;

public class ObjectPoolerHelper : MonoBehaviour {

	public bool used;

	public ObjectPoolerHelper () {
		
	}
}
