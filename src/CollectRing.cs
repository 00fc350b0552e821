/*
 * When a Player-tagged collider enters, plays the ring sound, hides the ring, switches the camera
 * animation to LEVEL-UP and sets SKGameManager.Unlock.
 */
using UnityEngine;

public class CollectRing: MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            ManagerSound.Instance.PlaySound(ManagerSound.Instance.ring);
            gameObject.SetActive(false);
            SKCamera.Instance.skAni.AnimationName = "LEVEL-UP";
            SKGameManager.Unlock = true;
        }
    }
}
