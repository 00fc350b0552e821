/*
 * Drives a fish that patrols inside water and chases the player when they are close and also in
 * the water. SetInit resets state and starts Move. Move waits for GamePlayManager.initEnemy, sets
 * isInit and casts 100-unit lines left and right to take minX and maxX from the first layerMask
 * hits. On each physics step, FixedUpdate then chooses between chasing, patrolling and sinking
 * back when the fish leaves the water.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class CaDinhDau : MonoBehaviour 
{ 
    public Transform trnPlayer;
    bool isDie;
    bool isInit;
    /// <summary>
    /// maxY caps how high a chase goes; Move overwrites minX and maxX when its lines hit.
    /// </summary>
    public float minY, maxY, minX, maxX;
    public GameObject water;
    /// <summary>
    /// Horizontal direction, +1 for right or -1 for left; MoveFree moves by it and MoveFind sets it
    /// from where the player is.
    /// </summary>
    int arrow;
    SKEnemy cls;
    public LayerMask layerMask;
    public LayerMask layerWater; 
    Tweener tweenMove;
    /// <summary>
    /// True while chasing; when it goes back to false, the bounds are rescanned from the new
    /// position.
    /// </summary>
    bool isFind;
    public Transform[] trnVacham;
    public Vector2[] points;

    void SetInit()
    {
        trnPlayer = PlayerController_Mobile.Ins.transform;
        cls = GetComponent<SKEnemy>();
        isDie = false;
        gameObject.layer = LayerMask.NameToLayer("Enemy");
        cls.skAni.skeleton.a = 1;
        arrow = 1;
        cls.skAni.AnimationName = "boi";
        cls.skAni.loop = true;
        StartCoroutine(Move());
        isFind = false;
    }

    IEnumerator Move()
    {
        trnVacham = new Transform[2];
        yield return new WaitUntil(() => GamePlayManager.initEnemy);
        isInit = true;
        // A line that hits nothing leaves that bound at its previous value.
        RaycastHit2D rayhitRight = Physics2D.Linecast(transform.position, transform.position + Vector3.right * 100, layerMask);
        RaycastHit2D rayhitLeft = Physics2D.Linecast(transform.position, transform.position + Vector3.left * 100, layerMask);
        if (rayhitRight)
        {
            maxX = rayhitRight.point.x;
        }
        if (rayhitLeft)
        {
            minX = rayhitLeft.point.x;
        }

    }

    void Die()
    {
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Enedie);
        isDie = true;
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");
        cls.skAni.AnimationName = "chet";
        StartCoroutine(EffDie());
    }
    void OnDisable()
    {
        CancelInvoke();
        StopAllCoroutines();
    }
    /// <summary>
    /// Waits 1.5 s, then runs five 0.1 s cycles that change skeleton.a, then deactivates the
    /// object.
    /// </summary>
    IEnumerator EffDie()
    {
        for (int i = 0; i < 10; i++)
        {
            if (i < 5)
            {
                yield return new WaitForSeconds(.3f);
            }
            else
            {
                if (cls.skAni.skeleton.a < 1)
                {
                    cls.skAni.skeleton.a += 0.2f;
                }
                yield return new WaitForSeconds(.05f);
                cls.skAni.skeleton.a -= 0.4f;
                yield return new WaitForSeconds(.05f);
            }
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

    private void FixedUpdate()
    {
        if (isDie || !isInit) return;
        // Start and end are the same, so the linecast only tests whether the point one unit above
        // lies in layerWater.
        if (Physics2D.Linecast(transform.position + Vector3.up, transform.position + Vector3.up, layerWater)) // vi tri trong water
        {
            if (Vector3.Distance(trnPlayer.position, transform.position) <= 5)  // trong tam
            {
                // Chases only while at least 0.8 inside both bounds and while the point 0.5 below
                // the player is in water.
                if (transform.position.x >= minX + .8f && transform.position.x <= maxX - .8f && Physics2D.Linecast(trnPlayer.position + Vector3.down * .5f, trnPlayer.position + Vector3.down * .5f, layerWater)) // vi tri trong water
                {
                    MoveFind();
                }
                else  // neu nhan vat thoat
                {
                    isFind = false;
                    MoveFree();
                }
            }
            else
            {
                if (isFind)
                {
                    isFind = false;
                    StartCoroutine(Move());
                }
                MoveFree();
            }

        }
        else
        {
            // Out of water it sinks 0.3 over 0.3 s; clearing isInit makes FixedUpdate return until
            // the tween ends, so only one such tween starts.
            transform.DOMoveY(transform.position.y - .3f, .3f).OnComplete(() =>
            {
                isInit = true;
                MoveFree();
            });
            isInit = false;
        }

    }

    void MoveFind() // o trong nuoc
    {
        // At 0.2 below maxY or higher, it just levels out and stops.
        if (transform.position.y >= maxY - .2f)
        {
            transform.rotation = Quaternion.identity;
        }
        else
        {
            if (!isFind) StartCoroutine(Move());
            isFind = true;
            // Within 1 unit the "can cap" animation plays; MoveFree switches it back to "boi".
            if (Vector3.Distance(transform.position, trnPlayer.position) <= 1 && cls.skAni.AnimationName == "boi")
            {
                cls.skAni.AnimationName = "can cap";
            }
            transform.position = Vector3.MoveTowards(transform.position, trnPlayer.position, Time.deltaTime * 2);
            // Turns the fish so its front points at the player; the front is its left side when it
            // is right of the player and its right side otherwise, and scale x 1 faces left.
            transform.rotation = Quaternion.FromToRotation(transform.position.x > trnPlayer.position.x ? Vector3.left : Vector3.right, trnPlayer.position - transform.position);
            arrow = transform.position.x > trnPlayer.position.x ? 1 : -1;
            transform.localScale = new Vector3(arrow, 1, 1);
        }
    }

    void MoveFree() // neu nhan vat đi xa
    {
        if (cls.skAni.AnimationName == "can cap")
        {
            cls.skAni.AnimationName = "boi";
        }
        transform.rotation = Quaternion.identity;
        // Example: with minX 2 and maxX 10, it turns right below x 2.8 and left above 9.2, moving
        // at 2 units per second.
        if (transform.position.x < minX + .8f)
        {
            arrow = 1;
        }
        else if (transform.position.x > maxX - .8f)
        {
            arrow = -1;
        }
        transform.localScale = new Vector3(-arrow, 1, 1);
        transform.position += new Vector3(arrow, 0, 0) * Time.deltaTime * 2; // move free
    }
}
