using UnityEngine;

/// <summary>
/// Boss3's snowball: flies from the boss to Pos and melts there. It is kept under trnDestroy, whose
/// children are sent "Destroy" when a level is built, so none is left flying into the next level.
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

    void Destroy()
    {
        Destroy(gameObject);
    }
}
