/*
 * Boss-level button for the current map: a click stores 13 as the map's level and opens gameplay.
 * Init enables the button only once the map's max level reaches 13, then places it and shows the
 * child for that map.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ButtonSelectBoss : MonoBehaviour
{

    public Vector3[] pos;
    void Start()
    {
        this.GetComponent<Button>().onClick.AddListener(() =>
        {
            ObscuredPrefs.SetInt("level-" + ObscuredPrefs.GetInt("map"), 13);
            SKGameManager.Instance.ChangeTab(PanelParent.GamePlay);

        });
    }
    void Init()
    {
        int map = ObscuredPrefs.GetInt("map");
        int maxLevel = ObscuredPrefs.GetInt("maxlevel-" + map);
        GetComponent<Button>().interactable = maxLevel >= 13;

        // Map numbers start at 1, so map 1 uses pos[0] and child 0.
        transform.localPosition = pos[ObscuredPrefs.GetInt("map") - 1];
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == ObscuredPrefs.GetInt("map") - 1);
        }
    }

}
