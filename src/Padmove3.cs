using UnityEngine;
using DG.Tweening;

/// <summary>
/// Moving platform that goes round its path as a closed loop; it carries the player like Padmove.
/// </summary>
public class Padmove3 : Padmove
{
    public void SetPad(Vector3[] points)
    {
        float length = Vector3.Distance(points[points.Length - 1], points[0]);
        for (int i = 1; i < points.Length; ++i)
        {
            length += Vector3.Distance(points[i - 1], points[i]);
        }
        transform.DOKill();
        transform.localPosition = (Vector2)points[0];
        transform.DOLocalPath(points, length / 2f, PathType.Linear, PathMode.Full3D, 10)
            .SetOptions(true).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).SetUpdate(UpdateType.Fixed);
    }
}
