/*
 * Moves the object back and forth between the two given points: each finished tween calls Move
 * again with the other target, and each move toward points[1] after the first waits four seconds.
 */
using DG.Tweening;
using UnityEngine;

public class Fireball : MonoBehaviour
{
    Vector3[] points;
    private bool isUp = true;

    public void FireballMove(Vector3[] arr)
    {
        points = arr;
        isUp = points[0].y < points[1].y;
        transform.position = points[0];

        Move(true);
    }
    void Move(bool isInit = false)
    {
        transform.DOMove(points[isUp.GetHashCode()], isUp ? 1 : 1)
            .SetDelay(isInit ? 0 : isUp ? 4 : 0)
            .SetEase(isUp ? Ease.OutQuart : Ease.InSine)
            .OnComplete(() => Move());
        isUp = !isUp;
    }
}
