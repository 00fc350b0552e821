/*
 * Coin panel that shows the coin count from ObscuredPrefs each time it is enabled. Cancel simply
 * hides it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class PanelInap : MonoBehaviour
{
    public Text txtCoin;
    public Button btnCancel;

    private void Awake()
    {
        btnCancel.onClick.AddListener(() => { gameObject.SetActive(false); });
    }

    private void OnEnable()
    {
        txtCoin.text = ObscuredPrefs.GetInt("coin") + string.Empty;
    }
}
