/*
 * A level button on the map. Clicking it switches to the gameplay tab at its level if
 * MapLevelManager allows it. SetInfor positions the button and sets its stars and Spine animation
 * from a LevelInfor; boss levels are only positioned. InitRefence is an editor context-menu helper
 * that fills references from child objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class LevelItemUI : MonoBehaviour {
    public SkeletonGraphic skAni;
    public List<Image> StarsUi;
    public bool IsLevelBoss;
    public int Level;
    void Start() {
        GetComponent<Button>().onClick.AddListener(() => {
            if (!MapLevelManager.Instance.CanPlay(Level)) {
                return;
            }
            MapLevelManager.Instance.CurLevel = Level;
            SKGameManager.Instance.ChangeTab(PanelParent.GamePlay);
        });
    }
    /// <summary>
    /// Boss items return right after positioning, so their animation and stars are left untouched
    /// here.
    /// </summary>
    public void SetInfor(LevelInfor infor) {
        transform.position = MapLevelManager.Instance.GetPosition(Level);
        if (IsLevelBoss) {
            return;
        }
        // The asset is swapped before the animation is chosen; this first Initialize rebuilds the
        // skeleton with the new data.
        skAni.skeletonDataAsset = MapLevelManager.Instance.GetSpineAsset();
        skAni.Initialize(true);
        if (infor.IsOpen) {
            // With NumStars 2, stars 0 and 1 get the earned sprite StarSprites[1] and star 2 gets
            // StarSprites[0].
            for (int i = 0; i < infor.NumStars; i++) {
                StarsUi[i].gameObject.SetActive(true);
                StarsUi[i].sprite = MapLevelManager.Instance.StarSprites[1];
            }
            for (int i = infor.NumStars; i < 3; i++) {
                StarsUi[i].gameObject.SetActive(true);
                StarsUi[i].sprite = MapLevelManager.Instance.StarSprites[0];
            }
            // Only the level equal to GetMaxLevel plays the entrance animation; other open levels
            // stand.
            if (Level == MapLevelManager.Instance.GetMaxLevel()) {
                skAni.startingAnimation = "level stage in";
            } else {
                skAni.startingAnimation = "stand";
            }
        } else {
            skAni.startingAnimation = "level hide";
            for (int i = 0; i < 3; i++) {
                StarsUi[i].gameObject.SetActive(false);
            }
        }
        // Initialize runs again so the chosen startingAnimation takes effect, followed by a
        // disable and enable of the component.
        skAni.Initialize(true);
        skAni.enabled = false;
        skAni.enabled = true;
    }
    [ContextMenu("Init Reference")]
    public void InitRefence() {
        if (IsLevelBoss) {
            skAni = GetComponentInChildren<SkeletonGraphic>();
        } else {
            skAni = GetComponent<SkeletonGraphic>();
            StarsUi = new List<Image>();
            // Expects children named star1 to star3, in the same order as the star indexes.
            StarsUi.Add(transform.FindChild("star1").GetComponent<Image>());
            StarsUi.Add(transform.FindChild("star2").GetComponent<Image>());
            StarsUi.Add(transform.FindChild("star3").GetComponent<Image>());
        }
    }
}
