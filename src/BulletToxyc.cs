using DG.Tweening;
using UnityEngine;

public class BulletToxyc : MonoBehaviour
{
    public Sprite[] sprites;
    public SpriteRenderer spriteRender;
    public Collider2D[] coll;
    Tweener tween;
    /// <summary>
    /// Reused bullets restart with the first sprite, full colour, and coll[0] active in place of
    /// coll[1].
    /// </summary>
    void OnEnable()
    {
        spriteRender.sprite = sprites[0];
        spriteRender.color = Color.white;
        coll[0].enabled = true;
        coll[1].enabled = false;
    }

    /// <summary>
    /// On impact, switches to the second sprite and collider, waits 2 s, fades for 1 s, then
    /// disables. OnDisable kills the stored fade.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        spriteRender.sprite = sprites[1];
        coll[0].enabled = false;
        coll[1].enabled = true;
        // A later contact starts the wait anew; the earlier fade is killed, or it would disable the bullet once reused.
        tween.Kill();
        tween = spriteRender.DOColor(Color.clear, 1).SetDelay(2).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    void OnDisable()
    {
        tween.Kill();
    }

}
