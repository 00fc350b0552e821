/*
 * An enemy that moves up and down between two points around its spawn. SetInit shifts it by
 * (-0.32, -0.32), sets maxY 1.2 above and minY 1 below that spot, and calls Move after 1 s; Move
 * flips isUp, tweens to the chosen point in 2 s and calls itself again 3 s after arriving. A
 * matching hit calls Die, which stops the cycle and fades it out before deactivating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using System.Linq;
using DG.Tweening;

public class Handy : MonoBehaviour
{
    internal SKEnemy cls;
    #region UnityCallbacks
    bool isInit;

    internal BoxCollider2D collider2d;
    internal Rigidbody2D rigid2d;
    bool isUp;
    Vector3 maxY, minY;
    DG.Tweening.Tweener tween;

    private void Move()
    {
        // isUp starts false, so the first trip goes up to maxY.
        isUp = !isUp;
        tween = transform.DOMove(isUp ? maxY : minY, 2f).OnComplete(()=>
        {
            Invoke("Move", 3);
        });
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Ground")
        {
            cls.skAni.AnimationName = string.Empty;
            cls.skAni.AnimationName = "di chuyen";
        }
    }
    void Awake()
    {
        cls = GetComponent<SKEnemy>();
        cls.skAni.loop = true;
        cls.skAni.AnimationName = string.Empty;
        collider2d = GetComponent<BoxCollider2D>();
        rigid2d = GetComponent<Rigidbody2D>();
        isInit = true;
    }

    internal void SetInit()
    {
        gameObject.layer = LayerMask.NameToLayer("Enemy");
        // The shift applies on every call, so repeated SetInit calls on one instance move it
        // further.
        transform.position -= new Vector3(0.32f, 0.32f);
        maxY = transform.position + new Vector3(0, 1.2f);
        minY = transform.position + new Vector3(0, -1f);
        this.gameObject.SetActive(true);
        isUp = false;
        cls.skAni.loop = true;
        cls.skAni.skeleton.a = 1f;
        cls.skAni.AnimationName = string.Empty;
        cls.skAni.AnimationName = "di chuyen";

        // Kinematic, so the tween rather than gravity places it.
        rigid2d.isKinematic = true;
        collider2d.isTrigger = false;

        Invoke("Move", 1f);
    }

    private void OnHit(TypeAttack type)
    {
        if (cls.typesAttack.Contains(type))
        {
            Die();
        }
    }

    private void Die()
    {
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Enedie);
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");

        cls.skAni.loop = false;
        cls.skAni.AnimationName = "chet";

        // Staying kinematic, with the movement stopped, keeps the body where it is while it fades.
        rigid2d.isKinematic = true;
        collider2d.isTrigger = false;
        tween.Kill();
        // The pending Move is cancelled along with the tween so the cycle cannot restart.
        CancelInvoke("Move");

        StartCoroutine(EffDie());
    }

    private IEnumerator EffDie()
    {
        while (cls.skAni.skeleton.a > 0f)
        {
            cls.skAni.skeleton.a -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
        this.gameObject.SetActive(false);
    }
    private void OnDisable()
    {
        // Clears any tween, coroutine or queued Move so a reused instance starts only from
        // SetInit.
        tween.Kill();
        StopAllCoroutines();
        CancelInvoke();
    }
    #endregion
    #region Implement Interface Methods.
    #endregion
    #region CustomMethods.
    #endregion
}
