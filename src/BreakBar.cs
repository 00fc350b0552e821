/*
 * Makes a platform crumble. The first player contact starts a 3 s shake around its rest position.
 * After that it plays a sound, spawns three break effects, hides its sprite and collider, and
 * comes back 10 s later. OnEnable cancels pending timers and restores the bar at once.
 */
using UnityEngine;

public class BreakBar : MonoBehaviour
{
    public bool isShake;
    Vector3 old;
    void OnEnable()
    {
        old = transform.position;
        CancelInvoke();
        BarOn();
    }
    void Update()
    {
        if (isShake)
        {
            // Each frame picks a new random offset up to 0.02 units from the rest position, so the
            // jitter never drifts.
            transform.position = old + (Vector3)Random.insideUnitCircle * 0.02f;
        }        
    }
    private void OnCollisionEnter2D(Collision2D other)
    {
        // The !isShake check stops further contacts during a shake from scheduling more BarOff
        // calls.
        if(other.collider.tag == "Player" && !isShake)
        {
            old = transform.position;
            Invoke("BarOff", 3f);
            isShake = true;
        }
    }
    void BarOff()
    {
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Brick);
        isShake = false;
        // Back to the rest position, which the next shake is taken from.
        transform.position = old;
        // Three effects spread 0.5 units left of, at, and right of the bar's centre.
        GameObject eff1 = Instantiate(EffManager.Ins.breakBar, transform.position + new Vector3(-0.5f, 0), transform.rotation);
        eff1.transform.SetParent(GamePlayManager.Instance.trnDestroy);
        GameObject eff2 = Instantiate(EffManager.Ins.breakBar, transform.position, transform.rotation);
        eff2.transform.SetParent(GamePlayManager.Instance.trnDestroy);
        GameObject eff3 = Instantiate(EffManager.Ins.breakBar, transform.position + new Vector3(0.5f, 0), transform.rotation);
        eff3.transform.SetParent(GamePlayManager.Instance.trnDestroy);
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = false;
        Invoke("BarOn", 10f);
    }
    void BarOn()
    {
        GetComponent<BoxCollider2D>().enabled = true;
        GetComponent<SpriteRenderer>().enabled = true;
        isShake = false;
    }
}
