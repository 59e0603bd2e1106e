using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named pools of prefabs. Copies are made on Init and on demand, handed out active and kept for reuse
/// when returned, as each prefab's PoolItem says.
/// </summary>
public class ObjectPool : Singleton<ObjectPool>
{
    [System.Serializable]
    public class Pool
    {
        public string name;
        public GameObject[] prefabs;
    }

    public Pool[] pools;

    Dictionary<GameObject, List<GameObject>> freeCopies = new Dictionary<GameObject, List<GameObject>>();
    Dictionary<GameObject, GameObject> prefabOfCopy = new Dictionary<GameObject, GameObject>();

    /// <summary>
    /// Makes minCount inactive copies of each prefab before calling back.
    /// </summary>
    public override void Init(System.Action callBack)
    {
        foreach (Pool pool in pools)
        {
            foreach (GameObject prefab in pool.prefabs)
            {
                for (int i = 0; i < prefab.GetComponent<PoolItem>().minCount; i++)
                {
                    FreeCopiesOf(prefab).Add(MakeCopy(prefab));
                }
            }
        }
        base.Init(callBack);
    }

    public GameObject GetItemFromPool(string poolName, string itemName)
    {
        Pool pool = System.Array.Find(pools, p => p.name == poolName);
        GameObject prefab = System.Array.Find(pool.prefabs, p => p.name == itemName);
        List<GameObject> free = FreeCopiesOf(prefab);
        GameObject copy;
        if (free.Count > 0)
        {
            copy = free[0];
            free.RemoveAt(0);
        }
        else
            copy = MakeCopy(prefab);
        copy.SetActive(true);
        return copy;
    }

    /// <summary>
    /// Single-use copies, and copies beyond maxCount free ones, are destroyed.
    /// </summary>
    public void ReturnItemToPool(GameObject go)
    {
        PoolItem item = go.GetComponent<PoolItem>();
        List<GameObject> free = FreeCopiesOf(prefabOfCopy[go]);
        if (item.isSingleUse || free.Count >= item.maxCount)
        {
            prefabOfCopy.Remove(go);
            Destroy(go);
        }
        else
        {
            free.Add(go);
            go.SetActive(item.isActiveAfterReturn);
        }
    }

    GameObject MakeCopy(GameObject prefab)
    {
        GameObject copy = Instantiate(prefab, transform);
        copy.SetActive(false);
        prefabOfCopy[copy] = prefab;
        return copy;
    }

    List<GameObject> FreeCopiesOf(GameObject prefab)
    {
        if (!freeCopies.ContainsKey(prefab))
            freeCopies[prefab] = new List<GameObject>();
        return freeCopies[prefab];
    }
}
