/*
 * Marks the singleton player as swimming when this trigger touches a Water-tagged collider.
 */
using UnityEngine;

public class HeadrockCs : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
          if (other.tag == "Water")
            {
            PlayerController_Mobile.Ins.isSwimming = true;
            }
       
    }
}
