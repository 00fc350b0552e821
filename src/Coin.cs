using UnityEngine;

/// <summary>
/// Coin pickup. Once the magnet power-up sets isFly and player, it flies to the player, whose
/// trigger then collects it.
/// </summary>
public class Coin : MonoBehaviour
{
    public bool isFly;
    public Transform player;
    public float speed = 10f;

    void OnEnable()
    {
        isFly = false;
        player = null;
    }

    void Update()
    {
        if (isFly && player)
        {
            transform.position = Vector3.MoveTowards(transform.position, player.position + Vector3.up * 0.5f, speed * Time.deltaTime);
        }
    }
}
