/*
 * Runs a flying boss that shuttles between two points, throws eggs and loses 10 blood per hit.
 * OnEnable resets blood and skin and waits for points to hold two entries before starting the
 * tween loop. It also schedules Attack, which reschedules itself every 6 s. Hits arrive through
 * Weapon-tagged triggers. Die cancels all of this, disables player control and hands off to Win
 * after 2 s.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class Boss1 : MonoBehaviour
{
    /// <summary>
    /// Egg targets; a throw picks index 0 to 2, so each list needs at least three entries.
    /// </summary>
    public List<Vector2> eggPointsLeft, eggPointsRight;
    /// <summary>
    /// Patrol ends; Move reads index 0 or 1 from right.GetHashCode(), which is 1 for true and 0 for
    /// false.
    /// </summary>
    public List<Vector3> points;

    public SkeletonAnimation skAni;
    public int bloodDefault, blood;
    public bool right = true;
    public GameObject egg;
    private float distance;

    private void OnEnable()
    {
        blood = bloodDefault;
        skAni = GetComponent<SkeletonAnimation>();
        skAni.skeleton.flipX = false;
        skAni.initialSkinName = "binh thuong";
        skAni.Initialize(true);
        Fly();
        StartCoroutine(WaitInit());
        Invoke("Attack", 6);
        GetComponent<Rigidbody2D>().gravityScale = 0;
    }

    private void OnDisable()
    {
        transform.DOKill();
        StopAllCoroutines();
        CancelInvoke();
    }

    private IEnumerator WaitInit()
    {
        yield return new WaitUntil(() => points.Count >= 2);
        FireballMove();
    }

    private void ChangeSkin()
    {
        skAni.initialSkinName = "sml";
        skAni.Initialize(true);
        if (right)
            skAni.skeleton.flipX = true;
        else
            skAni.skeleton.flipX = false;
    }

    private void Fly()
    {
        skAni.AnimationName = string.Empty;
        skAni.loop = true;
        skAni.AnimationName = "bay";
    }

    private void Hit()
    {
        skAni.AnimationName = string.Empty;
        skAni.loop = false;
        skAni.AnimationName = "bi danh";
        // Each hit costs 10. With bloodDefault 100, hits 5 to 9 (blood 50 down to 10) reapply the
        // damaged skin, and hit 10 schedules Die after 1 s; later hits schedule nothing.
        blood -= 10;
        if (blood > 0 && blood <= bloodDefault / 2)
        {
            ChangeSkin();
            Invoke("Fly", 0.4f);
        }
        else if (blood <= 0 && blood + 10 > 0)
        {
            Invoke("Die", 1); // destroy =))          
        }
    }

    private void AniAttack()
    {
        skAni.AnimationName = string.Empty;
        skAni.loop = false;
        skAni.AnimationName = "nem trung";
    }

    /// <summary>
    /// Stops every scheduled call, coroutine and tween so the boss halts, then restores gravity so
    /// it falls.
    /// </summary>
    private void Die() // chet
    {
        CancelInvoke();
        StopAllCoroutines();
        transform.DOKill();
        GetComponent<Rigidbody2D>().gravityScale = 1;
        skAni.AnimationName = string.Empty;
        skAni.loop = false;
        skAni.AnimationName = "chet";

        PlayerController_Mobile.Ins.isDisableControl = true;
        Invoke("Win", 2);
    }

    private void Win()
    {
        SKGamePlayUI.Ins.SetComplete();
    }

    public void FireballMove()
    {
        // right is true when points[0] lies to the right of points[1]; the boss starts at
        // points[0].
        right = points[0].x > points[1].x ? true : false;
        transform.position = points[0];
        Move();
    }

    private void Attack()
    {
        // Positive when the camera is to the boss's right.
        distance = Camera.main.transform.position.x - transform.position.x;
        CancelInvoke("Attack");
        Invoke("Attack", 6);
        // Throws only when the camera is within 10 units on the side that right names: with right
        // true, the boss at x 20 and the camera at 25, distance is 5 and eggs fly.
        if (right && distance > 0 && Mathf.Abs(distance) < 10 || !right && distance < 0 && Mathf.Abs(distance) < 10)
            // f -->r , r-->f
            StartCoroutine(NemTrung());
    }

    private IEnumerator NemTrung()
    {
        // Iterations 0 to 2 each throw an egg 0.367 s after the throw animation starts; iteration
        // 3 goes back to flying.
        for (var i = 0; i <= 3; i++)
            if (i < 3) // nem 3 lan
            {
                AniAttack();
                yield return new WaitForSeconds(.367f);
                // A pooled egg under trnDestroy is reused when GetTransformObject returns one;
                // otherwise a new one is created and parented there.
                Transform trn = GamePlayManager.Instance.GetTransformObject(egg.name, GamePlayManager.Instance.trnDestroy);
                if (trn)
                {
                    trn.position = transform.position;
                    trn.rotation = Quaternion.identity;
                }
                else
                {
                    trn = Instantiate(egg).transform;
                    trn.name = egg.name;
                    trn.position = transform.position;
                    trn.rotation = Quaternion.identity;
                    trn.SetParent(GamePlayManager.Instance.trnDestroy);
                }

                // Uses distance from the last Attack, so the target side matches the check that
                // started the volley.
                if (right && distance > 0 && Mathf.Abs(distance) < 10)
                    trn.GetComponent<TrungBoss1>().Pos = eggPointsRight[Random.Range(0, 3)];
                else if (!right && distance < 0 && Mathf.Abs(distance) < 10)
                    trn.GetComponent<TrungBoss1>().Pos = eggPointsLeft[Random.Range(0, 3)];
            }
            else if (i == 3)
            {
                Fly();
            }
    }

    /// <summary>
    /// Each leg waits 5 s, then moves linearly for 5 s, and right is flipped at once for the next
    /// leg. Example: with right true it heads for points[1] and right becomes false; on arrival
    /// flipX is set to true and the next leg heads for points[0].
    /// </summary>
    private void Move()
    {
        transform.DOMove(points[right.GetHashCode()], 5f).SetDelay(5).SetEase(Ease.Linear).OnComplete(() =>
        {
            skAni.skeleton.flipX = right ? false : true;
            Move();
        });
        right = right ? false : true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Weapon")
            Hit();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.G))
            Hit();
    }
}
