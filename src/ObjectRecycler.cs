using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A pool of instances of one prefab, kept inactive under a parent until woken.
/// </summary>
public class ObjectRecycler
{
    private GameObject prefab;
    private Transform parent;
    private List<GameObject> pool = new List<GameObject>();

    public ObjectRecycler()
    {
    }

    /// <summary>
    /// Makes all count instances at once.
    /// </summary>
    public ObjectRecycler(GameObject prefab, int count, Transform parent)
    {
        this.prefab = prefab;
        this.parent = parent;
        for (int i = 0; i < count; i++)
        {
            Add();
        }
    }

    /// <summary>
    /// Fills the pool one instance a frame, for use after the empty constructor.
    /// </summary>
    public IEnumerator ObjectRecyclerThreading(GameObject prefab, int count, Transform parent)
    {
        this.prefab = prefab;
        this.parent = parent;
        for (int i = 0; i < count; i++)
        {
            Add();
            yield return null;
        }
    }

    private GameObject Add()
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        go.transform.parent = parent;
        go.SetActive(false);
        pool.Add(go);
        return go;
    }

    /// <summary>
    /// The first instance of the pool.
    /// </summary>
    public GameObject gameObject
    {
        get { return pool[0]; }
    }

    /// <summary>
    /// The first inactive instance, left inactive; the pool grows by one when every instance is
    /// busy.
    /// </summary>
    public GameObject nextFree
    {
        get
        {
            for (int i = 0; i < pool.Count; i++)
            {
                if (!pool[i].activeSelf)
                {
                    return pool[i];
                }
            }
            return Add();
        }
    }

    public void AwakeNext()
    {
        nextFree.SetActive(true);
    }

    public int GetAliveCount()
    {
        int count = 0;
        for (int i = 0; i < pool.Count; i++)
        {
            if (pool[i].activeSelf)
            {
                count++;
            }
        }
        return count;
    }
}
