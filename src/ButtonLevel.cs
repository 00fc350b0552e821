/*
 * Sets up one level-select button for the current map. Clicking stores this button's level as the
 * chosen level for that map and switches to the gameplay panel. Init places the button and loads
 * the Spine skeleton for the map. It then compares level with the map's max level to show saved
 * stars, an unlocked empty-star state, or a hidden, uninteractable state.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class ButtonLevel : MonoBehaviour
{
    public SkeletonGraphic skAni;
    public SkeletonDataAsset[] dataSke;
    public int level;
    /// <summary>
    /// Built as "star" + level + "-" + map, e.g. level 4 on map 2 gives "star4-2".
    /// </summary>
    string keyStar;
    string valueStar;
    public Vector3[] pos;

    internal bool isLock = true;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(()=> 
        {
            ObscuredPrefs.SetInt("level-" + ObscuredPrefs.GetInt("map"), level);
            
            SKGameManager.Instance.ChangeTab(PanelParent.GamePlay);
        });
	}
    

    void Init()
    {
        skAni.enabled = false;
        keyStar = "star" + level + "-" + ObscuredPrefs.GetInt("map");
        // The stored map number is 1-based, so map 1 uses pos[0] and dataSke[0].
        transform.localPosition = (pos[ObscuredPrefs.GetInt("map") - 1]);
        // Each of the three digits indexes spriteStar; "000" is used when nothing is saved.
        valueStar = ObscuredPrefs.GetString(keyStar, "000");
        print(valueStar);
        skAni.skeletonDataAsset = dataSke[ObscuredPrefs.GetInt("map") - 1];
        skAni.Initialize(true);
        if (level < ObscuredPrefs.GetInt("maxlevel-" + ObscuredPrefs.GetInt("map")))
        {
            GetComponent<Button>().interactable = true;
            skAni.startingAnimation = "stand";
            for (int i = 0; i <3; i++)
            {
                transform.FindChild("star" + (i + 1)).GetComponent<Image>().enabled = true;
                if (SKGameManager.Instance)
                {
                    // For example, "210" gives star1 spriteStar[2], star2 spriteStar[1] and star3
                    // spriteStar[0].
                    transform.FindChild("star" + (i + 1)).GetComponent<Image>().sprite = SKGameManager.Instance.spriteStar[int.Parse(valueStar.ToCharArray()[i].ToString())];
                }
            }
            
        }
        else if (level == ObscuredPrefs.GetInt("maxlevel-" + ObscuredPrefs.GetInt("map")))
        {
            // The level equal to the max is the newest unlocked one, so all stars show
            // spriteStar[0].
            GetComponent<Button>().interactable = true;
            skAni.startingAnimation = "level stage in";
            for (int i = 0; i < 3; i++)
            {
                transform.FindChild("star" + (i + 1)).GetComponent<Image>().enabled = true;
                if (SKGameManager.Instance)
                {
                    transform.FindChild("star" + (i + 1)).GetComponent<Image>().sprite = SKGameManager.Instance.spriteStar[0];
                }
            }
        }
        else
        {
            GetComponent<Button>().interactable = false;
            skAni.startingAnimation = "level hide";
            for (int i = 0; i < 3; i++)
            {
                transform.FindChild("star" + (i + 1)).GetComponent<Image>().enabled = false;
            }
        }
        // Re-initialized so the startingAnimation chosen above is applied.
        skAni.Initialize(true);
        skAni.enabled = true;
       
       
    }
}
