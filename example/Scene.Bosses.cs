using UnityEngine;

// The three bosses.
public static partial class Scene
{
    static void Bosses()
    {
    }
}
