// Stands in for TrashMan (the object pool): a small replacement written from the client's calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps despawned copies of prefabs, inactive, under a pool object and hands them out again on
/// spawn before it instantiates new ones.
/// </summary>
public static class TrashMan
{
    /// <summary>The despawned copies of each prefab.</summary>
    private static readonly Dictionary<GameObject, Stack<GameObject>> Bins =
        new Dictionary<GameObject, Stack<GameObject>>(ReferenceEqualityComparer.Instance);

    /// <summary>The prefab of each copy spawn instantiated.</summary>
    private static readonly Dictionary<GameObject, GameObject> Prefabs =
        new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);

    /// <summary>The inactive pool object; made on demand and made again when the engine destroyed it.</summary>
    private static GameObject pool;

    /// <summary>
    /// Takes a despawned copy of the prefab, or instantiates one, unparents it, places it and
    /// activates it. A default (all zero) rotation is taken as no rotation.
    /// </summary>
    public static GameObject spawn(GameObject go, Vector3 position = default, Quaternion rotation = default)
    {
        TrashMan.MakePool();
        if (rotation.x == 0f && rotation.y == 0f && rotation.z == 0f && rotation.w == 0f)
        {
            rotation = Quaternion.identity;
        }

        GameObject copy;
        Stack<GameObject> bin;
        if (TrashMan.Bins.TryGetValue(go, out bin) && bin.Count > 0)
        {
            copy = bin.Pop();
        }
        else
        {
            copy = (GameObject)Object.Instantiate(go, position, rotation);
            TrashMan.Prefabs[copy] = go;
        }

        copy.transform.SetParent(null, !(copy.transform is RectTransform));
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        copy.SetActive(true);
        return copy;
    }

    /// <summary>
    /// Deactivates the object and puts it under the pool; a copy made by spawn waits there for the
    /// next spawn of its prefab.
    /// </summary>
    public static void despawn(GameObject go)
    {
        TrashMan.MakePool();
        go.SetActive(false);
        go.transform.SetParent(TrashMan.pool.transform);
        GameObject prefab;
        if (TrashMan.Prefabs.TryGetValue(go, out prefab))
        {
            Stack<GameObject> bin;
            if (!TrashMan.Bins.TryGetValue(prefab, out bin))
            {
                bin = new Stack<GameObject>();
                TrashMan.Bins[prefab] = bin;
            }

            bin.Push(go);
        }
    }

    /// <summary>Makes the pool object if there is none (at first use and after the engine destroyed it).</summary>
    private static void MakePool()
    {
        if (TrashMan.pool == null)
        {
            TrashMan.pool = new GameObject("TrashMan pool");
            TrashMan.pool.SetActive(false);
            TrashMan.Bins.Clear();
            TrashMan.Prefabs.Clear();
        }
    }
}
