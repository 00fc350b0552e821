using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Spine;
using DG.Tweening;

/// <summary>
/// Patrolling walker whose shot is fired by the "atk" Spine event rather than by a timer.
/// </summary>
public class Rockat : MonoBehaviour
{
    internal SKEnemy cls;
    bool isMove;
    bool isInit;
    float maxX, maxY;
    float minX, minY;
    float delta = 0.34f;
    public int flip = -1;
    public Transform gun;
    public BulletRockat bullet;
    internal BoxCollider2D collider2d;
    internal Rigidbody2D rigid2d;
    public SkEnemyCheck trnTarget2;
    public SKEnemyCheck2 trnTarget1;
    public byte die;
    Transform trnPlayer;

    void Attack()
    {
        if (!gameObject.activeSelf)
        {
            CancelInvoke();
            return;
        }
        if (die != 0)
        {
            return;
        }
        // Fires only when the player is on the facing side; there is no distance limit.
        if ((trnPlayer.position.x - transform.position.x) * flip < 0)
        {
            return;
        }
        cls.skAni.AnimationName = string.Empty;
        isMove = false;
        // The bullet spawns from the animation event, so a shot is cut if "atk" is interrupted
        // before its event.
        cls.skAni.AnimationName = "atk";
    }

    IEnumerator Move()
    {
        yield return new WaitForSeconds(1.5f);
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
        flip = -1;
        cls.skAni.loop = true;
        cls.skAni.skeleton.a = 1;
        cls.skAni.AnimationName = string.Empty;
        cls.skAni.AnimationName = "nghi";
        rigid2d.isKinematic = false;
        collider2d.isTrigger = false;
        transform.localScale = new Vector3(-flip, 1, 1);

        InvokeRepeating("Attack", 3f, 3f);
        // Subscribing on every SetInit is balanced by the unsubscribe in OnDisable; calling
        // SetInit twice without a disable adds the handler twice.
        cls.skAni.state.Event += new Spine.AnimationState.EventDelegate(State_Event);
    }
    /// <summary>
    /// Spawns a fresh bullet at the gun each shot and resumes walking 1.5 s later.
    /// </summary>
    void State_Event(TrackEntry trackentry, Spine.Event e)
    {
        if (e.Data.Name == "atk")
        {
            BulletRockat newBullet = Instantiate(bullet);
            newBullet.transform.SetParent(GamePlayManager.Instance.trnDestroy);
            newBullet.transform.position = gun.position;
            newBullet.Init(flip);
            if (gameObject.activeSelf)
            {
                StartCoroutine(Move());
            }
        }
    }
    /// <summary>
    /// Overload with the older Spine event signature, kept alongside the TrackEntry one.
    /// </summary>
    void State_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.Name == "atk")
        {
            BulletRockat newBullet = Instantiate(bullet);
            newBullet.transform.SetParent(GamePlayManager.Instance.trnDestroy);
            newBullet.transform.position = gun.position;
            newBullet.Init(flip);

            if (gameObject.activeSelf)
            {
                StartCoroutine(Move());
            }
        }
    }
    void OnDisable()
    {
        cls.skAni.state.Event -= State_Event;
        CancelInvoke();
    }

    void Die()
    {
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.E14die);
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");
        // Random.Range with int bounds excludes the max, so die is 1 or 2, never 0.
        die = (byte)Random.Range(1, 3);
        cls.skAni.loop = false;
        cls.skAni.AnimationName = "chet";
        rigid2d.isKinematic = false;
        // Trigger collider plus torque lets the body spin and fall through the floor until
        // RunCheckDie removes it.
        collider2d.isTrigger = true;
        rigid2d.freezeRotation = false;
        rigid2d.AddTorque(200);
        StartCoroutine(RunCheckDie());
    }
    IEnumerator RunCheckDie()
    {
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
            Die();
        }
    }

    // Update is called once per frame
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
        if (die != 0 || !isMove)
        {
            return;
        }

        // Turn at ledge edge or wall, then walk at 1 unit per second.
        if (!trnTarget1.vacham || trnTarget2.vacham)
        {
            flip = (flip == -1) ? 1 : -1;
            transform.localScale = new Vector3(-flip, 1, 1);
        }
        transform.position += new Vector3(flip * Time.deltaTime, 0);
    }
}
