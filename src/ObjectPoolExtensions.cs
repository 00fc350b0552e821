using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pooling for GameObjects: Spawn reuses a recycled copy of the prefab or makes one, Recycle
/// switches a spawned copy off and keeps it; an object that was not spawned is destroyed.
/// </summary>
public static class ObjectPoolExtensions
{
    static readonly Dictionary<GameObject, Stack<GameObject>> pooled = new Dictionary<GameObject, Stack<GameObject>>();
    static readonly Dictionary<GameObject, GameObject> spawnedFrom = new Dictionary<GameObject, GameObject>();

    public static GameObject Spawn(this GameObject prefab)
    {
        return prefab.Spawn(prefab.transform.position, prefab.transform.rotation);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
    {
        Stack<GameObject> stack;
        if (!pooled.TryGetValue(prefab, out stack))
        {
            stack = new Stack<GameObject>();
            pooled.Add(prefab, stack);
        }
        GameObject obj = null;
        while (obj == null && stack.Count > 0)
        {
            obj = stack.Pop();
        }
        if (obj == null)
        {
            obj = Object.Instantiate(prefab, position, rotation);
            spawnedFrom[obj] = prefab;
        }
        else
        {
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            obj.SetActive(true);
        }
        return obj;
    }

    public static void Recycle(this GameObject obj)
    {
        GameObject prefab;
        if (!spawnedFrom.TryGetValue(obj, out prefab))
        {
            Object.Destroy(obj);
            return;
        }
        obj.SetActive(false);
        if (!pooled[prefab].Contains(obj))
        {
            pooled[prefab].Push(obj);
        }
    }
}
