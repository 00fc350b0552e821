/*
 * Handles completed purchases from an IAP button. Subscription products turn off ads and disable
 * the button. Any other product adds CoinValue to the stored coin count and refreshes three coin
 * labels. For the remove_ads button, Awake sets the button's state from the stored NoAds flag, and
 * sets it again once backup data finishes loading.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemInap : MonoBehaviour
{
    public IAPButton btnInapp;
	public int CoinValue;
	
	void Awake()
	{
		btnInapp = GetComponent<IAPButton> ();
		btnInapp.onPurchaseComplete.AddListener (PurchaseComplete);
		if (btnInapp.productId == "remove_ads") {
			// The button stays usable only while NoAds is unset. Both the IAPButton and the Unity
			// Button are switched, so it can neither be clicked nor start a purchase.
			btnInapp.enabled = !ObscuredPrefs.GetBool ("NoAds");
			GetComponent<Button> ().interactable = !ObscuredPrefs.GetBool ("NoAds");
            // Runs after backup data loads. A true remote remove_ads record overrides local prefs,
            // but a false record leaves the local state as it is.
            GameBackupController.OnLoadDataComplete += () =>
            {

                bool removeAds = GameBackupController.Instance.Infor.GetIap("remove_ads");
                if (removeAds)
                {
                    ObscuredPrefs.SetBool("NoAds", true);
                    btnInapp.enabled = false;
                    GetComponent<Button>().interactable = false;
                    ManagerAds.Instance.HideBanner();
                }
            };
        }
    }
	
	public void PurchaseComplete(Product product)
	{
		// Any subscription product is treated as the ad removal, whatever its id.
		if (product.definition.type == ProductType.Subscription) 
		{

                ObscuredPrefs.SetBool("NoAds", true);
                btnInapp.enabled = false;
                GetComponent<Button>().interactable = false;
                ManagerAds.Instance.HideBanner();
                // Records the purchase in backup data so Awake's load handler can restore it.
                GameBackupController.Instance.Infor.SetIap("remove_ads", true);
                GameBackupController.Instance.CheckLoginFacebook();

        }
        else {
            // Counts consumable purchases and adds CoinValue. For example, 100 stored coins with
            // CoinValue 50 gives 150.
            ObscuredPrefs.SetInt("inapp", ObscuredPrefs.GetInt("inapp") + 1);
            ObscuredPrefs.SetInt("coin", ObscuredPrefs.GetInt("coin") + CoinValue);
            Text txtCoinInap = MapLvManager.Instance.panelInapp.GetComponent<PanelInap>().txtCoin;
            // The coin count is read back after saving, so all three labels show the stored value.
            string coin = ObscuredPrefs.GetInt("coin") + string.Empty;
            MapLvManager.Instance.txtCoin.text = coin;
            PanelShop.Instance.txtCoin.text = coin;
            txtCoinInap.text = coin;
            }
    }
}
