/*
 * Pause panel: enabling it stops game time, syncs the volume sliders with ManagerSound, copies the
 * coin, weapon and level text and hides the gameplay UI. Disabling it restores normal time, so
 * every close path resumes play. ChangeMusic and ChangeSound push slider values into ManagerSound,
 * which also persists them.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class PanelPause : MonoBehaviour
{
    public Slider sliderSound, sliderMusic;
    public SkeletonAnimation skAni;
    public Button btnMap, btnReplay, btnCancel;
    public Text txtCoin;
    public Text txtWepon;
    public Text txtLevel;
    private void Start()
    {
        skAni.skeleton.flipX = true;
        btnCancel.onClick.AddListener(ClickCancel);
        btnMap.onClick.AddListener(ClickMap);
        btnReplay.onClick.AddListener(ClickReplay);
    }
    void OnTriggerEnter(Collider other)
    {
    }
    private void OnEnable()
    {
        Time.timeScale = 0;
        skAni.timeScale = 1;
        sliderMusic.value = ManagerSound.Instance.MusicVolume;
        sliderSound.value = ManagerSound.Instance.SoundVolume;
        txtCoin.text = SKGamePlayUI.Ins.txtCoin.text;
        txtWepon.text = SKGamePlayUI.Ins.txtWeapon.text;
        // Level and stage are counted from zero, so level 0, stage 2 shows as LV1-STAGE3.
        txtLevel.text = string.Format("LV{0}-STAGE{1}", GamePlayManager.level + 1, GamePlayManager.stage + 1);
        SKGamePlayUI.Ins.goUI.SetActive(false);
    }

    private void OnDisable()
    {
        Time.timeScale = 1;
    }

    public void ChangeMusic()
    {
        ManagerSound.Instance.MusicVolume = sliderMusic.value;
    }

    public void ChangeSound()
    {
        ManagerSound.Instance.SoundVolume = sliderSound.value;
    }

    void ClickReplay()
    {
        gameObject.SetActive(false);
        SKGamePlayUI.Ins.goUI.SetActive(true);
        // The panel is deactivated before the level reinitialises, so OnDisable has already set
        // the time scale back to 1 when Init runs.
        GamePlayManager.Instance.Init();

    }
    void ClickMap()
    {
        MapLevelManager.Instance.UpdateUi = true;
        gameObject.SetActive(false);
        SKGamePlayUI.Ins.goUI.SetActive(true);
        SKGameManager.Instance.ChangeTab(PanelParent.MapLv);

    }
    void ClickCancel()
    {
        gameObject.SetActive(false);
        SKGamePlayUI.Ins.goUI.SetActive(true);
    }
}
