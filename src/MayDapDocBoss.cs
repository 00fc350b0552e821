/*
 * Moves the object endlessly between its starting local Y and 2.8 units above it with DOTween,
 * each leg waiting two seconds first.
 */
using DG.Tweening;
using UnityEngine;

public class MayDapDocBoss : MonoBehaviour
{
    public SpriteRenderer than;
    public SpriteRenderer dau;
    internal Vector3 posInit;
    private bool isMoveDown;
    private float delay;

    private void SetInit()
    {

    }

    private void Set(float prDelay)
    {
        delay = prDelay;
        posInit = transform.localPosition;
        isMoveDown = true;
        Move();
    }

    void Move()
    {
        isMoveDown = !isMoveDown;
        // Set's extra delay applies only to the first leg, a 2-second return to the start.
        transform.DOLocalMoveY(isMoveDown ? posInit.y + 2.8f : posInit.y, isMoveDown ? 0.7f : 2f).SetEase(Ease.Linear).OnComplete(Move).SetDelay(delay + 2f);
        delay = 0;
    }

    void OnDisable()
    {
        // Stops the looping tween when the object is disabled.
        transform.DOKill();
    }

}
