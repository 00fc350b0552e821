using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of components of one kind: Spawn reuses a recycled one or makes a copy of the prefab,
/// and RecycleAll2 switches every spawned one off and takes it back.
/// </summary>
public static class GamePool<T> where T : Component
{
    static readonly List<T> spawned = new List<T>();
    static readonly Stack<T> free = new Stack<T>();

    public static T Spawn(T prefab, Transform parent)
    {
        T item = null;
        while (item == null && free.Count > 0)
        {
            item = free.Pop();
        }
        if (item == null)
        {
            item = Object.Instantiate(prefab, parent);
        }
        else
        {
            item.transform.SetParent(parent, false);
        }
        item.gameObject.SetActive(true);
        spawned.Add(item);
        return item;
    }

    public static void RecycleAll2()
    {
        foreach (T item in spawned)
        {
            if (item != null)
            {
                item.gameObject.SetActive(false);
                free.Push(item);
            }
        }
        spawned.Clear();
    }
}
