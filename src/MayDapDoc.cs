/*
 * Bobs the object on its local Y axis in an endless DOTween loop: Set records the rest height and
 * starts it, and each finished tween calls Move again.
 */
using UnityEngine;
using DG.Tweening;

public class MayDapDoc : MonoBehaviour
{
    public SpriteRenderer than;
    public SpriteRenderer dau;
    internal Vector3 posInit;
    bool isMoveDown;
    float delay;
    void SetInit()
    {
    }
    void Set(float prDelay)
    {
        delay = prDelay;
        posInit = transform.localPosition;
        // Move flips this first, so the first tween heads to the rest height over 2 seconds.
        isMoveDown = true;
        Move();
    }
    void Move()
    {
        isMoveDown = !isMoveDown;
        transform.DOLocalMoveY(isMoveDown ? posInit.y - 2.8f : posInit.y, isMoveDown ? 0.7f : 2f, false)
        .SetEase(Ease.Linear)
        .OnComplete(Move)
        .SetDelay(delay + 0.4f);
        // Only the first tween gets the start delay; later ones wait just 0.4 seconds.
        delay = 0;
    }
    private void OnDisable()
    {
        transform.DOKill();
    }
}
