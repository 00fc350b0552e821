/*
 * Runs one boss copy's appearance each time the object is enabled. It jumps to one of two
 * positions stored on its parent Boss3Cs, flickers in over about 1 s and plays the one-shot "dap
 * ca" strike. It hits the player if the rightward ray found one, then fades out and deactivates
 * itself. Update refreshes the ray hit every frame, and BossAttack reads whatever the latest frame
 * found, so the whole cycle takes about 2.6 s from enable to deactivation.
 */
using Spine.Unity;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Boss3Clone1 : MonoBehaviour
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
        // Clears any appearance or fade still running, so a re-enable starts the sequence from the
        // top.
        StopAllCoroutines();
        StartCoroutine(EffXuathien());
    }
    IEnumerator EffXuathien()
    {
        // Random.Range with int bounds excludes the upper bound, so rand is 0 or 1 with equal
        // chance, picking lstPosPT[0] or lstPosPT[1].
        rand = Random.Range(0, 2);
        if (rand == 0)
        {
            transform.position = parent.lstPosPT[0];
        }
        else
        {
            transform.position = parent.lstPosPT[1];
        }
        // Waits until ani is assigned, because a missing Unity object converts to false.
        yield return new WaitUntil(()=>ani);
        ani.skeleton.a = 0;
        // Ten passes of 0.1 s each: alpha flickers up from 0 to 1 in the first four, and the
        // strike follows at about 1 s.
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
        Invoke("BossAttack", 0.45f);
        Invoke("Off", 0.6f);
    }
    void Update()
    {
        // The ray starts 0.5 units above the pivot and only tests PlayerMask; its result is kept
        // for the next BossAttack.
        _hit = Physics2D.Raycast(transform.position + new Vector3(0, 0.5f), Vector2.right, RaycastLength, PlayerMask);
        Debug.DrawLine(transform.position + new Vector3(0, 0.5f), transform.position + new Vector3(0, 0.5f) + Vector3.right * RaycastLength, Color.red);
    }
    public void BossAttack()
    {
        if (_hit.collider != null && PlayerController_Mobile.Ins != null)
        {
            PlayerController_Mobile.Ins.BossHit(this.gameObject);
        }
    }
    IEnumerator Eff()
    {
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
    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
