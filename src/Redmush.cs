/*
 * Ledge-walking enemy that spawns under physics, becomes kinematic on first contact, then walks
 * every physics step, turning at edges and walls. After landing, CheckDie watches the trnCheckDie
 * probe and kills it with the vertical death once that probe stops hitting anything. Hits passed
 * to OnHit choose between a blinking fade in place and a spinning fall off the map, and die keeps
 * death from running twice.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class Redmush : MonoBehaviour
{
    internal SKEnemy cls;
    bool isMove;
    bool isInit;
    float maxX, maxY;
    float minX, minY;
    float delta = 0.34f;
    /// <summary>
    /// Always -1 or 1; scale x is set to -flip and each step moves flip units per second.
    /// </summary>
    int flip = -1;
    internal CircleCollider2D collider2d;
    internal Rigidbody2D rigid2d;
    public SkEnemyCheck trnTarget2;
    public SKEnemyCheck2 trnTarget1;
    public SKEnemyCheck2 trnCheckDie;
    byte die;
    public Vector3 posInit;
    void Awake()
    {
        cls = GetComponent<SKEnemy>();
        collider2d = GetComponent<CircleCollider2D>();
        rigid2d = GetComponent<Rigidbody2D>();
    }
    void Move()
    {
    }
    internal void SetInit()
    {
        gameObject.layer = LayerMask.NameToLayer("Enemy");
        gameObject.SetActive(true);
        die = 0;
        flip = -1;
        cls.skAni.loop = true;
        cls.skAni.skeleton.a = 1;
        cls.skAni.AnimationName = string.Empty;
        cls.skAni.AnimationName = "di chuyen";
        posInit = transform.position;
        rigid2d.isKinematic = false;
        collider2d.isTrigger = false;

        transform.localScale = new Vector3(-flip, 1, 1);
        // Clears the front probe's flag so walking starts with no wall contact.
        trnTarget2.vacham = false;
    }


    void Die(TypeAttack type)
    {
        if (die != 0)
        {
            return;
        }
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Enedie);
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");
        die = 1;
        cls.skAni.loop = false;
        if (type == TypeAttack.Vertical)
        {
            cls.skAni.AnimationName = "chet giam";
            rigid2d.isKinematic = false;
            collider2d.isTrigger = false;
            StartCoroutine(EffDie());
        }
        else
        {
            cls.skAni.AnimationName = "chet ban";
            rigid2d.isKinematic = false;
            collider2d.isTrigger = true;
            rigid2d.freezeRotation = false;
            rigid2d.AddTorque(200);
            StartCoroutine(RunCheckDie());
        }
    }
    IEnumerator EffDie()
    {
        // Holds for 1.5 s (five 0.3 s waits), then blinks for 0.5 s: each later round adds 0.2
        // while alpha is below 1 and subtracts 0.4, so alpha runs about 1, 0.6, 0.4, 0.2, 0, -0.2
        // before deactivation.
        for (int i = 0; i < 10; i ++)
        {
            if (i < 5)
            {
                yield return new WaitForSeconds(0.3f);
            }
            else
            {
                if (cls.skAni.skeleton.a < 1)
                {
                    cls.skAni.skeleton.a += 0.2f;
                }
                yield return new WaitForSeconds(0.05f);
                cls.skAni.skeleton.a -= 0.4f;
                yield return new WaitForSeconds(0.05f);
            }
        }
        gameObject.SetActive(false);
    }

    IEnumerator RunCheckDie()
    {
        // The threshold is Height times the tile size below zero, plus 0.32; the trigger body
        // falls through the floor until it passes it.
        float minY = -GamePlayManager.Instance.Height * MapBase.TileSize+0.32f;
        yield return new WaitUntil(() => (transform.position.y < minY));
        gameObject.SetActive(false);
    }

    void OnHit(TypeAttack type)
    {
        if (cls.typesAttack.Contains(type))
        {
            Die(type);
        }
    }
    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed step, so speed stays 1 unit per second.
    /// </summary>
    void FixedUpdate()
    {
        if(die != 0)
        {
            return;
        }
        // Turns when the ledge probe finds no ground ahead or the front probe reports contact.
        if (!trnTarget1.vacham || trnTarget2.vacham)
        {
            flip = (flip == -1) ? 1 : -1;
            transform.localScale = new Vector3(-flip, 1, 1);
        }
        transform.position += new Vector3(flip*Time.deltaTime,0);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Only contact while dynamic acts: it pins the body as kinematic and starts CheckDie.
        if (!rigid2d.isKinematic)
        {
            rigid2d.isKinematic = true;
            StartCoroutine(CheckDie());
        }
    }
    IEnumerator CheckDie()
    {
        // Dies as a vertical hit once the body probe loses contact, but only while still alive.
        yield return new WaitUntil(() => (!trnCheckDie.vacham) && die == 0);
        Die(TypeAttack.Vertical);
    }
    void OnDisable()
    {
        StopAllCoroutines();
    }
    /// <summary>
    /// huong 0 pushes up and right, 1 pushes up and left, any other value does nothing; the force
    /// only moves the body while it is not kinematic.
    /// </summary>
    void CheckHuong(int huong)
    {
        if (huong == 0)
        {
            rigid2d.AddForce(new Vector2(100, 300));
        }
        else if (huong == 1)
        {
            rigid2d.AddForce(new Vector2(-100, 300));
        }
    }
}
