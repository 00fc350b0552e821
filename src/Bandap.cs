using DG.Tweening;
using UnityEngine;

public class Bandap : MonoBehaviour
{
    public GameObject banDap;
    public Vector3[] points;
    private bool isUp = true;

    // Update is called once per frame
    void Update()
    {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.S))
        {
            BandapMove();
        }
#endif
    }

    public void BandapMove()
    {
        // The flag starts true when the first point is lower, so the first move goes to the higher
        // point.
        isUp = points[0].y < points[1].y;

        Move(true);
    }
    void Move(bool isInit = false)
    {
        // A true flag gives hash 1 and a false one gives hash 0, so the flag picks points[1] or
        // points[0].
        banDap.transform.DOLocalMove(points[isUp.GetHashCode()], isUp ? 1 : 1)
            .SetDelay(isInit ? 0 : isUp ? 4 : 0)
            .SetEase(isUp ? Ease.OutQuart : Ease.InSine)
            .OnComplete(() => Move());
        isUp = !isUp;
    }
}
