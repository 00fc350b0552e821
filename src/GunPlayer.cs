/*
 * Carries the player as a cannon shot: entering the trigger hides the player at the muzzle, Update
 * holds them there and swings the gun with horizontal input, and Fire1 plays a squash tween whose
 * completion restores and launches the player. isActivate gates the whole cycle.
 */
using CnControls;
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class GunPlayer : MonoBehaviour
{
    public GameObject gun;
    public Transform trnNongSung;
    private Transform trnPlayer;
    public bool isActivate;

    private void OnEnable()
    {
        gun.transform.rotation = Quaternion.identity;
        isActivate = false;
    }
    private void OnDisable()
    {
        StopAllCoroutines();
        gun.transform.DOKill(true);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (isActivate)
            return;
        // Only the singleton player's own object loads the cannon; control is taken away and scale
        // zero makes it look inside.
        if (other.gameObject == PlayerController_Mobile.Ins.gameObject)
        {
            PlayerController_Mobile.Ins.isDisableControl = true;
            trnPlayer = PlayerController_Mobile.Ins.transform;
            trnPlayer.localScale = Vector3.zero;
            trnPlayer.position = trnNongSung.position;
            isActivate = true;
        }
    }

    void Update()
    {
        if (!isActivate)
            return;
        trnPlayer.position = trnNongSung.position;
        // Fire1 is ignored while the gun's tween still runs, so one press launches once.
        if (CnInputManager.GetButtonDown("Fire1") && !DOTween.IsTweening(gun.transform))
        {
            ShootPlayer();
        }
        if (CnInputManager.GetAxis("Horizontal") > 0.1f)
        {
            gun.transform.Rotate(new Vector3(0, 0, -1));
            // The gun turns one degree per frame; past 45 degrees from this object's rotation it
            // snaps to the limit.
            if (Quaternion.Angle(transform.rotation, gun.transform.rotation) > 45)
                gun.transform.rotation = Quaternion.Euler(0, 0, -45);
        }
        if (CnInputManager.GetAxis("Horizontal") < -0.1f)
        {
            gun.transform.Rotate(new Vector3(0, 0, 1));
            if (Quaternion.Angle(transform.rotation, gun.transform.rotation) > 45)
                gun.transform.rotation = Quaternion.Euler(0, 0, 45);
        }
    }

    IEnumerator SetActivate()
    {
        yield return new WaitForSeconds(3);
        isActivate = false;
    }

    void ShootPlayer()
    {
        // Shrinks to 0.8 over 0.2 s and back through two yoyo loops, and launches only after that.
        gun.transform.DOScale(0.8f, 0.2f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
       {
           trnPlayer.rotation = gun.transform.rotation;
           ManagerSound.Instance.PlaySound(ManagerSound.Instance.Canonshoot);
           isActivate = false;
           trnPlayer.localScale = Vector3.one;
           Vector3 dir = trnNongSung.position - transform.position;
           dir = dir.normalized;
           // eulerAngles.z runs 0 to 360, so a 10 degree right tilt reads 350 and flips the
           // skeleton.
           PlayerController_Mobile.Ins.Ske.skeleton.flipX = gun.transform.rotation.eulerAngles.z > 45;
           trnPlayer.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
           PlayerController_Mobile.Ins.AddForceForPlayer(dir);
       });
    }
}
