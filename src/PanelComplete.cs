/*
 * Level-complete panel: Show activates it, and its OnEnable resets the coin text, the light fill,
 * the Star preference and the intro animation. SaveInfor then records the stars, unlocks the next
 * level and tweens the panel in. Its tweens and star waits use unscaled time, so they still run
 * while the game is paused. Each button closes the panel, and OnDisable restores the time scale,
 * the gameplay UI and the hidden stars.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

public class PanelComplete : MonoBehaviour
{
    public SkeletonAnimation skAni;
    public Text txtCoin;
    public Button btnReplay, btnNext, btnMap;
    public Transform trnStar;
    internal static bool isComplete;
    public Image light;
    public SkeletonAnimation ske;
    private void Start()
    {
        btnReplay.onClick.AddListener(ClickReplay);
        btnMap.onClick.AddListener(ClickMap);
        btnNext.onClick.AddListener(OnClickNext);
    }
    public void SaveInfor()
    {
        PanelComplete.isComplete = true;
        MapLevelManager.Instance.SetStarForLevel();
        MapLevelManager.Instance.CheckOpenNextLevel();
        // After the 0.3 s scale-in finishes, the light fills over 1 s, the stars appear one by one
        // and the coin text is copied, followed by a full-screen ad request.
        transform.GetChild(0).DOScale(1, .3f).SetUpdate(true).OnComplete(() =>
        {
            light.DOFillAmount(1, 1).SetUpdate(true);
            StartCoroutine(ShowStar());
            txtCoin.text = SKGamePlayUI.Ins.txtCoin.text;
            ManagerAds.Instance.ShowFull();
        });


    }
    internal void Show()
    {
        gameObject.SetActive(true);
        SaveInfor();
    }
    IEnumerator ShowStar()
    {
        // The 13th level (12, counted from 0) always shows all three stars; other levels show one
        // per sprout, so sprouts above 3 would index past the star children.
        if (GamePlayManager.level == 12)
        {
            for (int i = 0; i < 3; i++)
            {
                yield return new WaitForSecondsRealtime(0.3f);
                trnStar.GetChild(i).gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < PlayerController_Mobile.Ins.sprouts; i++)
            {
                yield return new WaitForSecondsRealtime(0.3f);
                trnStar.GetChild(i).gameObject.SetActive(true);
            }
        }
    }
    void ClickMap()
    {
        MapLevelManager.Instance.UpdateUi = true;
        gameObject.SetActive(false);
        SKGamePlayUI.Ins.goUI.SetActive(true);
        SKGameManager.Instance.ChangeTab(PanelParent.MapLv);

    }
    void ClickReplay()
    {

        // The player goes back to its start position before the level is reinitialised.
        PlayerController_Mobile.Ins.transform.position = PlayerController_Mobile.Ins.posInit;
        GamePlayManager.Instance.Init();
        gameObject.SetActive(false);
        SKGamePlayUI.Ins.goUI.SetActive(true);
    }
    public void OnClickNext()
    {
        gameObject.SetActive(false);
        MapLevelManager.Instance.SetNextLevel();
    }
    private void OnEnable()
    {
        txtCoin.text = SKGamePlayUI.Ins.coin + "";
        SKGamePlayUI.Ins.goUI.SetActive(false);
        light.fillAmount = 0;
        // Clearing the animation name first makes the "in" assignment restart the intro even if
        // "in" was the last animation set.
        ske.AnimationName = "";
        ske.loop = false;
        ske.AnimationName = "in";
        PlayerPrefs.SetInt("Star", 0);
    }

    private void OnDisable()
    {
        PanelComplete.isComplete = false;
        Time.timeScale = 1;
        SKGamePlayUI.Ins.goUI.SetActive(true);
        // The three star children are hidden so that the next Show reveals them again from none.
        StopAllCoroutines();
        for (int i = 0; i < 3; i++)
        {
            trnStar.GetChild(i).gameObject.SetActive(false);
        }
    }
}
