/*
 * Runs an enemy as an integer state machine in FixedUpdate, using two short linecasts above it
 * against Layer. It appears, faces the player, lunges at them when they are 3 to 8 units away, and
 * heads back to posInit when they leave that band. After returning, it either appears again to
 * patrol between points or deactivates. Losing overlap on the lower probe sinks it 5 units and
 * hides it; coming within 2 units of the player while the upper probe is clear sends it home.
 * Moves and timed changes run as tweens held in one field, which is killed when a new move takes
 * over.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class CaLap : MonoBehaviour
{
    SKEnemy cls;
    bool isDie;
    public Transform trnPlayer; // target
    public LayerMask Layer;
    bool isInit;
    public int state = 0; // 0 : init, 1"di chuyen", 2"thoi moi", 3"thoi moi dead",4 "bien mat", 5 = "xuat hien", 6 toi` gan player, 7 di ve vi tri init, 8 xac dinh vi tri apdung   
    /// <summary>
    /// Position at SetInit; every return trip aims here.
    /// </summary>
    Vector3 posInit; // vi tri init
    Tweener tween;
    int arrow;
    /// <summary>
    /// Patrol ends for state 8: points[0] is the left end and points[1] the right end.
    /// </summary>
    public Vector3[] points;
    /// <summary>
    /// Set while Layer covers the segment 0.5 to 1 above; the first step it is no longer covered
    /// starts the sink exactly once.
    /// </summary>
    bool isInitFall;
    void SetInit()
    {
        cls = GetComponent<SKEnemy>();
        posInit = transform.position;
        isInitFall = false;
        isDie = false;
        isInit = false;
        state = 0;
        transform.position = posInit;
        trnPlayer = PlayerController_Mobile.Ins.transform;
        cls.skAni.AnimationName = "ani ni";
        cls.skAni.loop = true;
    }

    private void FixedUpdate()
    {
        if (Physics2D.Linecast(transform.position + Vector3.up * 1, transform.position + Vector3.up * .5f, Layer))
        {
            isInitFall = true;
        }
        else
        {
            if (isInitFall)
            {
                if (state == 1 || state ==3)
                {
                    cls.skAni.AnimationName = "trong long follow";
                }
                else if (state == 2)
                {
                    cls.skAni.AnimationName = " bien mat";
                }
                tween.Kill();
                isInitFall = false;
                // Sinks 5 units over 5 s, then deactivates.
                tween = transform.DOMoveY(transform.position.y - 5, 5f).OnComplete(() => { gameObject.SetActive(false); });
            }
        }
        // When the segment 1 to 1.2 above is clear, only the close-range check runs this step and
        // the rest is skipped.
        if (!Physics2D.Linecast(transform.position + Vector3.up * 1.2f, transform.position + Vector3.up * 1, Layer)) // khong va cham voi nuoc
        {
            if (state != 7 && state != 4)
            {
                if (Vector2.Distance(trnPlayer.transform.position, transform.position) <= 2) // state 3 : attack player
                {
                    tween.Kill();
                    state = 3;
                    // Returns home in 1 s. On arrival, clear space 0.5 to 1 above sends it through
                    // Init2 into patrol; otherwise it is hidden.
                    tween = transform.DOMove(posInit, 1f).OnComplete(() =>
                    {
                        if (!Physics2D.Linecast(transform.position + Vector3.up, transform.position + Vector3.up / 2, Layer))
                        {
                            state = 2;
                            Init2();
                        }
                        else
                        {
                            gameObject.SetActive(false);
                        }
                    });
                    cls.skAni.AnimationName = "bien mat";
                }
            }
            return;
        } 
        // Init moves to state 5 at once, so this runs once per SetInit.
        if(state == 0) // state init
        {
            Init();
        }
        // Example: a player 5 units away while in state 1 starts a lunge at the player's position
        // at that moment, at 5 units per second with OutCirc; arriving hides it.
        if (Vector3.Distance(trnPlayer.position, transform.position) <= 8 && Vector3.Distance(trnPlayer.position, transform.position) >= 3)
        {
            if (state == 1)
            {
                state = 6;
                cls.skAni.AnimationName = "toi";
                tween.Kill();
                tween = transform.DOMove(trnPlayer.transform.position, 5f).SetEase(Ease.OutCirc).SetSpeedBased().OnComplete(() => { gameObject.SetActive(false); });
            }
        }
        else
        {
            // Leaving the 3 to 8 band mid-lunge sends it home at 3 units per second, with the same
            // arrival check as the close-range return.
            if (state == 6)
            {
                state = 7;
                tween.Kill();
                tween = transform.DOMove(posInit, 3f).SetSpeedBased().OnComplete(() =>
                {
                    if (!Physics2D.Linecast(transform.position + Vector3.up, transform.position + Vector3.up / 2, Layer))
                    {
                        state = 2;
                        Init2();
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                });
                return;
            }
        }
        // States 3 and 7 are mid-tween and take no steering here.
        if(state == 3)
        {
            return;
        }else if(state == 8)
        {
            if (arrow == 1)
            {
                // Turns 0.5 short of each end: heading right, it reverses once x reaches
                // points[1].x - 0.5.
                if (transform.position.x >= points[1].x - .5f)
                {
                    arrow = -1;
                    transform.localScale = new Vector3(arrow, 1, 1);
                    transform.position = Vector3.MoveTowards(transform.position, points[0], Time.deltaTime * 2);
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, points[1], Time.deltaTime * 2);
                }
            }
            else
            {
                if (transform.position.x <= points[0].x + .5f)
                {
                    arrow = 1;
                    transform.localScale = new Vector3(arrow, 1, 1);
                    transform.position = Vector3.MoveTowards(transform.position, points[1], Time.deltaTime * 2);
                }
                transform.position = Vector3.MoveTowards(transform.position, points[0], Time.deltaTime * 2);
            }
            return;
        }
        else if (state == 7)
        {
            return;
        }
        else
        {
            // Otherwise it faces the player, and faces left when within 0.2 of the player's x.
            if(trnPlayer.position.x - 0.2f <= transform.position.x)
            {
                arrow = -1;
            }
            else
            {
                arrow = 1;
            }
            transform.localScale = new Vector3(arrow, 1, 1);
        }

    }

    /// <summary>
    /// Shows the appear animation in state 5 for 1 s, then settles in state 1, where the lunge
    /// check can fire.
    /// </summary>
    void Init() //xuat hien
    {
        cls.skAni.AnimationName = "xuat hien";
        state = 5;
        tween.Kill();
        tween = DOVirtual.DelayedCall(1f, () =>
        {
            state = 1;
            cls.skAni.AnimationName = "ani ni";
        });
    }
    /// <summary>
    /// Same appearance, but it ends in state 8 patrol; the state 2 set by callers lasts only until
    /// this sets 5.
    /// </summary>
    void Init2()
    {
        cls.skAni.AnimationName = "xuat hien";
        state = 5;
        tween.Kill();
        tween = DOVirtual.DelayedCall(1f, () =>
        {
            cls.skAni.AnimationName = "hinh thoi day di";
            state = 8;
        });
    }
    /// <summary>
    /// State 4 blocks the close-range return; the enemy shows "bien mat" after 0.5 s and is hidden
    /// after 2 s.
    /// </summary>
    void Die()
    {
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Enedie);
        isDie = true;
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");
        state = 4;
        tween.Kill();
        tween = DOVirtual.DelayedCall(.5f, () =>
        {
            cls.skAni.AnimationName = "bien mat";
        });
        tween = DOVirtual.DelayedCall(2, () =>
        {
            gameObject.SetActive(false);
        });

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
        StopAllCoroutines();
    }
}
