using Spine.Unity;
using UnityEngine;

/// <summary>
/// The camera's own effect animation, such as "LEVEL-UP".
/// </summary>
public class SKCamera : MonoBehaviour
{
    public static SKCamera Instance;
    public SkeletonAnimation skAni;

    void Awake()
    {
        Instance = this;
    }
}
