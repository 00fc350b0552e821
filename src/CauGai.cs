/*
 * A piece that Init launches upward with a random tilt and spin, then destroys once it falls 0.32
 * below its starting height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class CauGai : MonoBehaviour
{
    #region Properties.
    #endregion
    #region UnityCallbacks
    private Rigidbody2D rigid2d;
    SpriteRenderer spriteRender;
    float minY;


    internal void Init()
    {
        minY = transform.position.y;
        rigid2d = GetComponent<Rigidbody2D>();
        spriteRender = GetComponent<SpriteRenderer>();
        transform.Rotate(new Vector3(0f, 0f, Random.Range(-180, 180)));
        rigid2d.AddTorque(5f);
        rigid2d.AddForce(new Vector2(0f, 250f));

        StartCoroutine(Destroy());
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {

    }

    private IEnumerator Destroy()
    {
        // minY is captured in Init before the push, so the piece must rise and fall back past its
        // start before this passes.
        yield return new WaitUntil(()=> { return transform.position.y < minY - 0.32f; });
        Destroy(this.gameObject);
    }

    #endregion
    #region Implement Interface Methods.
    #endregion
    #region CustomMethods.
    #endregion
}
