/*
 * Enemy that fires every three seconds, starting three seconds after SetInit. Attack plays the
 * "roi cuc nhay" clip and places a bullet at the gun, reusing one from GamePlayManager or
 * instantiating a new one. Move then returns the enemy to idle after 1.5 seconds. OnHit kills it
 * only for attack types listed on its SKEnemy, and Die fades it out and deactivates it.
 */
using System.Collections;
using System.Linq;
using Spine.Unity;
using UnityEngine;

public class Toxyc : MonoBehaviour
{
    internal SKEnemy cls;

    bool isMove;
    bool isInit;
    float maxX;
    float maxY;
    float minX;
    float minY;

    public Transform gun;
    public GameObject bullet;

    internal BoxCollider2D collider2d;
    internal Rigidbody2D rigid2d;

    /// <summary>
    /// Zero while alive. Die sets it to 1 or 2, and Attack and Move check it so the dead enemy
    /// stops acting.
    /// </summary>
    public byte die;

    Transform trnPlayer;
    float delta = 0.34f;

    void Attack()
    {
        if (!gameObject.activeSelf)
        {
            CancelInvoke();
            return;
        }

        if (die != 0) return;

        // Clearing the name first forces the following clip to restart even if it is already
        // playing.
        cls.skAni.AnimationName = string.Empty;

        isMove = false;
        cls.skAni.AnimationName = "roi cuc nhay";

        var newBullet = GamePlayManager.Instance.GetTransformObject(bullet.name, GamePlayManager.Instance.other);

        if (newBullet)
        {
            newBullet.position = gun.position;
            newBullet.rotation = Quaternion.identity;
        }
        else
        {
            newBullet = Instantiate(bullet).transform;
            // Named after the prefab, which is the same name Attack passes to GetTransformObject.
            newBullet.name = bullet.name;
            newBullet.position = gun.position;
            newBullet.rotation = Quaternion.identity;
            newBullet.SetParent(GamePlayManager.Instance.other);
        }

        if (gameObject.activeSelf)
        {
            StartCoroutine(Move());
        }
    }

    IEnumerator Move()
    {
        yield return new WaitForSeconds(1.5f);
        if (die != 0) yield break;
        cls.skAni.AnimationName = string.Empty;
        isMove = true;
        cls.skAni.AnimationName = "nghi";
    }

    void Awake()
    {
        collider2d = GetComponent<BoxCollider2D>();
        rigid2d = GetComponent<Rigidbody2D>();
    }

    internal void SetInit()
    {
        cls = GetComponent<SKEnemy>();
        cls.skAni.loop = true;
        cls.skAni.AnimationName = "nghi";
        trnPlayer = PlayerController_Mobile.Ins.transform;
        isMove = false;

        isInit = true;
        gameObject.layer = LayerMask.NameToLayer("Enemy");
        gameObject.SetActive(true);
        die = 0;

        cls.skAni.loop = true;
        cls.skAni.skeleton.a = 1;
        cls.skAni.AnimationName = string.Empty;
        cls.skAni.AnimationName = "nghi";

        rigid2d.isKinematic = true;
        collider2d.isTrigger = false;
        InvokeRepeating("Attack", 3f, 3f);

        transform.position += new Vector3(0, -0.1f);
    }

    void Die()
    {
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Enedie);
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");

        // Integer Random.Range excludes its maximum, so this yields 1 or 2.
        die = (byte)Random.Range(1, 3);

        cls.skAni.loop = false;
        cls.skAni.AnimationName = (die == 1 ? "chet" : "chet");

        // Made non-kinematic so physics moves the body while it fades.
        rigid2d.isKinematic = false;
        collider2d.isTrigger = false;

        StartCoroutine(EffDie());
    }
    IEnumerator EffDie()
    {
        while (cls.skAni.skeleton.a > 0)
        {
            // Alpha drops by 0.1 every 0.1 seconds, so the enemy fades out in about one second.
            cls.skAni.skeleton.a -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
        gameObject.SetActive(false);
    }

    void OnHit(TypeAttack type)
    {
        if (cls.typesAttack.Contains(type))
        {
            Die();
        }
    }

    void OnDisable()
    {
        CancelInvoke();
        StopAllCoroutines();
    }
}
