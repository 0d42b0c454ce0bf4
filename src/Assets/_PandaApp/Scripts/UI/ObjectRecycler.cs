/*
 * Pools instances of one MonoBehaviour prefab under a parent object, treating any inactive
 * instance as free for reuse. The constructor creates the pool with every instance inactive.
 * GetFreeObject returns the first inactive entry or, if none is left, adds a new one, so callers
 * mark an entry as used by activating it. Create rebuilds the list with a new set of inactive
 * instances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ObjectRecycler <T> where T : MonoBehaviour
{
    [SerializeField] private GameObject parent;
    [SerializeField] private T objectToRecycle;
    private List<T> objectList;
    private int total;

    public ObjectRecycler(GameObject parentObject, T objectToRecycle, int totalObject)
    {
        objectList = new List<T>(totalObject);

        this.objectToRecycle = objectToRecycle;
        parent = parentObject;

        for (int i = 0; i < totalObject; i++)
        {
            T go = GameObject.Instantiate(objectToRecycle);
            go.transform.SetParent(parentObject.transform, true);
            go.gameObject.SetActive(false);
            objectList.Add(go);
        }
    }

    public T GetFreeObject()
    {
        T freeObject = null;
        total = objectList.Count;
        
        for (int i = 0; i < total; i++)
        {
            // Destroyed objects compare equal to null under Unity's overloaded operator, so they
            // are skipped rather than handed out.
            if (objectList[i] != null)
            {
                if (!objectList[i].gameObject.activeSelf)
                {
                    freeObject = objectList[i];
                    break;
                }
            }
        }

        // No inactive entry was found, so the pool grows by one and can exceed the size given to
        // the constructor; unlike a reused entry, this new one is returned already active.
        if (freeObject == null)
        {
            freeObject = GameObject.Instantiate(objectToRecycle);
            freeObject.transform.SetParent(parent.transform, true);
            objectList.Add(freeObject);
            freeObject.gameObject.SetActive(true);
        }

        return freeObject;
    }

    public List<T> GetActiveObjects()
    {
        List<T> activeObjects = new List<T>();
        for (int i = 0; i < objectList.Count; i++)
        {
            if (objectList[i] != null && objectList[i].gameObject.activeSelf)
            {
                activeObjects.Add(objectList[i]);
            }
        }

        return activeObjects;
    }

    /// <summary>
    /// Returns the internal list itself, so a caller that adds or removes items changes the pool.
    /// </summary>
    public List<T> GetObjectList()
    {
        return objectList;
    }

    public int Count()
    {
        return objectList.Count;
    }

    /// <summary>
    /// Activating every entry marks them all as in use, so the next GetFreeObject call will
    /// instantiate a new one.
    /// </summary>
    public void SetActive(bool value)
    {
        for (int i = 0; i < objectList.Count; i++)
        {
            objectList[i].gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// Replaces the list with amount new inactive instances under the stored parent; with amount 0
    /// the pool starts empty and GetFreeObject creates instances on demand.
    /// </summary>
    public void Create(int amount = 1)
    {
        objectList = new List<T>(amount);

        for (int i = 0; i < amount; i++)
        {
            T go = GameObject.Instantiate(objectToRecycle);
            go.transform.SetParent(parent.transform, true);
            go.gameObject.SetActive(false);
            objectList.Add(go);
        }
    }
}
