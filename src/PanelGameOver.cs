/*
 * Game-over panel: enabling it freezes time, resets the intro animation and coin text, hides the
 * gameplay UI and decides which revive options appear; Show then copies the sprout bar into the
 * stars. A revive by ad or by coins resumes time, revives the player and closes the panel.
 * OnDisable shrinks the panel back to zero scale and restores time and the gameplay UI.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using CodeStage.AntiCheat.ObscuredTypes;

public class PanelGameOver : MonoBehaviour
{
    public SkeletonAnimation skAni;
    public Text txtCoin;
    public Transform trnStar;
    public Button btnReplay, btnMap, btnHoiSinh, btnVideo;
    public Sprite[] spriteVideo;
    public SkeletonAnimation ske;
    private void Start()
    {
        btnReplay.onClick.AddListener(ClickReplay);
        btnMap.onClick.AddListener(ClickMap);
        btnVideo.onClick.AddListener(ClickVideo);
        btnHoiSinh.onClick.AddListener(ClickHoiSinh);
    }
    private void ClickHoiSinh()
    {
        // Coins must exceed 100, so 150 coins leaves 50 after the revive and exactly 100 does
        // nothing; this matches the button-visibility check in OnEnable.
        if (ObscuredPrefs.GetInt("coin") > 100)
        {
            Time.timeScale = 1;
            ObscuredPrefs.SetInt("coin", ObscuredPrefs.GetInt("coin") - 100);
            PlayerController_Mobile.Ins.HoiSinh(PlayerController_Mobile.Ins.sprouts);
            PlayerController_Mobile.Ins.ReactivePlayer();
            gameObject.SetActive(false);
        }
    }
    private void ClickVideo()
    {
        UnityAds.Instance.ShowVideo(() =>
        {

            // Time is resumed inside the ad callback, so the game stays frozen until that callback
            // runs.
            Time.timeScale = 1f;

            PlayerController_Mobile.Ins.HoiSinh(PlayerController_Mobile.Ins.sprouts);
            PlayerController_Mobile.Ins.ReactivePlayer();
            gameObject.SetActive(false);
        });
    }
    void ClickMap()
    {
        MapLevelManager.Instance.UpdateUi = true;
        PlayerPrefs.SetInt("Star", 0);
        gameObject.SetActive(false);
        SKGamePlayUI.Ins.goUI.SetActive(true);
        SKGameManager.Instance.ChangeTab(PanelParent.MapLv);
        // After the switch to the map tab, the player is moved to its last checkpoint.
        PlayerController_Mobile.Ins.transform.position = PlayerController_Mobile.Ins.checkPoint;

    }
    void ClickReplay()
    {
        PlayerPrefs.SetInt("Star", 0);
        gameObject.SetActive(false);
        SKGamePlayUI.Ins.goUI.SetActive(true);
        GamePlayManager.Instance.Init();
    }
    internal void Show()
    {
        gameObject.SetActive(true);
        for (int i = 0; i < 3; i++)
        {
            // Each of the three stars mirrors whether the matching sprout bar icon is active, so
            // sproutBar needs at least three entries.
            trnStar.GetChild(i).gameObject.SetActive(SKGamePlayUI.Ins.sproutBar[i].activeSelf);
        }
        txtCoin.text = SKGamePlayUI.Ins.txtCoin.text;
    }
    private void OnEnable()
    {

        ske.AnimationName = "";
        ske.loop = false;
        ske.AnimationName = "in";
        Time.timeScale = 0;
        transform.GetChild(0).localScale = Vector3.one;
        txtCoin.text = SKGamePlayUI.Ins.coin + "";
        SKGamePlayUI.Ins.goUI.SetActive(false);
        // Revive buttons are offered only when the player's isCheck flag is set; the video button
        // also needs a ready ad, and the coin button needs more than 100 coins.
        if (PlayerController_Mobile.Ins.isCheck)
        {
            if (UnityAds.Instance.IsReady())
            {
                btnVideo.gameObject.SetActive(true);
            }
            else
            {
                btnVideo.gameObject.SetActive(false);
            }
            if (ObscuredPrefs.GetInt("coin") > 100)
            {
                btnHoiSinh.gameObject.SetActive(true);
            }
            else
            {
                btnHoiSinh.gameObject.SetActive(false);
            }
        }
        else
        {
            btnVideo.gameObject.SetActive(false);
            btnHoiSinh.gameObject.SetActive(false);
        }
    }
    private void OnDisable()
    {
        transform.GetChild(0).localScale = Vector3.zero;
        Time.timeScale = 1;
        SKGamePlayUI.Ins.goUI.SetActive(true);
    }
}
