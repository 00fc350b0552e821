using UnityEngine;

/// <summary>
/// Boss3's snowball: flies from the boss to Pos and melts there.
/// </summary>
public class SnowBallCs : MonoBehaviour
{
    public Vector3 Pos;
    public float speed = 4f;

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, Pos, speed * Time.deltaTime);
        if (transform.position == Pos)
        {
            gameObject.SetActive(false);
        }
    }
}
