using UnityEngine;

/// <summary>
/// Ground that breaks 3 s after the player steps on it and comes back 10 s later.
/// </summary>
public class Ground3S : MonoBehaviour
{
    public Collider2D ground;
    public SpriteRenderer img;
    bool isBreaking;

    void OnEnable()
    {
        CancelInvoke();
        On();
    }

    public void Break()
    {
        if (isBreaking)
        {
            return;
        }
        isBreaking = true;
        Invoke("Off", 3f);
    }

    void Off()
    {
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Brick);
        ground.enabled = false;
        img.enabled = false;
        Invoke("On", 10f);
    }

    void On()
    {
        isBreaking = false;
        ground.enabled = true;
        img.enabled = true;
    }
}
