/*
 * Spider enemy that shuttles between points[0] and points[1] on a detached web made of stacked
 * sprite pieces. SetInit starts WaitInit, which waits for both points, builds enough pieces to
 * span the gap and starts the endless tween loop in Move. Meanwhile Update clips the pieces each
 * frame so the web follows the spider. Die stops the tween, hides the web and fades the spider
 * out.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using Spine.Unity;
using UnityEngine;

public class Spidey : MonoBehaviour
{
    internal SKEnemy cls;

    public List<_2dxFX_Clipping> spriteWeb;
    public Transform trnWeb;

    float disc;
    float discSpidey;

    bool isDown;

    public Vector3[] points;
    public int dot;
    public float delta;
    float discDot = MapBase.TileSize;

    internal bool isMove;
    Tweener tweenMove;

    void SetInit()
    {
        isMove = false;

        gameObject.layer = LayerMask.NameToLayer("Enemy");
        cls = GetComponent<SKEnemy>();

        transform.position -= new Vector3(0, 0.45f);
        cls.skAni.loop = true;

        spriteWeb[0].transform.localPosition = new Vector3(0, 0);

        GetComponent<Rigidbody2D>().isKinematic = true;
        GetComponent<CircleCollider2D>().isTrigger = false;

        cls.skAni.loop = true;
        cls.skAni.timeScale = 1;
        cls.skAni.skeleton.a = 1;
        cls.skAni.AnimationName = string.Empty;
        cls.skAni.AnimationName = "di chuyen";

        StartCoroutine(WaitInit());
    }

    IEnumerator WaitInit()
    {
        yield return new WaitUntil(() => points.Length >= 2);

        discSpidey = points[0].y - points[1].y;
        dot = (int)(discSpidey / discDot);
        delta = discSpidey - (dot * discDot);

        // Pieces are cloned only while the web is still a child of the spider, as on the first
        // run. Because it is detached below, later runs only reactivate it.
        if (trnWeb.parent == transform)
        {
            // Example with a tile size of 1 and a gap of 2.5: dot is 2 and delta is 0.5, so the
            // loop adds pieces 1 and 2 beside the existing piece 0, three in all. A gap of exactly
            // 2 gives two pieces.
            for (int i = 1; i < dot + (delta == 0 ? 0 : 1); i++)
            {
                var newWeb = Instantiate(spriteWeb[0], trnWeb);
                newWeb.transform.localPosition = new Vector3(0, i * -discDot);
                spriteWeb.Add(newWeb);
            }
        }
        else
        {
            trnWeb.gameObject.SetActive(true);
        }
        // Detached so the web stays in place while the spider moves.
        trnWeb.parent = null;

        trnWeb.transform.position = points[0] + new Vector3(0, 0.35f);
        isMove = true;
        isDown = true;
        Move();
    }

    void Move()
    {
        // The animation is frozen during the tween's delay and resumes in OnStart.
        cls.skAni.timeScale = 0;
        tweenMove = transform
                    .DOMove(points[isDown ? 0 : 1], 3)
                    .SetDelay(isDown ? 3 : 0.5f)
                    .OnComplete(() => { isDown = !isDown; Move(); })
                    .OnStart(() => cls.skAni.timeScale = 1);
    }

    void Die()
    {
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Enedie);
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");
        tweenMove.Kill();
        GetComponent<Rigidbody2D>().isKinematic = false;
        GetComponent<CircleCollider2D>().isTrigger = true;

        cls.skAni.loop = false;
        cls.skAni.AnimationName = "chet";

        trnWeb.gameObject.SetActive(false);

        StartCoroutine(EffDie());
    }
    IEnumerator EffDie()
    {
        while (cls.skAni.skeleton.a > 0)
        {
            cls.skAni.skeleton.a -= 0.1f;
            yield return new WaitForSeconds(0.3f);
        }
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        if (trnWeb)
        {
            trnWeb.gameObject.SetActive(false);
        }
        tweenMove.Kill();
    }

    void Update()
    {
        if (!isMove) return;

        // Distance from one tile above points[0] down to the spider. With a tile size of 1 and the
        // spider 0.6 below points[0], this is 1.6: dot is 1 and delta is 0.6, so piece 0 gets
        // ClipDown 0, piece 1 gets 0.4 and the rest get 1.
        discSpidey = points[0].y + discDot - transform.position.y;
        dot = (int)(discSpidey / discDot);
        delta = discSpidey - (dot * discDot);

        for (int i = 0; i < spriteWeb.Count; i++)
        {
            if (i < dot)
            {
                spriteWeb[i]._ClipDown = 0;
            }
            else if (i < dot + 1)
            {
                spriteWeb[i]._ClipDown = 1 - delta / discDot;
            }
            else
            {
                spriteWeb[i]._ClipDown = 1;
            }
        }
    }

    void OnHit(TypeAttack type)
    {
        if (cls.typesAttack.Contains(type))
        {
            Die();
        }
    }
}
