using UnityEngine;

// The walking and shooting enemies.
public static partial class Scene
{
    static void WalkingEnemies()
    {
    }
}
