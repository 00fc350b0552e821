/*
 * Spawns a danPhao copy at this object's position one second after start, then every three
 * seconds.
 */
using UnityEngine;

public class Usung : MonoBehaviour
{

    public GameObject danPhao;

    void Start()
    {
        InvokeRepeating("Sinhdan", 1f, 3f);
    }
    void Sinhdan(){
        danPhao.Spawn(transform.position, transform.rotation);
           }
}
