/*
 * Shop entry for a weapon. Its labels show the name and price. Clicking it makes it the
 * highlighted PanelShop.weaponSelect and opens PopupShop with its data, typed "weapon". After
 * backup data loads, it merges the "weapon" + id unlock flag between prefs and backup data.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemWeapon : MonoBehaviour
{

    public int price;
    public string nameWeapon;
    public Image img;
    public int idWeapon;
    public string Mota;
    public Text txtPrice;
    public Text txtName;
    System.Action onLoadData;

    void Start()
    {
        txtPrice.text = price + string.Empty;
        txtName.text = nameWeapon;

        GetComponent<Button>().onClick.AddListener(() =>
        {

            // Resets the previously selected weapon to white so only this one shows red.
            if (PanelShop.weaponSelect)
            {
                PanelShop.weaponSelect.img.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);

            }
            PanelShop.weaponSelect = this;
            img.color = new Color(255f / 255f, 0f / 255f, 0f / 255f);
            Hashtable info = new Hashtable();
            info.Add("Id", idWeapon);
            info.Add("NameItem", nameWeapon);
            info.Add("Price", price);
            info.Add("Mota", Mota);
            info.Add("TypeItem", "weapon");
            PopupShop.Instance.Init(info);
        });
        onLoadData = () =>
        {
            bool unlock = ObscuredPrefs.GetBool("weapon" + idWeapon);
            // The same merge rule as skins: a true local flag is saved to backup, otherwise the
            // backup value is written locally.
            if (unlock)
            {
                GameBackupController.Instance.Infor.SetWeaponSkin("weapon" + idWeapon, true);
            }
            else {
                unlock = GameBackupController.Instance.Infor.GetWeaponSkin("weapon" + idWeapon);
                ObscuredPrefs.SetBool("weapon" + idWeapon, unlock);
            }
        };
        // Stored so the identical delegate can be unsubscribed in OnDestroy.
        GameBackupController.OnLoadDataComplete += onLoadData;
    }

    void OnDestroy()
    {
        GameBackupController.OnLoadDataComplete -= onLoadData;
    }
}
