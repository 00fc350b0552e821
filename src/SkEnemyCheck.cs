/*
 * Keeps a flag that tells whether some 2D trigger contact is touching this object.
 */
using UnityEngine;

public class SkEnemyCheck : MonoBehaviour
{
    public bool vacham;


    void OnEnable()
    {
        vacham = false;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        vacham = collision ? true : false;
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        vacham = false;
    }
}
