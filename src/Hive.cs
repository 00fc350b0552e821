/*
 * Stationary enemy that periodically plays a throw animation and launches a pooled Minion toward
 * the player, then on a qualifying hit drops under physics and fades out. SetInit schedules
 * Attack, which starts the InitBullet coroutine; OnHit leads to Die and the EffDie coroutine. The
 * isDie flag shared by these stops further launches. OnDisable cancels both the schedule and any
 * running coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;
public class Hive : MonoBehaviour
{
    internal SKEnemy cls;
    bool isInit;
    internal CircleCollider2D collider2d;
    internal Rigidbody2D rigid2d;
    /// <summary>
    /// Set by the first Ground contact; EffDie waits on it before fading.
    /// </summary>
    bool isDown
    ;
    public Minion goBullet;
    public Transform trnBullet;

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Ground")
        {
            isDown = true;
        }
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
    internal void SetInit()
    {
        gameObject.layer = LayerMask.NameToLayer("Enemy");
        gameObject.SetActive(true);
        // Each call lowers the local position by 1.12 from wherever it currently is.
        transform.localPosition -= new Vector3(0, 1.12f);
        transform.localRotation = Quaternion.identity;
        isDown = false;
        isDie = false;
        cls.skAni.loop = true;
        cls.skAni.skeleton.a = 1;
        cls.skAni.AnimationName = string.Empty;
        cls.skAni.AnimationName = "nghi";
        // Frozen on both axes and kinematic, so it stays put until EffDie releases it.
        rigid2d.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezePositionX;
        rigid2d.isKinematic = true;
        collider2d.isTrigger = false;
        // The first Attack comes after 2 s, then one every 3 s; death does not cancel this, Attack
        // just returns while isDie is set.
        InvokeRepeating("Attack",2f,3f);
    }
    void OnDisable()
    {
        CancelInvoke();
        StopAllCoroutines();
    }
    bool isDie;

    void Attack()
    {
        if (isDie)
        {
            return;
        }
        StartCoroutine(InitBullet());
    }
    IEnumerator InitBullet()
    {
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Eneshoot);
        cls.skAni.loop = false;
        cls.skAni.AnimationName = "tha linh";
        yield return new WaitForSeconds(0.2f);
        // Checked again after the wait because a hit may land during the 0.2 s wind-up.
        if (isDie)
        {
            yield break;
        }
        Vector3 target = PlayerController_Mobile.Ins.transform.position;
        string strNameBullet = "Minion";
        // Only fires when the player is below the spawn point; otherwise the looping "nghi"
        // animation is restored and the coroutine ends.
        if (target.y >= trnBullet.position.y)
        {
            cls.skAni.loop = true;
            cls.skAni.AnimationName = "nghi";
            yield break;
        }
        // Probes from 1 to 6 units below the spawn point on every layer; a hit above the player's
        // height raises the target to it, e.g. player at y -3 and a hit at y -2 gives target y -2.
        RaycastHit2D raycast = Physics2D.Linecast(trnBullet.position - new Vector3(0, 1), trnBullet.position - new Vector3(0, 6));
        if (raycast)
        {
            if (raycast.point.y > target.y)
            {
                target.y = raycast.point.y;
            }
        }
        Minion go = null;
        // Reuses the object GetTransformObject returns for the name "Minion" under trnMonster,
        // otherwise instantiates the prefab.
        Transform trn = GamePlayManager.Instance.GetTransformObject(strNameBullet, GamePlayManager.Instance.trnMonster);
        if (trn)
        {
            go = trn.GetComponent<Minion>();
            go.transform.position = trnBullet.position;
        }
        else
        {
            go = Instantiate(goBullet, trnBullet.position, Quaternion.identity);
        }
        go.name = strNameBullet;
        go.transform.SetParent(GamePlayManager.Instance.trnMonster);
        // SetValue starts the Minion's rise and horizontal flight toward this target.
        go.SetValue(target);
        cls.skAni.loop = true;
        cls.skAni.AnimationName = "nghi";
    }
    void Die()
    {
        isDie = true;
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.E9die);
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");
        cls.skAni.loop = false;
        cls.skAni.AnimationName = "bi thuong";
        StartCoroutine(EffDie());
    }

    void OnHit(TypeAttack type)
    {
        // Only attack types listed in SKEnemy.typesAttack kill it; other hits are ignored.
        if (cls.typesAttack.Contains(type))
        {
            Die();
        }
    }



    IEnumerator EffDie()
    {
        yield return new WaitForSeconds(0.2f);
        cls.skAni.AnimationName = "chet";
        yield return new WaitForSeconds(0.6f);

        // Unfreezes and makes the body dynamic so it falls, spinning from a random torque between
        // -10 and 10.
        rigid2d.constraints = RigidbodyConstraints2D.None;
        rigid2d.isKinematic = false;
        rigid2d.AddTorque(Random.Range(-10f, 10f));
        collider2d.isTrigger = false;
        // If it never touches Ground, this wait never ends and the body stays visible.
        yield return new WaitUntil(() => isDown);

        // Takes off 0.1 alpha every 0.1 s, about 1 s from full opacity.
        while (cls.skAni.skeleton.a > 0)
        {
            cls.skAni.skeleton.a -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
        gameObject.SetActive(false);
    }
}
