/*
 * Animates a horizontal stomper: SetInit records the rest positions and starts Move, which
 * stretches the body's x scale between 1 and 3 over three seconds and back, repeatedly. Every
 * tween frame moves the head to follow the stretched end, and OnDisable restores the recorded
 * layout.
 */
using DG.Tweening;
using UnityEngine;

public class MayDapNgang : MonoBehaviour
{
    public SpriteRenderer than;
    public SpriteRenderer dau;
    internal Vector3 posThan, posDau;
    private bool isScale;
    void SetInit()
    {
        posThan = than.transform.localPosition;
        posDau = dau.transform.localPosition;
        isScale = false;
        than.transform.localScale = Vector3.one;
        than.transform.localPosition = posThan;
        dau.transform.localPosition = posDau;
        Move();
    }
    // GamePlayManager sends "Set" to every stomper and requires a receiver; it reads no Delay for this one.
    void Set(float prDelay)
    {
    }
    private void Move()
    {
        isScale = !isScale;
        than.transform.DOScaleX(isScale ? 3 : 1,3)
            .SetEase(Ease.Linear)
            .OnComplete(Move)
            .OnUpdate(()=> SetPosDau());
    }

    private void SetPosDau()
    {
        // Offset grows with the stretch: at scale 1 the head sits at its rest spot; at scale 3 it
        // is shifted right by (3 − 1) × 0.64 = 1.28.
        dau.transform.localPosition = posDau +
            Vector3.right * ((than.transform.localScale.x - 1)*0.64f);
    }

    private void OnDisable()
    {
        // Restores the positions recorded by SetInit and kills the scale tween so no OnComplete
        // restarts it.
        isScale = false;
        than.transform.localScale = Vector3.one;
        than.transform.localPosition = posThan;
        dau.transform.localPosition = posDau;
        than.transform.DOKill();
    }
}
