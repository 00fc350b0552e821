using UnityEngine;

/// <summary>
/// Trigger over a hidden area of the map: while the player is inside, GamePlayManager fades the
/// hidden layer.
/// </summary>
public class HidenCheck : MonoBehaviour
{
    public int id;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            GamePlayManager.Instance.IsOnWall = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            GamePlayManager.Instance.IsOnWall = false;
        }
    }
}
