/*
 * Moves down its own y axis at 10 units per second and deactivates once it leaves the map
 * rectangle read on enable.
 */
using UnityEngine;

public class BulletGungun: MonoBehaviour
{
    private float minX, maxX, minY, maxY;
    bool acticve;
    
    void OnEnable()
    {
        minX = GamePlayManager.Instance.Map.Left;
        maxX = GamePlayManager.Instance.Map.Right;
        minY = GamePlayManager.Instance.Map.Bottom;
        maxY = GamePlayManager.Instance.Map.Top;
        acticve = true;
    }
    
    void Update()
    {
        // This is the local axis, so the bullet's rotation sets its travel direction.
        transform.Translate(0, -Time.deltaTime * 10, 0);
        if (acticve = true)
        {
            if (transform.position.x > maxX || transform.position.x < minX || transform.position.y > maxY || transform.position.y < minY)
            {
                acticve = false;
                gameObject.SetActive(false);
            }
        }
    }
}
