/*
 * Sends the object up and down between two points while it spins once per second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

public class Chuy : MonoBehaviour
{
    private Vector3[] points;
    Tweener tweenSpin;
    bool isUp = true;

    void Update()
    {

    }

    public void FireballMove(Vector3[] arr)
    {
        points = arr;
        isUp = points[0].y < points[1].y;
        transform.position = points[0];
        Move(true);
    }

    void Move(bool isInit = false)
    {
        // One spin for the whole flight: each leg calls Move again, and a spin per leg would pile up.
        if (isInit)
            tweenSpin = transform.DORotate(new Vector3(0, 0, 360), 1, RotateMode.FastBeyond360).SetEase(Ease.Linear)
            .SetLoops(-1, LoopType.Incremental);
        // Index 1 is the target when rising. It rises in 1 second slowing down and falls in 0.8
        // seconds speeding up. It waits 2 seconds at the start before every rise except the first.
        transform.DOMove((points[System.Convert.ToInt32(isUp)]), isUp ? 1 : 0.8f)
            
            .SetDelay(isInit ? 0 : !isUp ? 0 : 2)
            .SetEase(!isUp ? Ease.InQuad : Ease.OutQuad).OnComplete(() =>
            {
                Move();
            });
        // Flipped after the leg is set, so the next leg goes the other way.
        isUp = !isUp;
    }


    private void OnDisable()
    {
        transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
    }
}
