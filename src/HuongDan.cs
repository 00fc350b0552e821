/*
 * Fades a hint sprite in when the player's object enters this trigger and out when it leaves,
 * turning the renderer off once the fade-out ends.
 */
using DG.Tweening;
using UnityEngine;

public class HuongDan : MonoBehaviour
{
    public SpriteRenderer spriteRenderHuongDan;
    public int id;
    // Start is called before the first frame update
    void Start()
    {
        spriteRenderHuongDan.enabled = false;
    }
    void InitHuongDan(int prId)
    {
        id = prId;
        spriteRenderHuongDan.enabled = false;
        // id indexes DataManager's hint sprite list, so it must be inside that list's range.
        spriteRenderHuongDan.sprite = DataManager.Instance.spritesHuongDan[id];
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the player's entry shows the sprite; other colliders leave it as it is.
        if (collision.gameObject != PlayerController_Mobile.Ins.gameObject)
            return;
        // Killing running tweens first stops an unfinished fade-out from completing later and
        // hiding the sprite that is being shown again.
        spriteRenderHuongDan.DOKill();
        spriteRenderHuongDan.color = new Color (1, 1, 1, 0);
        spriteRenderHuongDan.enabled = true;
        spriteRenderHuongDan.DOColor(new Color(1, 1, 1, 1), 0.4f);
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject == PlayerController_Mobile.Ins.gameObject)
        {
            spriteRenderHuongDan.DOKill();
            spriteRenderHuongDan.DOColor(new Color(1, 1, 1, 0), 1)
                .OnComplete(() =>
                {
                    spriteRenderHuongDan.enabled = false;
                });
        }
    }
    private void OnDisable()
    {
        // Stops any fade still running on the renderer when this object is disabled.
        spriteRenderHuongDan.DOKill();
    }
}
