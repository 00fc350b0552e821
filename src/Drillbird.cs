/*
 * A flying enemy that, after SetInit, waits 5 s, then waits until the player is within 8.5 units
 * horizontally, plays a sound and tweens 15 units left over 2 s, deactivating when the tween ends.
 * A matching hit calls Die, which kills the tween and coroutines, counts the kill, plays "chet"
 * and fades out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using System.Linq;
using DG.Tweening;

public class Drillbird : MonoBehaviour
{
    internal SKEnemy cls;
    private Transform trnPlayer;
    bool isInit;

    void Awake()
    {
        cls = GetComponent<SKEnemy>();
        cls.skAni.loop = true;
        cls.skAni.AnimationName = "di chuyen";
        isInit = true;
    }

    internal void SetInit()
    {
        cls = GetComponent<SKEnemy>();
        cls.skAni.loop = true;
        cls.skAni.AnimationName = "di chuyen";
        trnPlayer = PlayerController_Mobile.Ins.transform;
        isInit = true;

        gameObject.layer = LayerMask.NameToLayer("Enemy");
		this.gameObject.SetActive(true);

        cls.skAni.loop = true;
        cls.skAni.skeleton.a = 1f;
        cls.skAni.AnimationName = string.Empty;
        cls.skAni.AnimationName = "di chuyen";

        StartCoroutine(Move());
    }

    private void OnHit(TypeAttack type)
    {
        
        if (cls.typesAttack.Contains(type))
        {
            Die();
        }
    }

    Tweener tween;
    private IEnumerator Move()
    {
        yield return new WaitForSeconds(5);

        // Both points have y set to 0, so only the x gap counts; player x 2 and bird x 10 give 8,
        // within 5 * 1.7 = 8.5, and it launches.
        yield return new WaitUntil(()=> { return Vector3.Distance(new Vector3(trnPlayer.position.x, 0), new Vector3(transform.position.x, 0)) <= 5 * 1.7f; });

        ManagerSound.Instance.PlaySound(ManagerSound.Instance.E11);
        tween = transform.DOMoveX(transform.position.x - 15, 2f).SetEase(Ease.Linear).OnComplete(()=>
        {
            this.gameObject.SetActive(false);
        });
    }

    private void OnDisable()
    {
        // Killing the flight stops its completion callback from deactivating a reused instance
        // later.
        tween.Kill();
        StopAllCoroutines();
    }
    private void Die()
    {
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Enedie);
        tween.Kill();
        StopAllCoroutines();
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");

        SKGameManager.TotalEnemy(1);
        cls.skAni.loop = false;
        cls.skAni.AnimationName = "chet";
        StartCoroutine(EffDie());
    }

    private IEnumerator EffDie()
    {
        // Alpha drops 0.1 per 0.1 s, so a fully opaque bird fades in about a second.
        while (cls.skAni.skeleton.a > 0f)
        {
            cls.skAni.skeleton.a -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
        this.gameObject.SetActive(false);
    }

}
