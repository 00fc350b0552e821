/*
 * Fades the sprite in and out endlessly: each round waits 2 s, fades alpha to its opposite over 2
 * s, enables the collider only above 0.1 alpha, then restarts.
 */
using DG.Tweening;
using UnityEngine;

public class HideBar : MonoBehaviour
{
    public SpriteRenderer img;
    public BoxCollider2D coll;

    private void OnEnable()
    { 
        ChangeColor();
    }

    private void ChangeColor()
    {
        coll = GetComponent<BoxCollider2D>();
        img = GetComponent<SpriteRenderer>();
        img.DOColor(new Color(1, 1, 1, img.color.a == 1 ? 0 : 1), 2).OnStepComplete(() =>
         {
             coll.enabled = img.color.a > 0.1f;
         }).SetDelay(2).OnComplete(() =>
         {
             ChangeColor();
         });
    }

    private void OnDisable()
    {
        DOTween.Kill(img,false);
    }
}
