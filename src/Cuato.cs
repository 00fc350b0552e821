using DG.Tweening;
using UnityEngine;

public class Cuato : MonoBehaviour
{
    Tweener tweenSpin;
    Tweener tweenPath;

    /// <summary>
    /// Sends the object along the points and back forever while it spins once per second.
    /// </summary>
    public void StartPath(Vector3[] points)
    {
        tweenSpin = transform.DORotate(new Vector3(0, 0, 360), 1, RotateMode.FastBeyond360).SetEase(Ease.Linear)
            .SetLoops(-1, LoopType.Incremental);

        transform.position = points[0];
        float dis = 0f;
        for (int i = 1; i < points.Length; i++)
        {
            dis += Vector3.Distance(points[i-1], points[i]);
        }

        // It moves at 2 units per second: points (0,0) and (3,4) give 5 units, so 2.5 seconds each
        // way.
        float leng = dis / 2;

        transform.localPosition = (Vector2)points[0];
         tweenPath = transform.DOLocalPath(points, leng, PathType.Linear, PathMode.TopDown2D, 10, Color.white)
            .SetOptions(closePath: false)
            .SetLoops(-1, LoopType.Yoyo)
            .SetEase(Ease.Linear);
         tweenSpin.Restart(true);
         tweenPath.Restart(true);
    }

    private void OnDisable()
    {
        // Disabling resets the angle and ends both tweens, so StartPath must run again to move it.
        transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
        tweenSpin.Kill(true);
        tweenPath.Kill(true);
    }
}
