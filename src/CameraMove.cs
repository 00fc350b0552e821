/*
 * Keeps the camera two units ahead of the player at z -10. Height follows an anchor four units
 * above the player, which is taken again whenever the player is grounded or falls behind.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraMove : MonoBehaviour
{

    public GameObject player;
    public float speed;
    public int lve;
    Vector3 oldPos;
    public static float MinValue;

    void Start()
    {
    }
    Vector3 Newpost;
    public float Max;


    void FixedUpdate()
    {
      if(PlayerController_Mobile.Ins.isGrounded)
      {
        // The anchor is retaken when the player is grounded or when the camera sits more than 2.25
        // above the player.
        oldPos = PlayerController_Mobile.Ins.transform.position+new Vector3(0,4,0);
      }
      if(transform.position.y-PlayerController_Mobile.Ins.transform.position.y>2.25f)
      {
        oldPos = PlayerController_Mobile.Ins.transform.position+new Vector3(0,4,0);

      }




          if(player.transform.position.y>oldPos.y)
          {
            Newpost = PlayerController_Mobile.Ins.transform.position+ new Vector3(2, 0, -10);
          }
          else
          {
              // Below the anchor the camera stays 3.84 under it, 0.16 above where the player
              // stood, but never below MinValue.
              Newpost.y = oldPos.y-3.84f;
              if(Newpost.y<MinValue)
              {
                  Newpost.y = MinValue;
              }
             Newpost.x = PlayerController_Mobile.Ins.transform.position.x+2;
             Newpost.z = -10;
          }

      Newpost.x = Newpost.x>Max ? Max:Newpost.x;
       // It moves only when the target lies right of the camera, so it never scrolls back, and it
       // does not change height while standing.
       if (Newpost.x > transform.position.x)
       {
            transform.position = Vector3.Lerp(transform.position, Newpost, Time.deltaTime * speed);
       }
    }
}
