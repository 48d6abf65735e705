/*
 * Reuses clones of one prefab. SpawnObject first moves each active-list object that is now
 * inactive in the hierarchy back to the inactive list. It then hands out the oldest inactive clone
 * or instantiates a new one. Callers return an object simply by deactivating it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public readonly GameObject go;
    public readonly Transform parent;
    public List<GameObject> activeObjects = new List<GameObject>();
    public List<GameObject> inactiveObjects = new List<GameObject>();

    public ObjectPool(GameObject go)
    {
        this.go = go;
    }
    public ObjectPool(GameObject go, Transform parent)
    {
        this.go = go;
        this.parent = parent;
    }
    public ObjectPool(GameObject go,int prePoolAmount)
    {
        this.go = go;
        PrePool(prePoolAmount);
    }
    public ObjectPool(GameObject go, Transform parent, int prePoolAmount)
    {
        this.go = go;
        this.parent = parent;
        PrePool(prePoolAmount);
    }

    /// <summary>
    /// Pre-pooled clones are made without the parent; GetObject sets it when handing them out.
    /// </summary>
    private void PrePool(int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            var pooledObject = GameObject.Instantiate(go);
            inactiveObjects.Add(pooledObject);
            pooledObject.SetActive(false);
        }
    }

    public void UpdatePool()
    {
        // Items go into temp first because removing from activeObjects while enumerating it would
        // throw.
        List<GameObject> temp = new List<GameObject>();
        if (activeObjects.Count > 0)
        {
            foreach (var item in activeObjects)
            {
                // activeInHierarchy is also false when a parent is inactive, so such objects
                // return to the pool too.
                if (!item.activeInHierarchy)
                    temp.Add(item);
            }
            foreach (var item in temp)
            {
                inactiveObjects.Add(item);
                activeObjects.Remove(item);
            }
        }
    }

    private GameObject GetObject()
    {
        GameObject newObject;
        // With 3 pre-pooled clones and none returned, the fourth spawn instantiates a new one.
        if (inactiveObjects.Count <= 0)
        {
            newObject = GameObject.Instantiate(go,parent);
            activeObjects.Add(newObject);
        }
        else
        {
            newObject = inactiveObjects[0];
            inactiveObjects.Remove(newObject);
            activeObjects.Add(newObject);
            // Setting transform.parent keeps the world position; SpawnObject(position) sets the
            // position afterwards.
            newObject.transform.parent = parent;
            newObject.SetActive(true);
        }
        return newObject;
    }

    public GameObject SpawnObject()
    {
        UpdatePool();
        GameObject newObject = GetObject();
        return newObject;
    }
    public GameObject SpawnObject(Vector3 position)
    {
        UpdatePool();
        GameObject newObject = GetObject();
        newObject.transform.position = position;
        return newObject;
    }
}
