/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;
public class Boss4Cs : MonoBehaviour
{
    void Start()
    {

    }
    void Update()
    {

    }
}
