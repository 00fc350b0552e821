/*
 * Jolts the object by a random offset each frame for a set time.
 */
using UnityEngine;

namespace Obvivan.SuperPlaftormer2D
{
    public class Shake_Mobile : MonoBehaviour
    {
        private float shakeTimer;
        private float shakeAmount;

        public void ShakeCamera(float shakePwr, float shakeDur)
        {
            shakeAmount = shakePwr;
            shakeTimer = shakeDur;
        }

        private void Update()
        {
            if (shakeTimer >= 0)
            {
                Vector2 shakePos = Random.insideUnitCircle * shakeAmount;
                
                // The offsets add up and are never undone: ShakeCamera(0.1f, 0.5f) nudges it up to
                // 0.1 units per frame for about half a second.
                transform.position = new Vector3(transform.position.x + shakePos.x, transform.position.y + shakePos.y, transform.position.z);

                shakeTimer -= Time.deltaTime;
            }
        }
    }

}
