/*
 * Shop entry for a skin. Its labels show the name and price. Clicking it highlights it red, turns
 * the previous PanelShop.outfixSelect back to white and sends its data to PopupShop. After backup
 * data loads, it merges the skin's unlock flag between local prefs and backup data.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemOutfix : MonoBehaviour
{

    public int price;
    public string nameSkin;
    public string skinSpine;
    public Image img;
    public int idSkin;
    public string Mota;
    public Text txtName, txtPrice;
    System.Action onLoadData;


    void Start()
    {
        txtName.text = nameSkin;
        txtPrice.text = price + string.Empty;

        GetComponent<Button>().onClick.AddListener(() =>
        {
            // Only one skin stays highlighted: the previous selection is restored to white before
            // this one replaces it.
            if (PanelShop.outfixSelect)
            {
                PanelShop.outfixSelect.img.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
            }
            PanelShop.outfixSelect = this;
            img.color = new Color(255f / 255f, 0f / 255f, 0f / 255f);
            // These keys are read by PopupShop.Init; TypeSpine is sent only for skins.
            Hashtable info = new Hashtable();
            info.Add("Id", idSkin);
            info.Add("NameItem", nameSkin);
            info.Add("Price", price);
            info.Add("Mota", Mota);
            info.Add("TypeItem", "skin");
            info.Add("TypeSpine", skinSpine);
            PopupShop.Instance.Init(info);
        });

        onLoadData = () =>
        {
            bool unlock = ObscuredPrefs.GetBool("skin" + idSkin);
            // A local unlock is pushed to backup; otherwise the backup value is copied locally, so
            // an unlock on either side wins.
            if (unlock)
            {
                GameBackupController.Instance.Infor.SetWeaponSkin("skin" + idSkin, true);
            }
            else {
                unlock = GameBackupController.Instance.Infor.GetWeaponSkin("skin" + idSkin);
                ObscuredPrefs.SetBool("skin" + idSkin, unlock);
            }
        };
        // Kept in a field so OnDestroy removes the same delegate from the static event.
        GameBackupController.OnLoadDataComplete += onLoadData;
    }

    void OnDestroy()
    {
        GameBackupController.OnLoadDataComplete -= onLoadData;
    }
}
