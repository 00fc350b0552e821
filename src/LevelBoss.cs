/*
 * Holds a Spine skeleton animation reference for a boss level object.
 */
using UnityEngine;
using Spine.Unity;

public class LevelBoss : MonoBehaviour {
    public ISkeletonAnimation skeAni;
}
