using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using System.Linq;

/// <summary>
/// Walker that drops until it first lands, then patrols and dies when its support probe loses
/// contact.
/// </summary>
public class Crysmush : MonoBehaviour
{
    internal SKEnemy cls;
    #region Properties.
    bool isMove;

    bool isInit;

    float maxX;
    float maxY;
    float minX;
    float minY;
    internal CircleCollider2D collider2d;
    internal Rigidbody2D rigid2d;
    public SkEnemyCheck trnTarget2;
    public SKEnemyCheck2 trnTarget1, trnCheckDie;
    #endregion
    #region UnityCallbacks
    public Vector3 posInit;
    byte die;
    private int flip = -1;
    float delta = 0.34f;

    void Awake()
    {
        cls = GetComponent<SKEnemy>();
        collider2d = GetComponent<CircleCollider2D>();
        rigid2d = GetComponent<Rigidbody2D>();
    }
    private void Move()
    {

    }

    internal void SetInit()
    {
        gameObject.layer = LayerMask.NameToLayer("Enemy");
		this.gameObject.SetActive(true);

        // isInit false means it has not landed; the first collision then sets up the death check.
        isInit = false;
        die = 0;
        flip = -1;

        cls.skAni.loop = true;
        cls.skAni.skeleton.a = 1f;
        cls.skAni.AnimationName = string.Empty;
        cls.skAni.AnimationName = "di chuyen";

        posInit = transform.position;

        rigid2d.isKinematic = false;
        collider2d.isTrigger = false;
        transform.localScale = new Vector3(-flip, 1, 1);
    }

    private void Die()
    {
        // Only die == 1 blocks a repeat, which is the only value ever set.
        if (die == 1)
            return;
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Enedie);
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");

        SKGameManager.TotalEnemy(1);
        die = 1;
        cls.skAni.loop = false;
        cls.skAni.AnimationName = "chet ban";
        rigid2d.isKinematic = false;
        collider2d.isTrigger = true;
        rigid2d.freezeRotation = false;
        rigid2d.AddTorque(200);
        StartCoroutine(RunCheckDie());

        // Clearing the wall flag stops a stale contact from affecting a reused instance.
        trnTarget2.vacham = false;
    }

    private IEnumerator RunCheckDie()
    {
        float minY = -GamePlayManager.Instance.Height * MapBase.TileSize + 0.32f;

        yield return new WaitUntil(()=> { return transform.position.y < minY; });

        this.gameObject.SetActive(false);
    }
    private void OnHit(TypeAttack type)
    {
        
        if (cls.typesAttack.Contains(type))
        {
            Die();
        }
    }
    /// <summary>
    /// Pushes up and sideways: 0 goes right, 1 goes left.
    /// </summary>
    private void CheckHuong(int huong)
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
    private IEnumerator CheckDie()
    {
        // Dies as soon as the check probe no longer touches anything.
        yield return new WaitUntil(()=> { return !trnCheckDie.vacham; });
        Die();
    }
    private IEnumerator EffDie()
    {
        yield return new WaitForSeconds(1f);
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Runs only on the first contact after init; the body becomes kinematic so the patrol moves it
    /// by transform.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if(!isInit)
        {
            isInit = true;
            rigid2d.isKinematic = true;
            StartCoroutine(CheckDie());
        }
    }
    private void FixedUpdate()
    {
        // In the editor, keyboard S and D reset and kill it directly; GetKeyDown inside
        // FixedUpdate can miss presses on frames without a physics step.
#if UNITY_EDITOR
        if(Input.GetKeyDown(KeyCode.S))
        {
            SetInit();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            Die();
        }
#endif
        if (die != 0)
            return;
        if (!trnTarget1.vacham || trnTarget2.vacham)
        {
            flip = flip == -1 ? 1 : -1;
            transform.localScale = new Vector3(-flip, 1, 1);
        }

        this.transform.position += new Vector3(flip * Time.deltaTime, 0);
    }

    private void OnDisable()
    {
        isInit = false;
    }
    #endregion
    #region Implement Interface Methods.
    #endregion
    #region CustomMethods.
    #endregion
}
