/*
 * Drives an enemy that is pushed downward each physics step by force until a point one unit above
 * it overlaps cls.vacham. It then becomes a kinematic trigger, and CheckDow steps it down 0.2 per
 * second until it is below rangeY - 3. CheckDow then snaps it to allDelta below posInit and, a
 * second later, restores normal physics. SetInit records posInit and clears the flags; matching
 * attack types kill it through Die.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// ReSharper disable once CheckNamespace
public partial class ChamChim : MonoBehaviour
{
    SKEnemy cls;
    bool isDie;
    public Transform target; // target for attack
    public float allDelta; // bound 
    public bool isFollow; // follow or bound
    float rangeX, rangeY; // vector2 cua bound
    Vector3 posInit; // vi tri setup
    bool isInit, isInitMove;
    public float force = 100;
    Rigidbody2D rigid2d;
    CircleCollider2D collider2d;
    SkEnemyCheck checkUp2;
    void SetInit()
    {
        cls = GetComponent<SKEnemy>();
        posInit = transform.position;
        isInitMove = false;
        checkUp2 = cls.checkUp;
        rigid2d = GetComponent<Rigidbody2D>();
        collider2d = GetComponent<CircleCollider2D>();
        isDie = false;
        isInit = false;
        cls.skAni.AnimationName = "bien mat";
    }
    /// <summary>
    /// Stops coroutines and clears isInit and isDie; isInitMove is left as it was.
    /// </summary>
    void Return()
    {
        StopAllCoroutines();
        isInit = false;
        isDie = false;
    }
    private void FixedUpdate()
    {
        if (isDie) return;
        if (Physics2D.Linecast(transform.position + Vector3.up, transform.position + Vector3.up, cls.vacham)) // va cham nuoc
        {
            rigid2d.isKinematic = true;
            collider2d.isTrigger = true;
            // Starts on every step while in contact, but isInitMove lets only the first run do the
            // descent until SetInit clears it.
            StartCoroutine(CheckDow()); // don trong nuoc
        }
        else
        {
            if (!collider2d.isTrigger)
            {
                // Pushes only while the collider is solid; a negative force pushes upward.
                rigid2d.AddForce(Vector3.down * force);
            }
        }
    }
    public void WaitActive()
    {
        StartCoroutine(Init());
    }

    IEnumerator CheckDow()
    {
        if (isInitMove) yield break;
        isInitMove = true;
        while (transform.position.y >= rangeY - 3)
        {
            // Mathf.Sign(force) sets the step direction: force 100 gives 0.2 down per second, and
            // force -50 gives 0.2 up.
            transform.Translate(Mathf.Sign(force) *Vector3.down * 0.2f);
            yield return new WaitForSeconds(1);
        }
        transform.position = new Vector3(transform.position.x, posInit.y - allDelta);
        yield return new WaitForSeconds(1);
        cls.skAni.AnimationName = "bien mat";
        rigid2d.isKinematic = false;
        collider2d.isTrigger = false;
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
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Enedie);
        isDie = true;
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");
        rigid2d.isKinematic = false;
        collider2d.isTrigger = false;
        cls.skAni.AnimationName = "chet";
        StartCoroutine(EffDie());
    }
    /// <summary>
    /// Waits 6 x 0.3 s = 1.8 s, then runs four 0.1 s cycles that change skeleton.a, so 2.2 s pass
    /// before it is deactivated.
    /// </summary>
    IEnumerator EffDie()
    {
        for (int i = 0; i < 10; i++)
        {
            if (i < 6)
            {
                yield return new WaitForSeconds(.3f);
            }
            else
            {
                if (cls.skAni.skeleton.a < 1)
                {
                    cls.skAni.skeleton.a += 0.2f;
                }
                yield return new WaitForSeconds(.05f);
                cls.skAni.skeleton.a -= 0.4f;
                yield return new WaitForSeconds(.05f);
            }
        }
        gameObject.SetActive(false);

    }
    void OnDisable()
    {
        StopAllCoroutines();
    }
}
