/*
 * Pools are keyed by the prefab object. New fills a list with inactive copies. Spawn activates the
 * first copy found inactive, adding one more copy when none is. Unspawn only deactivates, and that
 * alone returns a copy to its pool.
 */
using System.Collections.Generic;
using UnityEngine;

// Pools of inactive copies of prefabs: Spawn activates a free copy, Unspawn deactivates it.
public static class ObjectPoolManager
{
    private static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    public static void Init()
    {
        // Forgets every pool without destroying its copies.
        pools.Clear();
    }

    public static void New(GameObject prefab, int count)
    {
        List<GameObject> pool = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            pool.Add(CreateCopy(prefab));
        }
        // Calling New again for the same prefab replaces its list, and the earlier copies stay in
        // the scene outside any pool.
        pools[prefab] = pool;
    }

    public static GameObject Spawn(GameObject prefab)
    {
        // New must have been called for this prefab first; otherwise the dictionary indexer throws
        // KeyNotFoundException.
        List<GameObject> pool = pools[prefab];
        GameObject spawned = null;
        foreach (GameObject copy in pool)
        {
            if (!copy.activeSelf)
            {
                spawned = copy;
                break;
            }
        }
        if (spawned == null)
        {
            spawned = CreateCopy(prefab);
            pool.Add(spawned);
        }
        spawned.SetActive(true);
        return spawned;
    }

    public static void Unspawn(GameObject spawned)
    {
        spawned.SetActive(false);
    }

    private static GameObject CreateCopy(GameObject prefab)
    {
        GameObject copy = (GameObject)Object.Instantiate(prefab);
        copy.SetActive(false);
        return copy;
    }
}
