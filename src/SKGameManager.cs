/*
 * Top-level switch between the Home, map and gameplay screens, plus first-run defaults kept in
 * ObscuredPrefs. ChangeTab turns all three screens off and then turns on the requested one, so at
 * most one is active after a call. TotalEnemy and TotalStar add to running counters stored under
 * total_enemy and total_star.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class SKGameManager : MonoBehaviour {

    public HomeManager Home;
    public MapLvManager MapLv;
    public GameObject GamePlay;
    public LoadData Quest;

    public PanelParent tabPanel;
    internal static SKGameManager Instance;
    public static bool Unlock;
    public Sprite[] spriteStar;
    public Sprite[] spriteWeapon;
    public Intro intro;

    private void Awake()
    {
        Instance = this;
        // Shows the start tab chosen in the inspector before the defaults below are written.
        ChangeTab(tabPanel);
        // Skin 0 and weapon 0 are marked owned on every launch. The equipped weapon is set to 0
        // only when no value exists yet.
        ObscuredPrefs.SetBool("skin" + 0, true);
        ObscuredPrefs.SetBool("weapon" + 0, true);
        if (!ObscuredPrefs.HasKey("weapon"))
        {
            ObscuredPrefs.SetInt("weapon", 0);
        }
        if (!ObscuredPrefs.HasKey("intro"))
        {
            ObscuredPrefs.SetBool("intro",false);
        }
    }
    internal void ChangeTab(PanelParent tab)
    {
        tabPanel = tab;
        Home.gameObject.SetActive(false);
        MapLv.gameObject.SetActive(false);
        GamePlay.gameObject.SetActive(false);
        switch (tab)
        {
            case PanelParent.Home:
                Home.gameObject.SetActive(true);
                break;
            case PanelParent.MapLv:
                // The intro overlay is shown until the intro flag has been set to true.
                intro.gameObject.SetActive(!ObscuredPrefs.GetBool("intro",false));
                MapLv.gameObject.SetActive(true);
                break;
            case PanelParent.GamePlay:
                // Gameplay is initialised before its object is activated.
                GamePlayManager.Instance.Init();
                GamePlay.SetActive(true);
                break;
            default:
                break;
        }
    }
    internal static void TotalEnemy(int value = 1)
    {
        ObscuredPrefs.SetInt("total_enemy", ObscuredPrefs.GetInt("total_enemy") + value);
    }
    internal static void TotalStar(int value = 1)
    {
        ObscuredPrefs.SetInt("total_star", ObscuredPrefs.GetInt("total_star") + value);
    }
}
