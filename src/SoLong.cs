/*
 * Enemy that, starting three seconds after SetInit, plays its shooting clip every three seconds.
 * Partway through each clip it spawns a caugai instance at the gun point and sends it Init, then
 * returns to its looping idle clip.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;

public class SoLong : MonoBehaviour
{
    public GameObject caugai;
    public Transform trnGun;

    internal SKEnemy cls;


    void Attack()
    {
        cls.skAni.loop = false;
        // Clearing the name first makes the next assignment restart the clip, even when it is
        // already the current one.
        cls.skAni.AnimationName = string.Empty;
        cls.skAni.AnimationName = "ban dan";

        StartCoroutine(Shoot());
    }

    internal void SetInit()
    {
        cls = GetComponent<SKEnemy>();
        cls.skAni.loop = true;
        cls.skAni.AnimationName = "nghi";

        gameObject.layer = LayerMask.NameToLayer("Enemy");
        gameObject.SetActive(true);
        cls.skAni.loop = true;
        cls.skAni.skeleton.a = 1;
        cls.skAni.AnimationName = string.Empty;
        cls.skAni.AnimationName = "nghi";
        // The first shot comes three seconds after SetInit, then one every three seconds while the
        // object stays enabled.
        InvokeRepeating("Attack", 3f, 3f);
    }

    IEnumerator Shoot()
    {
        yield return new WaitForSeconds(0.1f);
        Instantiate(caugai, trnGun.transform.position, Quaternion.identity).SendMessage("Init");
        yield return new WaitForSeconds(0.15f);
        cls.skAni.loop = true;
        cls.skAni.AnimationName = "nghi";
    }
    void OnDisable()
    {
        CancelInvoke();
        StopCoroutine("Shoot");
    }
}
