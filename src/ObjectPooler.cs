/*
 * Creates amountToPool inactive copies of objectToPool as children and hands out the first
 * inactive one. Callers take an object by activating it and return it by deactivating it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler : MonoBehaviour
{
    public List<GameObject> pooledObjects;
    public GameObject objectToPool;
    public int amountToPool;

    public void Init()
    {
        // Each Init starts a new list; copies made by an earlier call stay as children but are no
        // longer tracked.
        pooledObjects = new List<GameObject>();

        for (int i = 0; i < amountToPool; i++)
        {
            GameObject obj = Instantiate(objectToPool, transform);
            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }

    public GameObject GetPooledObject()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }
        Debug.Log("Not enough objects in the pool");
        // No objects are added when all are in use, so callers must handle null.
        return null;
    }
}
