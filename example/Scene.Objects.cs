using UnityEngine;

// The map objects, traps and platforms.
public static partial class Scene
{
    static void MapObjects()
    {
    }
}
