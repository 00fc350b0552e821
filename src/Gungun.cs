using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using System.Linq;

/// <summary>
/// Turret that aims at the player and fires a pooled bullet every 3 seconds while within 6 units.
/// </summary>
public class Gungun : MonoBehaviour
{
    internal SKEnemy cls;
    private Transform trnPlayer;
    bool isInit;

    public Transform trnGun;
    public Rigidbody2D rigid2d;
    public Collider2D coll;
    public BulletGungun bullet;
    private bool isAttack, isDie;
    internal Vector3 posInit;

    internal void SetInit()
    {
        isDie = false;
        cls = GetComponent<SKEnemy>();
        cls.skAni.loop = true;
        cls.skAni.AnimationName = "nghi";
        trnPlayer = PlayerController_Mobile.Ins.transform;
        isInit = true;

        gameObject.layer = LayerMask.NameToLayer("Enemy");
		this.gameObject.SetActive(true);

        cls.skAni.loop = true;
        cls.skAni.skeleton.a = 1f;
        cls.skAni.AnimationName = string.Empty;
        cls.skAni.AnimationName = "nghi";
        // The 0.12 downward nudge is applied on each call, so repeated SetInit calls on one
        // instance move it further down.
        transform.position += new Vector3(0,-0.12f);
        InvokeRepeating("Attack", 1f, 3f);
        posInit = transform.position;
    }

    private void Die()
    {
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Enedie);
        isDie = true;
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");
        rigid2d.isKinematic = false;
        cls.skAni.loop = false;
        cls.skAni.AnimationName = "chet";
        StartCoroutine(EffDie());
    }

    private void OnDisable()
    {
        CancelInvoke();
        StopAllCoroutines();
        // Resets to kinematic so a pooled turret does not fall when reused.
        rigid2d.isKinematic = true;
    }

    /// <summary>
    /// It waits 1.5 seconds, then flickers out over five passes before disabling.
    /// </summary>
    private IEnumerator EffDie()
    {
        for (int i = 0; i < 10; i++)
        {
            if (i < 5)
            {
                yield return new WaitForSeconds(0.3f);
            }
            else
            {
                if (cls.skAni.skeleton.a < 1f)
                {
                    cls.skAni.skeleton.a += 0.2f;
                }
                yield return new WaitForSeconds(0.05f);
                cls.skAni.skeleton.a -= 0.4f;
                yield return new WaitForSeconds(0.05f);
            }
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

    private void Attack()
    {
        if (isDie)
            return;
        if (isAttack)
        {
            var trnbullet = GamePlayManager.Instance.GetTransformObject(bullet.name, GamePlayManager.Instance.other);
            if (trnbullet)
            {
                // spawn item to pool
                trnbullet.position = trnGun.position;
                trnbullet.rotation = this.transform.rotation;
            }
            else
            {
                // spawn item
                trnbullet = Instantiate(bullet).transform;
                trnbullet.name = bullet.name;
                trnbullet.position = trnGun.position;
                trnbullet.rotation = this.transform.rotation;
                trnbullet.SetParent(GamePlayManager.Instance.other);
            }
        }
    }

    void Update()
    {
#if UNITY_EDITOR
        if(Input.GetKeyDown(KeyCode.D))
        {
            Attack();
        }
#endif
        // Range is checked every frame, which also gates the timed Attack.
        isAttack = Vector3.Distance(trnPlayer.position, transform.position) <= 5 * 1.2f;

        if (!isAttack)
            return;

        if (trnPlayer && isInit && !isDie)
        {
            float deltaX = trnPlayer.gameObject.transform.position.x - this.transform.position.x;
            float deltaY = trnPlayer.gameObject.transform.position.y - this.transform.position.y;
               
            float angle = Mathf.Atan2(deltaY, deltaX);
            // The +90 degrees rotates the sprite so its axis points at the player.
            this.transform.rotation = Quaternion.Euler(0, 0, angle * Mathf.Rad2Deg + 90);
        }
    }
}
