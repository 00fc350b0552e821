/*
 * Drives the map-select screen. It loads the saved progress tree from a binary file: a list of
 * maps, each with 13 levels. It picks the current map from PlayerPrefs and redraws the background,
 * title, boss and animated level buttons whenever CurMap is assigned. After a level ends, gameplay
 * code calls SetStarForLevel, CheckOpenNextLevel and SetNextLevel to record stars, unlock the next
 * level or map, and advance. Every map change goes through CurMap's setter, which toggles the
 * Previous and Next buttons against MaxMap, reloads the UI and stores the index. Progress reaches
 * disk only from Start, CheckOpenNextLevel and SaveMapData.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using System.Security.Cryptography;
using Spine.Unity;
using System.Linq;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

public class MapLevelManager : MonoBehaviour {
    #region Level
    public const string StandAniName = "stand";
    public const string LevelStageInAniName = "level stage in";
    public const string LevelHideAniName = "level hide";
    public const string MapSaveName = "MapLevel";

    public static MapLevelManager Instance;

    public MapLevelInfor MapLevelInfor;
    /// <summary>
    /// 0:Mutant Planet
    /// 1:Acid Desert
    /// 2:Frost Bite
    /// </summary>
    [SerializeField]
    private int _curMap = 0;
    public int CurMap {
        // Map 0 hides Previous and shows Next only if MaxMap is above 0. Any other map hides Next
        // once the index reaches Maps.Count or MaxMap. Example: with MaxMap 1, CurMap 1 gives
        // Previous on and Next off.
        set {
            _curMap = value;
            if (_curMap == 0) {
                ButtonPre.SetActive(false);
                if (_curMap < MapLevelInfor.MaxMap) {
                    ButtonNext.SetActive(true);
                } else {
                    ButtonNext.SetActive(false);
                }
            } else {
                if (_curMap >= MapLevelInfor.Maps.Count || _curMap >= MapLevelInfor.MaxMap) {
                    ButtonNext.SetActive(false);
                    ButtonPre.SetActive(true);
                } else {
                    ButtonNext.SetActive(true);
                    ButtonPre.SetActive(true);
                }
            }
            // The UI is redrawn before the index is stored in PlayerPrefs, so Start can restore
            // the last viewed map.
            LoadUiMap();
            PlayerPrefs.SetInt("CurrentMap", _curMap);
        }
        get { return _curMap; }
    }
    public int CurLevel;
    public List<LevelItemUI> LevelItems;
    public SkeletonDataAsset[] DataSke;
    public List<GameObject> Boss;

    public Sprite[] StarSprites;

    public Sprite[] BgSprite;
    public Image ImgBg;

    public GameObject ButtonNext;
    public GameObject ButtonPre;
    public List<ListLevelPos> LevelItemUiPos;

    public Vector3[] posBg;

    public bool UpdateUi = true;
    public Text txtTile;
    public string[] tileMaps = { "Mutant Planet", "Acid Desert", "Frost Bite" };

    public GameObject panelSetting;
    public GameObject panelShop;
    #endregion
    private void Awake()
    {
        Instance = this;

        ButtonPre.GetComponent<Button>().onClick.AddListener(ButtonPreMapClick);
        ButtonNext.GetComponent<Button>().onClick.AddListener(ButtonNextMapClick);
    }
    private void OnEnable()
    {
        // With no maps loaded, this returns without clearing UpdateUi, so a later enable that has
        // data still redraws once.
        if(MapLevelInfor.Maps.Count <= 0)
        {
            return;
        }
        if (UpdateUi)
        {
            UpdateUi = false;
            LoadUiMap();
        }
        // Runs on every enable that has map data, whether or not the UI was redrawn.
        GamePool<TileBase>.RecycleAll2();
    }
    // Use this for initialization
    void Start () {
        // Read returns null when no save file exists. A fresh save gets three maps of 13 closed
        // levels, opens only map 0, level 0, and is written at once.
        MapLevelInfor = ReadWriteFile.Read<MapLevelInfor>(MapSaveName);
        if (MapLevelInfor == null)
        {
            MapLevelInfor = new MapLevelInfor() { Maps = new List<MapInfor>() };
            for (int i = 0; i < 3; i++)
            {
                MapLevelInfor.Maps.Add(GetMapInfor());
            }
            MapLevelInfor.Maps[0].Levels[0].IsOpen = true;
            ReadWriteFile.Save(MapLevelInfor, MapSaveName);
        }

        // A fourth map is appended in memory when fewer than four exist. LoadUiMap shows no level
        // buttons on the last map in the list. The appended map reaches disk only on the next
        // Save.
        if (MapLevelInfor.Maps.Count < 4)
        {
            MapLevelInfor.Maps.Add(GetMapInfor());
        }

        for (int m = 0; m < 2; m++)
        {
            for (int i = 0; i < 13; i++)
            {
                LevelInfor level = MapLevelInfor.Maps[m].Levels[i];
            }
        }
        // Assigning through the property applies the button state, UI and boss for the restored
        // map. The default is map 0.
        CurMap = PlayerPrefs.GetInt("CurrentMap", 0);
    }

    private void Update()
    {
        // Pressing P jumps straight to map index 2, level index 1, and switches to the gameplay
        // tab.
        if (Input.GetKeyDown(KeyCode.P))
        {
            CurMap = 2;
            CurLevel = 1;
            SKGameManager.Instance.ChangeTab(PanelParent.GamePlay);
        }
    }

    void LoadUiMap()
    {
        ImgBg.sprite = BgSprite[CurMap];
        ImgBg.transform.localPosition = posBg[CurMap];
        txtTile.text = tileMaps[CurMap];
        ImgBg.SetNativeSize();
        LoadBossFollowMap();
        int total = MapLevelInfor.Maps[CurMap].Levels.Count;
        // On the last map in the list (index Maps.Count - 1), every level button is hidden. On
        // other maps, all buttons pop in one after another.
        if (CurMap >= MapLevelInfor.Maps.Count - 1)
        {
            for (int i = 0; i < total; i++)
            {
                LevelItems[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < total; i++)
            {
                LevelItemUI level = LevelItems[i];
                level.gameObject.SetActive(true);
                // levelIndex copies i so each delayed callback reads its own level. The single
                // loop variable would already equal total by the time the callbacks run.
                int levelIndex = i;
                level.transform.localScale = Vector3.zero;
                // A zero-length move to the current position works as a timer. After i/20 seconds
                // (button 10 at 0.5 s), it fills the button from the level data of whatever map is
                // current at that moment, while the scale tween grows the button from zero with
                // the same delay.
                level.transform.DOMove(LevelItems[i].transform.position, 0f).SetDelay(i / 20f).OnComplete(() => { level.SetInfor(MapLevelInfor.Maps[CurMap].Levels[levelIndex]); });
                level.transform.DOScale(Vector3.one, 0.3f).SetDelay(i / 20f).SetEase(Ease.OutBack);
            }
        }
    }

    /// <summary>
    /// Builds one map with 13 default LevelInfor entries. Both a new save and the appended fourth
    /// map use it.
    /// </summary>
    MapInfor GetMapInfor()
    {
        MapInfor map = new MapInfor();
        map.Levels = new List<LevelInfor>();
        for (int i = 0; i < 13; i++)
        {
            map.Levels.Add(new LevelInfor());
        }
        return map;
    }

    public SkeletonDataAsset GetSpineAsset()
    {
        return DataSke[CurMap];
    }

    /// <summary>
    /// Counts star objects that are inactive in the hierarchy and keeps that count as the level's
    /// best only if it beats the stored NumStars. Example: 3 stars with 2 inactive records 2 over a
    /// previous 1, and a lower count never replaces a higher one. Nothing is saved here.
    /// </summary>
    public void SetStarForLevel()
    {
        for (int i = 0; i < 3; i++)
        {
            if (i < GamePlayManager.Instance.listStars.Count)
            {
                int numStar = 0;
                foreach (Transform star in GamePlayManager.Instance.listStars)
                {
                    if (!star.gameObject.activeInHierarchy)
                    {
                        numStar++;
                    }
                }
                if (numStar > MapLevelInfor.Maps[CurMap].Levels[CurLevel].NumStars)
                {
                    MapLevelInfor.Maps[CurMap].Levels[CurLevel].NumStars = numStar;
                }
            }
        }
    }

    /// <summary>
    /// Opens the next level of the same map and raises MaxLevel. After the last level (index 12 of
    /// 13), it raises MaxMap instead and opens level 0 of the next map if that map exists. Progress
    /// is saved in every case.
    /// </summary>
    public void CheckOpenNextLevel()
    {
        int nextLevel = CurLevel + 1;
        if (nextLevel < MapLevelInfor.Maps[CurMap].Levels.Count)
        {
            if (nextLevel > MapLevelInfor.Maps[CurMap].MaxLevel)
            {
                MapLevelInfor.Maps[CurMap].MaxLevel = nextLevel;
            }
            MapLevelInfor.Maps[CurMap].Levels[nextLevel].IsOpen = true;
        }
        else
        {
            int nextMap = CurMap + 1;
            if (nextMap > MapLevelInfor.MaxMap)
            {
                MapLevelInfor.MaxMap = nextMap;
                // Assigning the same value reruns the setter, so the Next button reflects the
                // raised MaxMap.
                CurMap = CurMap;
            }
            if (nextMap < MapLevelInfor.Maps.Count)
            {
                MapLevelInfor.Maps[nextMap].Levels[0].IsOpen = true;
            }
        }
        ReadWriteFile.Save(MapLevelInfor, MapSaveName);
    }
    public bool CanPlay(int level)
    {
        if (MapLevelInfor.Maps[CurMap].Levels[level].IsOpen)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Advances CurLevel and restarts gameplay. Past the last level, it moves to level 0 of the
    /// next map through the CurMap setter, but if that map is the last one in the list it returns
    /// to the map tab instead. Example with 4 maps: finishing map 2, level 12 lands on map 3 and
    /// opens the map tab.
    /// </summary>
    public void SetNextLevel()
    {
        CurLevel++;
        if (CurLevel >= MapLevelInfor.Maps[CurMap].Levels.Count)
        {
            CurLevel = 0;
            CurMap++;
            if (CurMap >= MapLevelInfor.Maps.Count - 1)
            {
                SKGameManager.Instance.ChangeTab(PanelParent.MapLv);
                return;
            }
            GamePlayManager.Instance.Init();
            return;
        }
        GamePlayManager.Instance.Init();
    }
    public int GetMaxLevel()
    {
        return MapLevelInfor.Maps[CurMap].MaxLevel;
    }
    public Vector3 GetPosition(int level)
    {
        // Slot offsets stored per map are relative to that map's ListLevelPos object, so its world
        // position is added.
        return LevelItemUiPos[CurMap].Pos[level] + LevelItemUiPos[CurMap].transform.position;
    }

    public void ResetBoss()
    {
        foreach (var b in Boss)
        {
            b.SetActive(false);
        }
    }
    /// <summary>
    /// Only the boss at the current map's index is shown. A map index at or beyond Boss.Count shows
    /// none.
    /// </summary>
    public void LoadBossFollowMap()
    {
        ResetBoss();
        if (CurMap < Boss.Count)
        {
            Boss[CurMap].SetActive(true);
        }
    }
    void ButtonNextMapClick()
    {
        // Next stops at the last map in the list. Separately, the setter hides the button at
        // MaxMap.
        if (CurMap < MapLevelInfor.Maps.Count - 1)
        {
            CurMap++;
        }
    }
    void ButtonPreMapClick()
    {
        if (CurMap > 0)
        {
            CurMap--;
        }
    }
    #region Cac ham chay tay
    [ContextMenu("Init Level")]
    public void InitLevel()
    {
        LevelItems = new List<LevelItemUI>();
        Transform levelParent = transform.FindChild("Levels2");
        int i = 0;
        foreach (Transform level in levelParent)
        {
            LevelItems.Add(level.GetComponent<LevelItemUI>());
            level.GetComponent<LevelItemUI>().Level = i;
            i++;
        }
        LevelItemUiPos = new List<ListLevelPos>();
        Transform listPosParent = transform.FindChild("ListPos");
        foreach (Transform levelPos in listPosParent)
        {
            LevelItemUiPos.Add(levelPos.GetComponent<ListLevelPos>());
        }

        Transform bossParent = transform.FindChild("Levels2");
        Transform bosss = bossParent.GetChild(bossParent.childCount - 1);
        Boss = new List<GameObject>(); ;
        foreach (Transform boss in bosss)
        {
            Boss.Add(boss.gameObject);
        }
    }
    [ContextMenu("SaveMapData")]
    public void SaveMapData()
    {
        MapLevelInfor.MaxMap = 3;
        ReadWriteFile.Save(MapLevelInfor, MapSaveName);
    }
    #endregion
}
