/*
 * Flashes a checkpoint light when the player first enters the trigger, and hides the light
 * whenever the object is enabled or disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckPoint : MonoBehaviour
{
    public GameObject light;
    public bool isCheck;
    void OnEnable()
    {
        isCheck = false;
        StopAllCoroutines();
        light.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
    }
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player" && !isCheck)
        {
            StartCoroutine(Nhapnhay());
            // Keeps later entries from replaying the flash until the object is enabled or disabled
            // again.
            isCheck = true;
        }
    }
    IEnumerator Nhapnhay()
    {
        // i runs from 2 to 9: eight 0.05 s steps, alpha 0 on even and 1 on odd, so the light stays
        // fully visible after 0.4 s.
        for (int i = 2; i < 10; i++)
        {
            yield return new WaitForSeconds(0.05f);
            if (i % 2 == 0)
            {
                light.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            }
            else
            {
                light.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            }
        }
    }
    void OnDisable()
    {
        isCheck = false;
        StopAllCoroutines();
        light.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
    }
}
