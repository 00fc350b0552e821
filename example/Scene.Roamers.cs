using UnityEngine;

// The enemies that fly, follow paths or swim.
public static partial class Scene
{
    static void RoamingEnemies()
    {
    }
}
