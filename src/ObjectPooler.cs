/*
 * Pre-creates inactive copies of each configured prefab at Awake and hands them out by identifier.
 * A dictionary maps each identifier to its position in objects. Lookup returns the first copy that
 * is inactive and not flagged used, and a pool can grow by one copy when it is full. Callers reach
 * it through the static instance and must activate what they receive.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ObjectPooler : MonoBehaviour {

    public static ObjectPooler instance;
    public PooledObject[] objects;

    Dictionary<string, int> identifiers;

    void Awake () {

		// Only the first pooler becomes instance; a later one still builds its own pools.
		if (instance == null) {
			instance = this;
		}

        SetupObjects();
    }

    void SetupObjects () {

        identifiers = new Dictionary<string, int>();

        for(int i = 0, len = objects.Length; i < len; i++) {

            PooledObject po = objects[i];

            // Dictionary.Add throws on a duplicate identifier, which stops setup for the remaining
            // entries.
            identifiers.Add(po.identifier, i);

            po.pooledObjects = new List<GameObject>();

            for (int j = 0; j < po.pooledAmount; j++)
            {
                GameObject obj = Instantiate(po.pooledObject);
                // Initial copies get an _index suffix; copies added by growth keep the plain clone
                // name.
                obj.name = obj.name + "_" + j;
                obj.SetActive(false);
                po.pooledObjects.Add(obj);
            }
        }
    }

    public GameObject GetPooledObject (string key) {

        //this is the native array key
        int i;

        PooledObject po = identifiers.TryGetValue(key, out i) ? objects[i] : null;

        if(po == null) {
            Debug.Log("ObjectPooler :: GetPooledObject :: Key : " + key + " was not found");
            return null;
        }

        // Linear scan returning the first free copy; the caller must activate or flag it,
        // otherwise the next call hands out the same object again.
        for (int i2 = 0, len = po.pooledObjects.Count; i2 < len; i2++)
        {
            bool used = false;

            if(po.haveObjectPoolerHelper) {
                // When this flag is set, each copy must carry an ObjectPoolerHelper, or this
                // lookup throws.
                used = po.pooledObjects[i2].GetComponent<ObjectPoolerHelper>().used;
            }

            if (!po.pooledObjects[i2].activeSelf && !used) { 
                return po.pooledObjects[i2];
            }
		}

        // With growth off, a pool with no free copy yields null.
        if(po.willGrow) {
            GameObject obj = Instantiate(po.pooledObject);
            obj.SetActive(false);
            po.pooledObjects.Add(obj);
            po.pooledAmount = po.pooledObjects.Count;
            return obj;
        }

        return null;
    }

    [System.Serializable]
    public class PooledObject {
        public string identifier;
        /// <summary>
        /// Filled at runtime by SetupObjects and not saved with the component.
        /// </summary>
        [NonSerialized]
        public List<GameObject> pooledObjects;
        public int pooledAmount = 20;
        public bool willGrow = true;
        public GameObject pooledObject;
        public bool haveObjectPoolerHelper;
    }
}
