using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class Badbat : MonoBehaviour
{
    internal SKEnemy cls;
    private bool jump, isInit;
    internal BoxCollider2D collider2d;
    internal List<Vector3> point;
    internal Rigidbody2D rigid2d;
    private float delta = 0.34f;
    public bool flip;
    private Transform trnPlayer;
    Tweener tweenMove;

    /// <summary>
    /// Walks the points back and forth at 2 units per second, since duration is path length divided
    /// by 2. It faces right when the second point lies right of the first and flips at each end.
    /// </summary>
    void Move()
    {
        flip = point[1].x > point[0].x;

        cls.skAni.skeleton.flipX = flip;
        var dis = 0f;
        for (int i = 0; i < point.Count - 1; i++)
        {
            dis += Vector2.Distance(point[i], point[i + 1]);
        }

        transform.localPosition = (Vector2)point[0];
        tweenMove =
            transform.DOLocalPath(point.ToArray(), dis / 2, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Yoyo).OnStepComplete(
                () => { cls.skAni.skeleton.flipX = flip = !flip; });
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Ground")
        {
            // Cleared first so that assigning the same name again restarts the walk animation.
            cls.skAni.AnimationName = string.Empty;
            cls.skAni.AnimationName = "di chuyen";
        }
    }

    private void Awake()
    {
        collider2d = GetComponent<BoxCollider2D>();
        rigid2d = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Needs at least two points and an existing player. It undoes what Die sets: layer, alpha,
    /// kinematic body and solid collider.
    /// </summary>
    internal void SetInit()
    {
        cls = GetComponent<SKEnemy>();
        cls.skAni.loop = true;
        cls.skAni.AnimationName = string.Empty;
        trnPlayer = PlayerController_Mobile.Ins.transform;
        isInit = true;

        transform.position = point[0];
        gameObject.layer = LayerMask.NameToLayer("Enemy");
        gameObject.SetActive(true);

        // Kills any earlier patrol so repeated calls do not stack tweens.
        tweenMove.Kill();
        cls.skAni.loop = true;
        cls.skAni.skeleton.a = 1;
        cls.skAni.AnimationName = string.Empty;
        cls.skAni.AnimationName = "di chuyen";
        rigid2d.isKinematic = true;
        collider2d.isTrigger = false;
        Move();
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
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.E5die);
        // Stops the patrol tween so physics can move the body.
        transform.DOKill();
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");
        SKGameManager.TotalEnemy(1);
        cls.skAni.loop = false;
        cls.skAni.AnimationName = "chet";
        rigid2d.isKinematic = false;
        // A dynamic body with a trigger collider and torque tumbles through the ground instead of
        // landing.
        collider2d.isTrigger = true;
        rigid2d.freezeRotation = false;
        rigid2d.AddTorque(200);
        StartCoroutine(RunCheckDie());
    }
    

    IEnumerator RunCheckDie()
    {
        // Bottom limit is -Height*0.64+0.32. A Height of 10 gives -6.08.
        var minY = -GamePlayManager.Instance.Height * MapBase.TileSize + 0.32f;
        yield return new WaitUntil(() => transform.position.y < minY);
        gameObject.SetActive(false);
    }
    
    IEnumerator EffDie()
    {
        while (cls.skAni.skeleton.a > 0)
        {
            cls.skAni.skeleton.a -= .1f;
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

    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
