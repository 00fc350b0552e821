/*
 * A hopping enemy driven by a self-rescheduling Move: SetInit resets it and calls Move after 1 s,
 * and each Move schedules the next 1.5 s later. Move either turns around or jumps forward, and
 * landing on Ground returns it to "dung im". A matching hit calls Die, which stops the loop,
 * counts the kill and removes the enemy by a flicker for a Vertical hit or a spinning fall for
 * All.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using System.Linq;

public class Cheese : MonoBehaviour
{
    internal SKEnemy cls;
    #region Properties.
    public BoxCollider2D collider2d;
    public Rigidbody2D rigid2d;
    public SkEnemyCheck trnTarget1, trnTarget2;
    private Transform trnPlayer;
    bool jump;

    bool isInit;

    float maxX;
    float maxY;
    float minX;
    float minY;
    #endregion
    #region UnityCallbacks
    float delta = 0.34f;
    public int flip = -1;
    /// <summary>
    /// 0 while alive; Die sets 1 or 2 (the int Random.Range excludes 3), and any nonzero value
    /// blocks a second Die.
    /// </summary>
    public byte die;
    public Vector3 posInit;

    private void Move()
    {
        if (!trnTarget1.vacham || trnTarget2.vacham)
        {
            flip = flip == -1 ? 1 : -1;
            transform.localScale = new Vector3(-flip, 1, 1);
        }
        else
        {
            cls.skAni.AnimationName = string.Empty;
            cls.skAni.AnimationName = "nhay";
            // With flip -1 this is (-1.5, 3): a hop in the facing direction.
            rigid2d.velocity = new Vector2(flip, 2f) * 1.5f;
        }

        Invoke("Move", 1.5f);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.transform.tag == "Ground")
        {
            // Assigning only FreezeRotation also lifts the x freeze that a Player contact sets
            // below.
            rigid2d.constraints = RigidbodyConstraints2D.FreezeRotation;
            cls.skAni.AnimationName = string.Empty;
            cls.skAni.AnimationName = "dung im";
        }
        if (collision.transform.tag == "Player")
        {
            // Pins horizontal position while touching the player, until the next Ground contact
            // replaces the constraints.
            rigid2d.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        }
    }

    private void Awake()
    {
        trnPlayer = PlayerController_Mobile.Ins.transform;
        isInit = true;
    }

    internal void SetInit()
    {
        cls = GetComponent<SKEnemy>();
        cls.skAni.loop = true;
        cls.skAni.AnimationName = "dung im";
        trnPlayer = PlayerController_Mobile.Ins.transform;
        isInit = true;
        cls.isDie = false;

        gameObject.layer = LayerMask.NameToLayer("Enemy");
		this.gameObject.SetActive(true);
        die = 0;

        flip = -1;

        posInit = transform.position;

        // This later loop setting is the one in force, so "dung im" here plays once.
        cls.skAni.loop = false;
        cls.skAni.skeleton.a = 1f;
        cls.skAni.AnimationName = string.Empty;
        cls.skAni.AnimationName = "dung im";
        rigid2d.isKinematic = false;
        collider2d.isTrigger = false;
        transform.localScale = new Vector3(-flip, 1, 1);
        Invoke("Move", 1f);
    }

    private void OnHit(TypeAttack type)
    {
        if (cls.typesAttack.Contains(type))
        {
            Die(type);
        }
    }

    private void Die(TypeAttack type)
    {
        if (die != 0)
            return;
        // Stops the pending Move so the dead enemy neither turns nor hops.
        CancelInvoke();
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Enedie);
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");
        SKGameManager.TotalEnemy(1);
        cls.isDie = true;
        die = (byte)Random.Range(1, 3);
        cls.skAni.loop = false;
        // Vertical and All are the only types here that start a coroutine ending in deactivation.
        if(type == TypeAttack.Vertical)
        {
            cls.skAni.AnimationName = "chet giam";
            rigid2d.isKinematic = false;
            collider2d.isTrigger = false;
            StartCoroutine(EffDie());
        }
        else if(type == TypeAttack.All)
        {
            cls.skAni.AnimationName = "chet ban";
            rigid2d.isKinematic = false;
            collider2d.isTrigger = true;
            rigid2d.freezeRotation = false;
            rigid2d.AddTorque(200);
            StartCoroutine(RunCheckDie());
        }
    }

    private IEnumerator RunCheckDie()
    {
        float minY = -GamePlayManager.Instance.Height * MapBase.TileSize + 0.32f;

        yield return new WaitUntil(()=> { return transform.position.y < minY; });

        this.gameObject.SetActive(false);
    }

    private IEnumerator EffDie()
    {
        // Five 0.1 s passes: alpha goes 1 to 0.6, 0.8 to 0.4, 0.6 to 0.2, 0.4 to 0, 0.2 to -0.2, a
        // flicker lasting about half a second.
        for (int i = 0; i < 5; i++)
        {
            if (cls.skAni.skeleton.a < 1f)
            {
                cls.skAni.skeleton.a += 0.2f;
            }
            yield return new WaitForSeconds(0.05f);
            cls.skAni.skeleton.a -= 0.4f;
            yield return new WaitForSeconds(0.05f);
        }

        this.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        // Also cancels the Move loop, so a reused instance needs SetInit to start it again.
        CancelInvoke();
    }
    #endregion
    #region Implement Interface Methods.
    #endregion
    #region CustomMethods.
    #endregion
}
