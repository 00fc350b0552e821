/*
 * Bobs a sprite up and down forever: each tween waits two seconds, then moves 0.7 units down or
 * back up over one second.
 */
using UnityEngine;
using DG.Tweening;

public class MuiKhoan : MonoBehaviour
{
    public SpriteRenderer spriteRender;

    Vector3 posInit;
    bool isDown;
    internal void Init(int idMap)
    {
        this.transform.position += new Vector3(0, -0.02f);
        this.spriteRender.sprite = GamePlayManager.Instance.Sprites[idMap];

        posInit = this.transform.position;
        // Move flips this first, so the first tween goes down.
        isDown = false;
        Move();
        spriteRender.sortingOrder = -1;
    }

    void Move()
    {
        isDown = !isDown;
        this.transform.DOMoveY(posInit.y + (isDown ? (-0.7f) : 0), 1).SetDelay(2).OnComplete(Move);
    }

    private void OnDisable()
    {
        // Stops the OnComplete chain that would otherwise restart Move.
        this.transform.DOKill();
    }
}
