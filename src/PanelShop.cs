/*
 * Shop screen with weapon and outfit tabs around an animated player preview. It deactivates itself
 * in Awake and waits for another script to activate it. Each enable hides the map UI, shows the
 * coin count and rebuilds the Spine skeleton with the stored skin. The static outfixSelect and
 * weaponSelect hold the item last picked in the tabs; PopupShop reads them and calls Shoot for
 * weapon previews.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class PanelShop : MonoBehaviour
{
    internal static PanelShop Instance; 

    public Button btnWepon;
    public Button btnOutfix;
    public Button btnMoreCoin;
    public Button btnBack;
    public Button btnRank;
    public Button btnSetting;

    public Transform bgPlayer;
    public SkeletonAnimation skAni;
    public GameObject panelSetting;

    public Text txtName;
    public Text txtCoin;
    public GameObject wepon;
    public GameObject outfix;
    public Text txtWepon;
    public Text txtOutfix;
    internal static ItemOutfix outfixSelect;
    internal static ItemWeapon weaponSelect;
    public Transform trnWepon;
    public Image goWepon;

    private void Awake()
    {
        Instance = this;
        transform.localScale = Vector3.one;
        gameObject.SetActive(false);
        // The default skin name is written only when no skin key exists, so OnEnable and ShowWepon
        // find a value.
        if (!ObscuredPrefs.HasKey("skinPlayer")) {
            ObscuredPrefs.SetString("skinPlayer", "Astro");
        }
    }
    void Start()
    {
        btnBack.onClick.AddListener(ClickBack);
        btnSetting.onClick.AddListener(ClickSetting);
        btnWepon.onClick.AddListener(ShowWepon);
        btnOutfix.onClick.AddListener(ShowOutfix);
        btnMoreCoin.onClick.AddListener(ClickMoreCoin);
        // Floats the preview 40 units up and back over 3 seconds, looping forever.
        bgPlayer.DOLocalMoveY(40, 3).SetLoops(-1, LoopType.Yoyo);
        ShowWepon();
    }
  

    void OnEnable()
    {
        MapLvManager.Instance.goUI.SetActive(false);
        skAni.initialSkinName = ObscuredPrefs.GetString("skinPlayer");
        txtCoin.text = ObscuredPrefs.GetInt("coin") + string.Empty;
        // Initialize(true) rebuilds the skeleton so the initialSkinName set above takes effect.
        // Looping and the flip are applied after the rebuild.
        skAni.Initialize(true);
        skAni.loop = true;
        skAni.skeleton.flipX = true;
        Instance.txtName.text = ObscuredPrefs.GetString("skinPlayer");
    }
    /// <summary>
    /// Does nothing when no weapon is selected. Otherwise it plays the attack animation and throws
    /// the weapon sprite 4 units right in 0.4 s, four times (1.6 s in total), then resets its
    /// position and switches the animation. DOKill first stops the tweens of a previous throw, and
    /// the spin tween keeps looping until the next DOKill.
    /// </summary>
    internal void Shoot()
    {
        if (!weaponSelect)
        {
            return;
        }
        skAni.AnimationName = "atk";
        goWepon.transform.DOKill();
        goWepon.transform.position = trnWepon.position;
        goWepon.transform.rotation = Quaternion.identity;
        // The weapon id is used directly as the index into SKGameManager's spriteWeapon array.
        goWepon.sprite = SKGameManager.Instance.spriteWeapon[weaponSelect.idWeapon];
        goWepon.transform.DOMove(trnWepon.position + new Vector3(4f, 0), 0.4f).SetLoops(4, LoopType.Restart).OnComplete(() =>
        {
            goWepon.transform.position = trnWepon.position;
            skAni.AnimationName = "di chuyen";
        });
        goWepon.transform.DORotate(new Vector3(0, 0, -180), 0.3f, RotateMode.WorldAxisAdd).SetLoops(-1, LoopType.Incremental);
    }
    void ClickBack()
    {
        gameObject.SetActive(false);
        MapLvManager.Instance.goUI.SetActive(true);
    }
    void ClickSetting()
    {
        panelSetting.SetActive(true);
    }
    void ClickMoreCoin()
    {
        MapLvManager.Instance.panelInapp.SetActive(true);
    }
    /// <summary>
    /// Switching to weapons restores the preview to the stored skin, undoing any outfit preview. It
    /// also resets the selected outfit's highlight and clears the selection.
    /// </summary>
    void ShowWepon()
    {
        txtWepon.color = Color.yellow;
        txtOutfix.color = Color.gray;
        outfix.SetActive(false);
        wepon.SetActive(true);
        skAni.initialSkinName = ObscuredPrefs.GetString("skinPlayer");
        skAni.Initialize(true);
        skAni.loop = true;
        skAni.skeleton.flipX = true;
        if (outfixSelect)
        {
            outfixSelect.img.color = Color.white; ;
        }
        outfixSelect = null;
    }
    void ShowOutfix()
    {
        txtOutfix.color = Color.yellow;
        txtWepon.color = Color.gray;
        wepon.SetActive(false);
        outfix.SetActive(true);
    }
}
