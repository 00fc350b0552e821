/*
 * Thrown weapon: on each enable, it takes the sprite chosen by the saved weapon index, launches
 * sideways in the player's facing direction and returns to the pool after 5 seconds. While flying,
 * it bounces off surfaces in collisionMask and spins. When it hits an enemy, it reports the hit
 * and the direction, then recycles itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Wepon : MonoBehaviour
{
    private PlayerController_Mobile player;
    [Range(0.0f, -5000.0f)]
    public float rotationSpeed;
    public Sprite[] sprite;
    public LayerMask collisionMask;
    [Range(0.0f, 50.0f)]
    public float speed = 30f;
    [Range(0.0f, 1000.0f)]
    public int pointsForKill = 250;
    [Range(0.0f, 5.0f)]
    public int damageToGive = 1;

    private void OnEnable()
    {
        GetComponent<SpriteRenderer>().sprite = sprite[ObscuredPrefs.GetInt("weapon")];
        StartCoroutine(Fly());
    }

    IEnumerator Fly()
    {
        player = FindObjectOfType<PlayerController_Mobile>();
        // The flipped signs stay on the component between reuses, so they change only when the new
        // facing differs: speed 30 facing left becomes -30, and a second left throw keeps -30.
        if (player.facingRight != (speed > 0))
        {
            // Both signs follow the facing, so a left-facing throw travels and spins to the left.
            rotationSpeed = -rotationSpeed;
            speed = -speed;
        }
        GetComponent<Rigidbody2D>().velocity = new Vector2(speed, GetComponent<Rigidbody2D>().velocity.y);
        yield return new WaitForSeconds(5);
        gameObject.Recycle();
    }

    void Update()
    {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        // A 0.3-unit ray cast along the velocity reflects the velocity off any surface it meets,
        // which makes the weapon bounce.
        RaycastHit2D ray = Physics2D.Raycast(transform.position, rb.velocity, 0.3f, collisionMask);
        if (ray)
        {
            rb.velocity = Vector2.Reflect(rb.velocity, ray.normal);
        }
        rb.angularVelocity = rotationSpeed;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {


        if (other.tag == "Enemy")
        {
            Instantiate(EffManager.Ins.hitEne, transform.position, transform.rotation);
            other.SendMessage("OnHit", TypeAttack.Bullet, SendMessageOptions.DontRequireReceiver);
            // Direction code 0 is sent for a weapon moving right, and 1 otherwise.
            if (GetComponent<Rigidbody2D>().velocity.x > 0)
            {
                other.SendMessage("CheckHuong", 0, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                other.SendMessage("CheckHuong", 1, SendMessageOptions.DontRequireReceiver);
            }
            gameObject.Recycle();
        }
        // These hits destroy the object instead of recycling it.
        if (other.tag == "Wall" || other.tag == "Break" || other.tag == "Notbreak" || other.gameObject.layer == LayerMask.NameToLayer("Boss"))
        {
            Destroy(gameObject);
        }
    }
}
