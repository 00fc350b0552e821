/*
 * Hides on its first collision and is destroyed one second later.
 */
using UnityEngine;

public class BulletOcto : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        gameObject.SetActive(false);
        Destroy(gameObject, 1);
    }

}
