/*
 * Init pushes the body with force (100 x flip, 150), so the sign of flip sets the sideways
 * direction; after 3 s the sprite fades over 0.5 s and the object is destroyed.
 */
using DG.Tweening;
using UnityEngine;

public class BulletRockat : MonoBehaviour
{
    Rigidbody2D rigid2d;
    private SpriteRenderer spriteRender;

    internal void Init(int flip)
    {
        rigid2d = GetComponent<Rigidbody2D>();
        spriteRender = GetComponent<SpriteRenderer>();
        rigid2d.AddForce(new Vector2(flip * 100, 150));
        spriteRender.DOColor(new Color(1, 1, 1, 0.1f), 0.5f).SetDelay(3).OnComplete(() => { Destroy(gameObject); });
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {

    }
    void Destroy()
    {
        Destroy(gameObject);
    }
}
