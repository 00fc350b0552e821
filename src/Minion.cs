using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;
/// <summary>
/// Flying projectile enemy: rises to the target height, flies horizontally for 2 s, then dies.
/// </summary>
public class Minion : MonoBehaviour
{
    internal SKEnemy cls;
    bool isInit;
    int arrow;
    internal CircleCollider2D collider2d;
    internal Rigidbody2D rigid2d;
    Tweener tween;
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Touching ground or the player kills it immediately.
        if (collision.transform.tag == "Ground" || collision.transform.tag == "Player")
            Die();
    }
    void Awake()
    {
        cls = GetComponent<SKEnemy>();
        cls.skAni.loop = true;
        cls.skAni.AnimationName = string.Empty;
        collider2d = GetComponent<CircleCollider2D>();
        rigid2d = GetComponent<Rigidbody2D>();
        isInit = true;
    }
    internal void SetValue(Vector3 target)
    {
        // arrow is -1 when the target is to the right; Init moves by -arrow*10, so -1 means +10
        // units in x.
        arrow = (target[0] > transform.position[0]) ? -1 : 1;
        cls.skAni.skeleton.flipX = (arrow == -1) ? true : false;
        cls.skAni.loop = true;
        cls.skAni.skeleton.a = 1;
        cls.skAni.AnimationName = string.Empty;
        cls.skAni.AnimationName = "bay";
        // First tween moves vertically to 1 unit above the target over 1 s; the horizontal flight
        // starts only after it finishes.
        tween = transform.DOMoveY(target.y + 1, 1).OnComplete(() =>
        {
            Init(target);
        });
    }
    internal void Init(Vector3 target)
    {
        gameObject.layer = LayerMask.NameToLayer("Enemy");
        gameObject.SetActive(true);
        rigid2d.isKinematic = true;
        collider2d.isTrigger = false;
        // Linear 10-unit sweep over 2 s; reaching the end counts as death.
        tween = transform.DOLocalMoveX(transform.localPosition.x - arrow*10, 2).SetEase(Ease.Linear).OnComplete(()=> Die());
    }

    void OnHit(TypeAttack type)
    {
        if (cls.typesAttack.Contains(type))
        {
            Die();
        }
    }
    void Die()
    {
        ManagerSound.Instance.PlaySound(transform.position,ManagerSound.Instance.Enedie, 1f);
        // Stops the rise or flight tween so the dying sprite stays in place; tween is null if
        // death happens before SetValue has run.
        tween.Kill(false);
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");
        cls.skAni.loop = false;
        cls.skAni.AnimationName = "chet";
        rigid2d.isKinematic = true;
        collider2d.isTrigger = false;
        StartCoroutine(EffDie());
    }
    IEnumerator EffDie()
    {
        // Fades 0.1 alpha every 0.1 s, about 1 s to invisible, then returns to the pool.
        while (cls.skAni.skeleton.a > 0)
        {
            cls.skAni.skeleton.a -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
        gameObject.SetActive(false);
    }
    void OnDisable()
    {
        StopAllCoroutines();
        tween.Kill(false);
    }
    // Update is called once per frame
    void Update()
    {
#if UNITY_EDITOR
        if(Input.GetKeyDown(KeyCode.D))
        {
            Die();
        }
#endif
    }
}
