/*
 * A walking enemy that stops to shoot when the player is ahead of it and close. SetInit resets it,
 * starts Move, which resumes walking after 1.5 s, and schedules Attack every 3 s. Attack halts
 * walking, plays "ban" and listens for its "ban" event, which spawns a bullet and starts Move
 * again; State_Complete then returns to looping "boi". A matching hit calls Die, after which a
 * fade and a fall-below-map check race to deactivate it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using System.Linq;
using DG.Tweening;
public class CaNgao : MonoBehaviour
{
    /// <summary>
    /// Assigned in SetInit, not Awake, so SetInit must run before Attack, Die or OnDisable use it.
    /// </summary>
    internal SKEnemy cls;
    #region Properties.
    public Transform trnPlayer;
    bool isMove;

    bool isInit;

    float maxX;
    float maxY;
    float minX;
    float minY;
    #endregion
    #region UnityCallbacks
    #endregion
    #region Implement Interface Methods.
    #endregion
    #region CustomMethods.
    public Transform gun;
    public GameObject bullet;
    internal CircleCollider2D collider2d;
    internal Rigidbody2D rigid2d;
    public SkEnemyCheck trnTarget2;
    float delta = 0.34f;
    /// <summary>
    /// -1 walks left and +1 right; wherever localScale is set, its x is -flip.
    /// </summary>
    public int flip = -1;
    /// <summary>
    /// 0 while alive; Die sets 1, after which Attack, Move and Update do nothing.
    /// </summary>
    public byte die;

    private void Attack()
    {
        if (!this.gameObject.activeSelf)
        {
            CancelInvoke();
            return;
        }

        if (die != 0)
            return;

        // Skips when the player is behind or farther than 6.4. With flip -1, enemy x 5 and player
        // x 3: (3 - 5) * -1 = 2, not negative, so the player counts as in front.
        if ( ( (trnPlayer.position.x - transform.position.x) * flip) < 0f ||
            Vector3.Distance(trnPlayer.position, transform.position) > 6.4f)
            return;

        cls.skAni.AnimationName = string.Empty;
        isMove = false;
        cls.skAni.AnimationName = "ban";
        // Removing before adding keeps a single subscription, so each "ban" event spawns one
        // bullet even though Attack repeats.
        cls.skAni.state.Event -= State_Event;
        cls.skAni.state.Event += State_Event;
    }

    private void State_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if(e.Data.name == "ban")
        {
            GameObject go = Instantiate(bullet);
            go.transform.position = gun.position;
            // A coroutine cannot start on an inactive object, so walking resumes only while the
            // enemy is still active.
            if (this.gameObject.activeSelf)
            {
                StartCoroutine(Move());
            }
            // The bullet travels 10 units along flip in 2 s at constant speed, then is destroyed.
            go.transform.DOMove(gun.position + new Vector3(10 * flip, 0), 2f).SetEase(Ease.Linear).OnComplete(()=>
            {
                Destroy(go);
            });
        }
    }

    internal Vector3 posInit;
    private IEnumerator Move()
    {
        yield return new WaitForSeconds(1.5f);

        if (die != 0)
            yield break;

        cls.skAni.AnimationName = string.Empty;
        isMove = true;
        cls.skAni.AnimationName = "boi";
    }

    private void Awake()
    {
        collider2d = GetComponent<CircleCollider2D>();
        rigid2d = GetComponent<Rigidbody2D>();
    }

    internal void SetInit()
    {
        trnPlayer = PlayerController_Mobile.Ins.transform;
        cls = GetComponent<SKEnemy>();
        cls.skAni.loop = true;
        cls.skAni.AnimationName = "boi";

        isMove = false;
        isInit = true;

        gameObject.layer = LayerMask.NameToLayer("Enemy");
		this.gameObject.SetActive(true);
        die = 0;

        flip = -1;

        cls.skAni.loop = true;
        cls.skAni.skeleton.a = 1f;
        cls.skAni.AnimationName = string.Empty;
        cls.skAni.AnimationName = "boi";

        posInit = transform.position;

        collider2d.isTrigger = false;
        // Undoes the death spin (SKEnemy's OnEnable sets it upright): rotation frozen again, at rest.
        rigid2d.freezeRotation = true;
        rigid2d.velocity = Vector2.zero;
        rigid2d.angularVelocity = 0f;
        transform.localScale = new Vector3(-flip, 1, 1);

        StartCoroutine(Move());
        // First Attack comes 3 s after init, then every 3 s; Attack cancels it once it finds the
        // object inactive.
        InvokeRepeating("Attack", 3, 3);
        // Removed in OnDisable, so each activation through SetInit holds one subscription.
        cls.skAni.state.Complete += State_Complete;
    }

    private void State_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if(state.GetCurrent(trackIndex).animation.name == "ban")
        {
            cls.skAni.loop = true;
            cls.skAni.AnimationName = "boi";
        }    
    }

    private void Die()
    {
        if (die != 0)
            return;
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Enedie);
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");
        die = 1;
        cls.skAni.loop = false;
        cls.skAni.AnimationName = "chet";

        // A trigger collider with rotation unfrozen and torque makes the body tumble and drop
        // through the ground.
        collider2d.isTrigger = true;
        rigid2d.freezeRotation = false;
        rigid2d.AddTorque(200);

        StartCoroutine(EffDie());
        // Whichever finishes first, the fade or the fall below the map, deactivates the object.
        StartCoroutine(RunCheckDie());
    }

    private IEnumerator RunCheckDie()
    {
        float minY = -GamePlayManager.Instance.Height * MapBase.TileSize + 0.32f;

        yield return new WaitUntil(()=> { return transform.position.y < minY; });

        this.gameObject.SetActive(false);
    }

    private IEnumerator EffDie()
    {
        // Lowers alpha by 0.1 every 0.1 s, about one second from full opacity.
        while (cls.skAni.skeleton.a > 0f)
        {
            cls.skAni.skeleton.a -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }

        this.gameObject.SetActive(false);
    }

    private void OnHit(TypeAttack type)
    {
        if (cls.typesAttack.Contains(type))
        {
                Die();
        }
    }
    private void OnDisable()
    {
        this.transform.DOKill();
        StopAllCoroutines();

        cls.skAni.state.Event -= State_Event;
        cls.skAni.state.Complete -= State_Complete;
    }
    void Update()
    {
        if (die != 0)
            return;

        if (!isMove)
            return; 

        if(trnTarget2.vacham)
        {
            flip = flip == -1 ? 1 : -1;
            transform.localScale = new Vector3(-flip, 1, 1);
        }

        // Moves 1 unit per second in the flip direction.
        this.transform.position += new Vector3(flip * Time.deltaTime, 0);
    }
    #endregion
}
