using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Floating enemy that moves between two points with a 0.3 s pause at each end while pulsing its
/// scale.
/// </summary>
public class Poisonmelon : MonoBehaviour
{
    internal SKEnemy cls;
    bool isInit;
    internal CircleCollider2D collider2d;
    internal Rigidbody2D rigid2d;
    bool isUp;
    internal Vector3[] points;
    public Vector3 maxY;
    public Vector3 minY;
    float timeMove;


    void Move()
    {
        // Toggles direction each call; isUp starts false so the first move goes to maxY.
        isUp = !isUp;
        transform.DOMove(isUp ? maxY : minY, timeMove).OnComplete(() =>
        {
            // Invoke rather than a loop so CancelInvoke in OnDisable stops the cycle.
            Invoke("Move", 0.3f);
        });
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Ground")
        {
            cls.skAni.AnimationName = string.Empty;
            cls.skAni.AnimationName = "di chuyen";
        }
    }
    void OnDisable()
    {
        CancelInvoke();
        StopAllCoroutines();
        // Kills both the move tween and the endless scale yoyo, which would otherwise keep
        // running.
        transform.DOKill(false);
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
        // points must hold at least two entries: [0] is the low end, [1] the high end.
        maxY = points[1];
        minY = points[0];
        // Speed is 4 units per second; for example, points 2 units apart give 0.5 s per leg.
        timeMove = Vector3.Distance(minY, maxY) / 4f;
        gameObject.SetActive(true);
        // Loops of -1 repeat forever until killed.
        transform.DOScale(0.9f, 0.8f).SetLoops(-1, LoopType.Yoyo);
        isUp = false;
        cls.skAni.loop = true;
        cls.skAni.skeleton.a = 1;
        cls.skAni.AnimationName = string.Empty;
        cls.skAni.AnimationName = "di chuyen";
        rigid2d.isKinematic = true;
        collider2d.isTrigger = false;
        Invoke("Move", 1f);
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
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");
        cls.skAni.loop = false;
        cls.skAni.AnimationName = "chet";
        rigid2d.isKinematic = true;
        collider2d.isTrigger = false;
        StartCoroutine(EffDie());
    }
    IEnumerator EffDie()
    {
        while (cls.skAni.skeleton.a > 0)
        {
            cls.skAni.skeleton.a -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
        gameObject.SetActive(false);
    }

    void Update()
    {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.S))
        {
            SetInit();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            Die();
        }
#endif
    }
}
