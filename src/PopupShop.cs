/*
 * Item popup for the shop. Init fills in the name, description and price from a Hashtable and sets
 * the Buy and Equip buttons from ownership flags in ObscuredPrefs. Whether the popup acts on an
 * outfit or a weapon is decided by PanelShop's active tab and its static outfixSelect or
 * weaponSelect, not by the data passed to Init. Buying deducts coins, records ownership under
 * "skin"+id or "weapon"+id, reports it to GameBackupController and refreshes both coin labels.
 * Equip stores the chosen skin or weapon and closes the popup.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopupShop : MonoBehaviour {
    public Sprite[] spriteBuy;
    public Sprite[] spriteEquip;

    public Button btnBuy;
    public Button btnEquip;
    public Button btnPriview;
    public Button btnExit;

    public Text txtItemName;
    public Text txtMota;
    public Text txtPrice;
    /// <summary>
    /// Parsed from the Hashtable in Init. ClickBuy charges the selected item's own price field
    /// instead.
    /// </summary>
    internal int price;
    string idItem;
    string typeItem;
    bool isBuy;
    bool isEquip;
    internal static PopupShop Instance;
    private void Awake()
    {
        Instance = this;
        // Starts at zero scale and inactive, and Init is what makes it appear.
        transform.localScale = Vector3.zero;
        btnExit.onClick.AddListener(Hiden);
        btnBuy.onClick.AddListener(ClickBuy);
        btnEquip.onClick.AddListener(ClickUse);
        btnPriview.onClick.AddListener(ClickPreview);
        gameObject.SetActive(false);
    }
    internal void Init(Hashtable prData)
    {
        transform.localScale = Vector3.one;
        gameObject.SetActive(true);
        // Expected keys are Id, TypeItem, NameItem, Mota and Price, plus TypeSpine when an outfit
        // is selected. A missing key yields null, and calling ToString on it throws.
        idItem = prData["Id"].ToString();
        typeItem = prData["TypeItem"].ToString();

        txtItemName.text = prData["NameItem"].ToString();
        txtMota.text = prData["Mota"].ToString();
        // int.Parse throws if Price is not a whole number.
        price = int.Parse(prData["Price"].ToString());
        txtPrice.text = price + string.Empty;
        transform.GetChild(0).DOScale(1, 0.3f);
        // Ownership is read under TypeItem + Id, so these values must form the same key that
        // ClickBuy writes ("skin"+idSkin or "weapon"+idWeapon).
        isBuy = ObscuredPrefs.GetBool(typeItem + idItem);
        isEquip = true;

        btnBuy.interactable = !isBuy;
        // bool.GetHashCode returns 1 for true and 0 for false, so sprite index 1 is used for an
        // owned item and 0 otherwise. The same trick picks the Equip sprite below.
        btnBuy.GetComponent<Image>().sprite = spriteBuy[isBuy.GetHashCode()];

        // An item counts as equipped when it is owned and active. For outfits, the stored skin
        // name must equal TypeSpine. For weapons, the stored weapon id must equal the selected
        // weapon's id.
        if (PanelShop.outfixSelect) {
            isEquip = ObscuredPrefs.GetString("skinPlayer")== prData["TypeSpine"].ToString() && isBuy;
        }
        else {
            isEquip = ObscuredPrefs.GetInt("weapon") == PanelShop.weaponSelect.idWeapon && isBuy;
        }

        // Equip is shown only for owned items and is disabled when the item is already equipped.
        btnEquip.gameObject.SetActive(isBuy);
        btnEquip.interactable = !isEquip;
        btnEquip.GetComponent<Image>().sprite = spriteEquip[isEquip.GetHashCode()];
    }

    /// <summary>
    /// On the outfit tab, this applies the selected skin to the preview unless the current skin
    /// name already matches. On the weapon tab, it plays the throw animation.
    /// </summary>
    void ClickPreview()
    {
        if (PanelShop.Instance.outfix.activeSelf)
        {
            if (PanelShop.outfixSelect)
            {
                if (PanelShop.Instance.skAni.skeleton.Skin.name == PanelShop.outfixSelect.nameSkin)
                {
                    return;
                }
                PanelShop.Instance.skAni.initialSkinName = PanelShop.outfixSelect.skinSpine;
                PanelShop.Instance.skAni.Initialize(true);
                PanelShop.Instance.skAni.skeleton.flipX = true;
                PanelShop.Instance.txtName.text = PanelShop.outfixSelect.nameSkin;
            }
        }
        else
        {
            PanelShop.Instance.Shoot();
        }
    }
    /// <summary>
    /// Ownership is checked again before equipping, so an unowned item is never stored. The popup
    /// closes only when equipping succeeds.
    /// </summary>
    void ClickUse()
    {
        if (PanelShop.Instance.outfix.activeSelf)
        {
            if (PanelShop.outfixSelect && ObscuredPrefs.GetBool("skin" + PanelShop.outfixSelect.idSkin))
            {
                ObscuredPrefs.SetString("skinPlayer", PanelShop.outfixSelect.skinSpine);
                Hiden();
            }
        }
        else
        {
            if (PanelShop.weaponSelect && ObscuredPrefs.GetBool("weapon" + PanelShop.weaponSelect.idWeapon))
            {
                ObscuredPrefs.SetInt("weapon", PanelShop.weaponSelect.idWeapon);
                Hiden();
            }
        }
    }
    /// <summary>
    /// Example: 500 coins and a price of 300 leaves 200 and marks the item owned, while 200 coins
    /// opens the buy-coin panel and changes nothing.
    /// </summary>
    void ClickBuy()
    {
        if (PanelShop.Instance.outfix.activeSelf)
        {
            if (PanelShop.outfixSelect)
            {
                if (ObscuredPrefs.GetInt("coin") < PanelShop.outfixSelect.price)
                {
                    MapLvManager.Instance.panelBuyCoin.SetActive(true);
                }
                else
                {
                    ObscuredPrefs.SetInt("coin", ObscuredPrefs.GetInt("coin") - PanelShop.outfixSelect.price);
                    ObscuredPrefs.SetBool("skin" + PanelShop.outfixSelect.idSkin, true);
                    isBuy = true;
                    btnBuy.interactable = false;
                    btnBuy.GetComponent<Image>().sprite = spriteBuy[isBuy.GetHashCode()];

                    btnEquip.gameObject.SetActive(true);
                    // After buying, the item is owned but not yet equipped, so Equip appears and
                    // is enabled.
                    isEquip = false;
                    btnEquip.interactable = !isEquip;
                    btnEquip.GetComponent<Image>().sprite = spriteEquip[isEquip.GetHashCode()];
                    // Ownership is also recorded in the backup data, and CheckLoginFacebook is
                    // called after each purchase.
                    GameBackupController.Instance.Infor.SetWeaponSkin("skin" + PanelShop.outfixSelect.idSkin,true);
                    GameBackupController.Instance.CheckLoginFacebook();
                }
            }
        }
        else
        {
            if (PanelShop.weaponSelect)
            {
                if (ObscuredPrefs.GetInt("coin") < PanelShop.weaponSelect.price)
                {
                    MapLvManager.Instance.panelBuyCoin.SetActive(true);
                }
                else
                {
                    ObscuredPrefs.SetInt("coin", ObscuredPrefs.GetInt("coin") - PanelShop.weaponSelect.price);
                    ObscuredPrefs.SetBool("weapon" + PanelShop.weaponSelect.idWeapon, true);
                    isBuy = true;
                    btnBuy.interactable = false;
                    btnBuy.GetComponent<Image>().sprite = spriteBuy[isBuy.GetHashCode()];

                    btnEquip.gameObject.SetActive(true);
                    isEquip = false;
                    btnEquip.interactable = !isEquip;
                    btnEquip.GetComponent<Image>().sprite = spriteEquip[isEquip.GetHashCode()];

                    GameBackupController.Instance.Infor.SetWeaponSkin("weapon" + PanelShop.weaponSelect.idWeapon, true);
                    GameBackupController.Instance.CheckLoginFacebook();
                }
            }
        }

        // Both coin labels refresh on every click, including clicks that bought nothing.
        var coin = ObscuredPrefs.GetInt("coin") + string.Empty;
        
        PanelShop.Instance.txtCoin.text = coin;
        MapLvManager.Instance.txtCoin.text = coin;

    }

    internal void Hiden()
    {
        // The shrink tween is started, but the object is deactivated right away. Init restores
        // both the object's scale and its child's scale.
        transform.GetChild(0).DOScale(0, 0.1f);
        gameObject.SetActive(false);
    }
}
