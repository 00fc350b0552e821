/*
 * Moves a platform along a point path with DOTween, back and forth forever, and carries the player
 * by parenting the player's transform to the platform while the player lands on it from above.
 */
using UnityEngine;
using DG.Tweening;

public class Padmove : MonoBehaviour {
    public void StartPath(Vector3[] points) {
        float tMotionDuration = 0;
        for(int i=1; i < points.Length; ++i) {
            tMotionDuration += Vector3.Distance(points[i - 1], points[i]);
        }
        // The duration comes from the total path length: for points (0,0) and (3,4) the length is
        // 5, and 5/1.7 ≈ 2.94, then 2.94/1.2 ≈ 2.45 seconds per pass.
        tMotionDuration /= 1.7f;

        // Stops any earlier tween so calling again restarts cleanly.
        transform.DOKill();
        transform.localPosition = (Vector2)points[0];
        transform.DOLocalPath(
            points,
            tMotionDuration/1.2f,
            PathType.Linear,
            PathMode.Full3D,
            10
        ).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetOptions(false).SetUpdate(UpdateType.Fixed);
    }
    private void OnCollisionEnter2D(Collision2D other) {
        if (other.transform.tag == "Player" ){
            print("sdfd");
            // Only a player whose first child is above the pad's centre gets parented.
            if(other.transform.GetChild(0).transform.position.y > transform.position.y){
                print("Enter "+other.collider.name);
                PlayerController_Mobile.Ins.transform.SetParent(this.transform);

            }

        }
        
    }
    private void OnCollisionExit2D(Collision2D other) {
        if (other.collider.tag == "Player" ){
            print("Exit "+other.collider.name);
            PlayerController_Mobile.Ins.transform.SetParent(null);
        }
    }
}
