using System.Collections;
using CnControls;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game HUD: cells, stars, weapon ammo and coins, the on-screen controls, and the level's
/// end (the complete and game-over panels).
/// </summary>
public class SKGamePlayUI : MonoBehaviour
{
    public static SKGamePlayUI Ins;
    public GameObject[] dpad;
    public GameObject goUI;
    public GameObject enErgyBar;
    public GameObject[] sproutBar;
    public GameObject[] healthyBar;
    public Text txtCoin;
    public Text txtWeapon;
    public int coin;
    public PanelComplete panelComplete;
    public PanelGameOver panelGameOver;

    void Awake()
    {
        Ins = this;
    }

    /// <summary>
    /// Shows the player's coin total and saves it, so the coins picked up in a level are kept.
    /// </summary>
    public void SetCoinText(int coin)
    {
        this.coin = coin;
        txtCoin.text = coin + string.Empty;
        ObscuredPrefs.SetInt("coin", coin);
    }

    /// <summary>
    /// Shows the cells left. Losing the last one ends the run as a fall does: the player dies and
    /// the game-over panel opens.
    /// </summary>
    public void SetHealthyBar(int cells)
    {
        for (int i = 0; i < healthyBar.Length; i++)
        {
            healthyBar[i].SetActive(i < cells);
        }
        PlayerController_Mobile player = PlayerController_Mobile.Ins;
        if (cells <= 0 && player.controllerActive && player.gameObject.activeInHierarchy)
        {
            player.controllerActive = false;
            player.Die();
            StartCoroutine(GameOverAfterDeath());
        }
    }

    IEnumerator GameOverAfterDeath()
    {
        yield return new WaitForSeconds(1f);
        PlayerController_Mobile.Ins.gameObject.SetActive(false);
        SetGameOver();
    }

    public void SetSprout(int sprouts)
    {
        for (int i = 0; i < sproutBar.Length; i++)
        {
            sproutBar[i].SetActive(i < sprouts);
        }
    }

    public void SetWeaponText(int weapons)
    {
        txtWeapon.text = weapons + string.Empty;
    }

    /// <summary>
    /// Releases the on-screen controls.
    /// </summary>
    public void SetPointerUp()
    {
        CnInputManager.ReleaseAll();
    }

    public void SetComplete()
    {
        panelComplete.Show();
    }

    public void SetGameOver()
    {
        panelGameOver.Show();
    }
}
