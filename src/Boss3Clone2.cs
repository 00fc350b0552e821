/*
 * Runs a boss copy's appearance each time it is enabled, in the same way as Boss3Clone1: appear,
 * strike, fade out, deactivate. This copy picks lstPosPT[2] or lstPosPT[3] and casts its ray to
 * the left. BossAttack damages the player only if the latest per-frame ray found one.
 */
using Spine.Unity;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss3Clone2 : MonoBehaviour
{
    public SkeletonAnimation ani;
    int rand;
    public Boss3Cs parent;
    private RaycastHit2D _hit;
    public LayerMask PlayerMask;
    public float RaycastLength = 5f;
    private float _attackForce = 500f;
    private void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(EffXuathien());
    }
    IEnumerator EffXuathien()
    {
        rand = Random.Range(0, 2);
        if (rand == 0)
        {
            transform.position = parent.lstPosPT[2];
        }
        else
        {
            transform.position = parent.lstPosPT[3];
        }
        yield return new WaitUntil(() => ani);
        // Starting from 0, each 0.1 s pass first drops alpha by 0.2 (clamped at 0) while it is
        // below 1, then raises it by 0.4, giving 0.4, 0.6, 0.8, 1.0; after that it stays at 1.
        ani.skeleton.a = 0;
        for (int i = 0; i < 10; i++)
        {
            if (ani.skeleton.a < 1)
                ani.skeleton.a = Mathf.Clamp01(ani.skeleton.a - 0.2f);
            yield return new WaitForSeconds(0.05f);
            ani.skeleton.a = Mathf.Clamp01(ani.skeleton.a + 0.4f);
            yield return new WaitForSeconds(0.05f);
        }
        Xuathien();
    }
    void Xuathien()
    {
        ani.AnimationName = string.Empty;
        ani.loop = false;
        ani.AnimationName = "dap ca";
        // Damage at 0.45 s; fade-out begins at 0.6 s, reaches alpha 0 in 0.4 s and deactivates
        // the clone about 1 s after it began.
        Invoke("BossAttack", 0.45f);
        Invoke("Off", 0.6f);
    }
    void Update()
    {
        // Refreshed every frame, so BossAttack at 0.45 s uses the hit from the frame just before
        // it.
        _hit = Physics2D.Raycast(transform.position + new Vector3(0, 0.5f), Vector2.left, RaycastLength, PlayerMask);
        Debug.DrawLine(transform.position + new Vector3(0, 0.5f), transform.position + new Vector3(0, 0.5f) + Vector3.left * RaycastLength, Color.red);
    }
    public void BossAttack()
    {
        // Damage needs both a ray hit on PlayerMask and an existing player controller singleton;
        // the clone passes itself as the source.
        if (_hit.collider != null && PlayerController_Mobile.Ins != null)
        {
            PlayerController_Mobile.Ins.BossHit(this.gameObject);
        }
    }
    IEnumerator Eff()
    {
        // From 1, each pass adds 0.2 (clamped, so no change at 1) while alpha is above 0, then
        // subtracts 0.4, giving 0.6, 0.4, 0.2, 0; the remaining six passes leave it at 0.
        for (int i = 0; i < 10; i++)
        {
            if (ani.skeleton.a > 0)
                ani.skeleton.a = Mathf.Clamp01(ani.skeleton.a + 0.2f);
            yield return new WaitForSeconds(0.05f);
            ani.skeleton.a = Mathf.Clamp01(ani.skeleton.a - 0.4f);
            yield return new WaitForSeconds(0.05f);
        }
        gameObject.SetActive(false);
    }
    void Off()
    {
        StartCoroutine(Eff());
    }
}
