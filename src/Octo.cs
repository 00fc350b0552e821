using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Patrolling ledge walker that shoots a straight bullet at the player when it faces them within
/// range.
/// </summary>
public class Octo : MonoBehaviour
{
    internal SKEnemy cls;
    bool isMove;
    bool isInit;
    float maxX, maxY;
    float minX, minY;
    float delta = 0.34f;
    public int flip = -1;
    public Transform gun;
    public GameObject bullet;
    internal CircleCollider2D collider2d;
    internal Rigidbody2D rigid2d;
    public SkEnemyCheck trnTarget2;
    public SKEnemyCheck2 trnTarget1;
    public byte die;
    internal Vector3 posInit;
    Transform trnPlayer;

    void Attack()
    {
        if(!gameObject.activeSelf)
        {
            CancelInvoke();
            return;
        }
        if (die != 0)
        {
            return;
        }
        // Skips the shot when the player is behind (sign of dx times flip is negative) or more
        // than 6.4 units away.
        if ((trnPlayer.position.x - transform.position.x) * flip < 0 || Vector3.Distance(trnPlayer.position, transform.position) > 6.4f)
        {
            return;
        }
        cls.skAni.AnimationName = string.Empty;
        // Stops walking during the shot; Move resumes walking after 1.5 s.
        isMove = false;
        cls.skAni.AnimationName = "ban";
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Eneshoot);
        Transform trn = null;
        // Pooled bullets are looked up by the prefab's name under "other", so new instances get
        // that same name.
        trn = GamePlayManager.Instance.GetTransformObject(bullet.name, GamePlayManager.Instance.other);
        if (trn)
        {
            trn.position = gun.position;
            trn.rotation = Quaternion.identity;
        }
        else
        {
            trn = Instantiate(bullet).transform;
            trn.name = bullet.name;
            trn.position = gun.position;
            trn.rotation = Quaternion.identity;
            trn.SetParent(GamePlayManager.Instance.other);
        }
        // StartCoroutine throws on an inactive object, hence the check.
        if(gameObject.activeSelf)
        {
            StartCoroutine(Move());
        }
        // Bullet travels 10 units in the facing direction over 2 s, then deactivates for reuse.
        trn.DOMove(gun.position + new Vector3(flip * 10, 0), 2).SetEase(Ease.Linear).OnComplete(() => trn.gameObject.SetActive(false));
    }

    IEnumerator Move()
    {
        yield return new WaitForSeconds(1.5f);
        // Dying during the wait leaves the death animation untouched.
        if (die != 0)
        {
            yield break;
        }
        cls.skAni.AnimationName = string.Empty;
        isMove = true;
        cls.skAni.AnimationName = "di chuyen";
    }
    void Awake()
    {
        collider2d = GetComponent<CircleCollider2D>();
        rigid2d = GetComponent<Rigidbody2D>();
    }
    internal void SetInit()
    {
        cls = GetComponent<SKEnemy>();
        cls.skAni.loop = true;
        cls.skAni.AnimationName = "di chuyen";
        // Cached here because Attack reads it every call.
        trnPlayer = PlayerController_Mobile.Ins.transform;
        isMove = false;
        // Cleared so the first collision after spawn pins the body as kinematic again.
        isInit = false;
        transform.rotation = Quaternion.identity;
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
        // Scale x is -flip, so the default flip of -1 gives scale +1.
        transform.localScale = new Vector3(-flip, 1, 1);
        StartCoroutine(Move());
        // First shot after 3 s, then every 3 s.
        InvokeRepeating("Attack", 3f, 3f);
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Falls under physics until first contact, then becomes kinematic so Update can move it
        // directly.
        if (!isInit)
        {
            isInit = true;
            rigid2d.isKinematic = true;
        }
    }


    void Die(TypeAttack type)
    {
        // die guards against running death twice from repeated hits.
        if (die != 0)
        {
            return;
        }
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Enedie);
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");
        die = 1;
        cls.skAni.loop = false;
        // A vertical hit fades in place; any other type knocks it spinning through the floor as a
        // trigger.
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
    IEnumerator RunCheckDie()
    {
        // Deactivates once it falls below the visible bottom; for example, Height 10 gives minY =
        // -6.08.
        float minY = -GamePlayManager.Instance.Height * MapBase.TileSize + 0.32f;
        yield return new WaitUntil(() => (transform.position.y < minY));
        gameObject.SetActive(false);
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

    void OnHit(TypeAttack type)
    {
        if (cls.typesAttack.Contains(type))
        {
            Die(type);
        }
    }
    void OnDisable()
    {
        transform.DOKill(false);
        StopAllCoroutines();
    }
    void Update()
    {
#if UNITY_EDITOR
        if(Input.GetKeyDown(KeyCode.S))
        {
            SetInit();
        }
#endif
        if (die != 0 || !isMove)
        {
            return;
        }
        
        // Turns when the ledge probe loses ground (edge) or the front probe hits something (wall).
        if (!trnTarget1.vacham ||  trnTarget2.vacham)
        {
            flip = (flip == -1) ? 1 : -1;
            transform.localScale = new Vector3(-flip, 1, 1);
        }
        // Walks at 1 unit per second in the facing direction.
        transform.position += new Vector3(flip * Time.deltaTime, 0);
    }
}
