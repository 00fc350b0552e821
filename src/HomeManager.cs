/*
 * Home screen: each time it is enabled, it starts the home ambience and plays the one-shot "in"
 * animation. When a Spine animation completes, it switches to the looping "stand" animation and
 * lets a mouse or touch press open the level map. The isEnable flag gates that input, so presses
 * during the intro are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Spine.Unity;

public class HomeManager : MonoBehaviour
{
    public SkeletonAnimation skAni;
    bool isDown;
    private float dy;
    bool isEnable;
    private void Start()
    {
        // Only the TrackEntry overload matches this event, so the completion of "in" is what
        // unlocks input.
        skAni.AnimationState.Complete += AnimationState_Complete;
    }

    private void AnimationState_Complete(Spine.TrackEntry trackentry)
    {
        skAni.loop = true;
        skAni.AnimationName = "stand";
        isEnable = true;
    }

    private void AnimationState_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {

        skAni.loop = true;
        skAni.AnimationName = "stand";
        isEnable = true;

    }

    private void OnEnable()
    {
        if (ManagerSound.Instance)
        {
            ManagerSound.Instance.PlayBgMusic(ManagerSound.Instance.Homeamb, 0);
        }
        isEnable = false;
        skAni.loop = false;
        skAni.AnimationName = "in";
    }
    IEnumerator NextStage()
    {
        yield return new WaitForSeconds(2f);
        skAni.loop = true;
        skAni.AnimationName = "stand";
        isEnable = true;
    }
    private void OnDisable()
    {
        skAni.AnimationName = "";
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && isEnable)
        {
            SKGameManager.Instance.ChangeTab(PanelParent.MapLv);
        }
       
    }
   
}
