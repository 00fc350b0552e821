/*
 * Fire trap that plays its particle system and keeps IsActive true for one particle duration, then
 * clears it. While active it draws an upward debug line of length LengRaycast.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class TrapCheck : MonoBehaviour
{
    public ParticleSystem Particle;
    public bool IsActive;
    public LayerMask PlayerMask;
    public float LengRaycast;

    void OnEnable()
    {
        IsActive = false;
    }
    void Update()
    {
        if (IsActive)
        {
            Debug.DrawLine(transform.position, transform.position + Vector3.up * LengRaycast);
        }
    }

    public void ActiveTrap()
    {
        Particle.Play();
        IsActive = true;
        Invoke("DisableTrap",Particle.duration);
    }

    public void DisableTrap()
    {
        IsActive = false;
    }
}
