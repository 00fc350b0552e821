/*
 * Slides the object right at 1 unit per second while isChased is set, and otherwise back left
 * until its local x is no longer past its starting value.
 */
using UnityEngine;

public class ChasedCs : MonoBehaviour
{
    public static ChasedCs Ins;
    public bool isChased = false;
    public Vector3 oldpos;
    public void Awake()
    {
        Ins = this;
    }
    void Start()
    {
        oldpos = transform.localPosition;
    }
    void Update()
    {
        if (isChased)
        {
            transform.Translate(Vector3.right * Time.deltaTime);
        }
        else
        {
            if(transform.localPosition.x > oldpos.x)
            {
                transform.Translate(Vector3.left * Time.deltaTime);
            }
        }
    }
}
