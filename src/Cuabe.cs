/*
 * Spins the object about z at 50 degrees per second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;

public class Cuabe : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        transform.Rotate(0,0,Time.deltaTime*50);
    }
}
