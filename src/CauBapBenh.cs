/*
 * Acts as a tilting platform: physics turns it while the object named Player touches it, and after
 * the player leaves it eases back to level.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

public class CauBapBenh : MonoBehaviour
{
    [SerializeField] private bool isHasPlayer; 
    Vector3 _angle;
    [SerializeField]private float limitAngle = 90;

    private void OnEnable()
    {
        isHasPlayer = false;
    }

    void Update()
    {
        if (isHasPlayer)
        {
        }
        else
        {
            // Each frame closes deltaTime*10 of the gap to 0, so about a sixth per frame at 60
            // fps.
            _angle.z = Mathf.LerpAngle(_angle.z, 0, Time.deltaTime * 10);
            transform.eulerAngles = _angle;

        }
    }

    float GetSpeed()
    {
        if (_angle.z > 180)
        {
             // Angles above 180 lose 180, so 200 becomes 20.
             _angle.z -= 180; 
        }
        print(_angle);
        return Time.deltaTime *
               Vector2.Distance(transform.position, PlayerController_Mobile.Ins.transform.position) * 15 +
               Mathf.Abs(_angle.z * .05f);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.name == "Player")
        {
            isHasPlayer = true;
        }
    }
    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.name == "Player")
        {
            isHasPlayer = false;
            // The return starts from the angle physics left.
            _angle.z = transform.eulerAngles.z;
        }
    }
}
