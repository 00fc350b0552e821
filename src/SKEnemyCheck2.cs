/*
 * Probe that each physics step linecasts from trnStart to its own position and sets vacham when
 * anything is hit, filtered by layerMask only when isBooger is set.
 */
using UnityEngine;
using Spine.Unity;
public class SKEnemyCheck2 : MonoBehaviour
{
    public bool vacham;
    public bool isBooger;
    public Transform trnStart;
    RaycastHit2D rayhit;
    public LayerMask layerMask;
    private void OnEnable()
    {
        vacham = false;
    }
    private void FixedUpdate()
    {
        rayhit = (isBooger) ? Physics2D.Linecast(trnStart.position, transform.position, layerMask) : Physics2D.Linecast(trnStart.position, transform.position);
        vacham = rayhit ? true : false;
    }
    void OnDrawGizmos()
    {
        Gizmos.DrawLine(trnStart.position, transform.position);

    }
}
