using UnityEngine;
using DG.Tweening;

/// <summary>
/// Moving platform that waits at the first point and travels the path once when the player lands
/// on it; it carries the player like Padmove.
/// </summary>
public class Padmove2 : Padmove
{
    Vector3[] path;
    bool isMoving;

    public void SetPad(Vector3[] points)
    {
        path = points;
        isMoving = false;
        transform.DOKill();
        transform.localPosition = (Vector2)points[0];
    }

    void OnCollisionStay2D(Collision2D other)
    {
        if (isMoving || path == null || other.transform.tag != "Player" || other.transform.position.y < transform.position.y)
        {
            return;
        }
        isMoving = true;
        float length = 0;
        for (int i = 1; i < path.Length; ++i)
        {
            length += Vector3.Distance(path[i - 1], path[i]);
        }
        transform.DOLocalPath(path, length / 2f, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed);
    }
}
