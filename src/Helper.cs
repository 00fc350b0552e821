/*
 * Returns a Spine animation's length in seconds, looked up by name, and the radian angle of the
 * vector from v2 to v1.
 */
using Spine.Unity;
using UnityEngine;

public static class Helper
{
    public static float GetAnimationTime(this SkeletonAnimation animation, string animationName)
    {
        return animation.skeletonDataAsset.GetSkeletonData(true).FindAnimation(animationName).Duration;
    }

    static float GetAngle(this Vector3 v1, Vector3 v2)
    {
        return Mathf.Atan2(v1.y - v2.y, v1.x - v2.x);
    }
}
