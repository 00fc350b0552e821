/*
 * Builds and resets playable levels from a tile map that the base class loads, and keeps the
 * scene's shared game state in static fields. Init clears the previous level with ResetData, picks
 * background music and art, then calls CreateMap with a name built from the current stage and
 * level. CreateMap turns each map layer and object group into tiles, enemies, items, objects and
 * colliders. Each spawner reuses an inactive child of a container transform with the matching
 * name, or instantiates a prefab loaded from Resources and cached per type name. Update fades the
 * material of hidden tiles while IsOnWall is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;

public class GamePlayManager : MapBase
{
	/// <summary>
	/// While true, Update lowers the alpha of HiddenMaterial each frame; while false, it raises it
	/// again.
	/// </summary>
	public bool IsOnWall = false;
	/// <summary>
	/// Working colour for HiddenMaterial; only its alpha is changed, between about 0.28 and 1.
	/// </summary>
	public Color AlphaColor = Color.white;
	/// <summary>
	/// Singleton reference, set in both Awake and Start, so other scripts can reach the manager.
	/// </summary>
	public static GamePlayManager Instance = null;
	public static StateGame stateGame;
	public int Width;
	public int Height;
	public Sprite[] spritesBg;
	public Image imgBg;
	/// <summary>
	/// Layer index given to every check-limit collider that NewCheckLimit places.
	/// </summary>
	public int layerCheckLimit;
	public int lv = 0;
	public Button btnSkip;
	public GameObject victory;
	public Vector2 _pos;
	/// <summary>
	/// Each trn container holds pooled children: ResetData deactivates them, and the spawners
	/// reactivate inactive children whose name matches the wanted type.
	/// </summary>
	public Transform	trnObjects;
	public Transform	trnCollEnemy;
	public Transform	trnCollObjects;
	public Transform	trnCheckLimit;
	public Transform	trnColider;
	public Transform	trnHiden;
	public Transform	trnMonster;
	public Transform	trnItem;
	public Transform	trnMap;
	public Transform	trnBg;
	/// <summary>
	/// Children of this container get a "Destroy" message in ResetData instead of being
	/// deactivated.
	/// </summary>
	public Transform	trnDestroy;
	public Transform 	other;
	/// <summary>
	/// Transforms of Star items in the current map, cleared on each CreateMap.
	/// </summary>
	public List<Transform> listStars;
	/// <summary>
	/// HuongDan objects of the current map, sorted by x at the end of CreateMap.
	/// </summary>
	public List<Transform> listHuongDan;
	public Map6Stage2 map6Stage2;
    public Map7Stage1 map7Stage1;
    public Map11Stage2 map11Stage2;
    /// <summary>
    /// Left and right edges of the current map, copied from Map in CreateMap.
    /// </summary>
    public float minX;
    public float maxX;
    public ChasedCs duoi;

	/// <summary>
	/// Prefab caches keyed by type name, so Resources.Load runs once per type; the matching Get
	/// method fills each one.
	/// </summary>
	private Dictionary<string, GameObject> _enemiesPrefab;
	private Dictionary<string, GameObject> _itemsPrefab;
	private Dictionary<string, GameObject> _objectsPrefab;

	public static int gold;
	public static int countItems;
	/// <summary>
	/// Incremented once for every enemy spawned by NewInitEnemy or NewCreateColliderEnemy.
	/// </summary>
	public static int countEnemy;
	public static int level;
	public static int stage;
	/// <summary>
	/// Set to -1 while CreateMap builds the map, then to countEnemy once every enemy is spawned.
	/// </summary>
	public static int countMaxEnemy;
	/// <summary>
	/// Becomes true only at the end of CreateMap, after all enemies exist.
	/// </summary>
	public static bool initEnemy;
	public static bool killEnemy;
	public int lvl;
	public GameObject player;

	public override void Awake()
	{
		// The caches are created here so they exist before any Get method runs during map
		// creation.
		Instance = this;

		_enemiesPrefab = new Dictionary<string, GameObject>();
		_itemsPrefab = new Dictionary<string, GameObject>();
		_objectsPrefab = new Dictionary<string, GameObject>();

		base.Awake();
	}

    public void T(Action c)
    {

       
    }

	void Start(){
		// Start sets stage and level to 1, but Init later replaces them with the values from
		// MapLevelManager.
		Instance = this;
		listStars = new List<Transform> ();
		listHuongDan = new List<Transform> ();
		initEnemy = false;


		stateGame = StateGame.Play;
		level = 1;
		stage = 1;
		gold = 235;
	}

	void OnEnable(){
		
	}

	void Update(){
		if (IsOnWall) {
			// At 0.03 per frame, alpha goes from 1 to about 0.28 in 24 frames, the first value not
			// above 0.3. Raising it stops at or just past 1.
			if (AlphaColor.a > 0.3f) {
				AlphaColor.a -= 0.03f;
				HiddenMaterial.color = this.AlphaColor;
			}
		} else {

			if (AlphaColor.a < 1f) {
				AlphaColor.a += 0.03f;
				HiddenMaterial.color = this.AlphaColor;
			}
		}
	}


	/// <summary>
	/// 	Khơi tạo map
	/// </summary>
	public void Init()
	{
		// The player object stays inactive while the old level is cleared and the new one is
		// built, and is turned on again at the end.
		PlayerPrefs.SetInt("Star", 0);
		player.SetActive(false);
		PlayerController_Mobile.Ins.isDisableControl = false;
		PlayerController_Mobile.Ins.transform.localScale = Vector3.one;

		// Range with integer bounds excludes the upper bound, so r is 0, 1 or 2 and exactly one
		// ambient track starts.
		int r = UnityEngine.Random.Range (0, 3);
		if (r == 0) {
			ManagerSound.Instance.PlayBgMusic(ManagerSound.Instance.Amb1, 0f, true);
		} else if (r == 1) {
			ManagerSound.Instance.PlayBgMusic(ManagerSound.Instance.Amb2, 0f, true);
		} else if (r == 2) {
			ManagerSound.Instance.PlayBgMusic(ManagerSound.Instance.Amb3, 0f, true);
		}
		// ResetData must run before CreateMap so that the previous level's children are inactive
		// and the spawners can reuse them.
		ResetData();
		stage = MapLevelManager.Instance.CurMap;
		level = MapLevelManager.Instance.CurLevel;
		// Image
		imgBg.sprite = spritesBg[stage];
		// stage and level are zero-based here, so stage 0 with level 3 loads "level1-4".
		CreateMap("level"+ (stage + 1) +"-"+ (level + 1));

        // Stage 0 levels 3 and 9, stage 1 level 2 and stage 2 level 3 are chase levels. They hide
        // both dpad buttons, show the duoi chaser and make the player run on its own. Other levels
        // of stages 0 to 2 undo this; for stage 3 and above the previous settings stay as they
        // were.
        if (stage == 0)
        {
            if (level == 9 || level == 3)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (SKGamePlayUI.Ins)
                    {
                        SKGamePlayUI.Ins.dpad[i].gameObject.SetActive(false);
                    }
                }
                duoi.gameObject.SetActive(true);
                PlayerController_Mobile.Ins.autoRun = true;
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    if (SKGamePlayUI.Ins)
                    {
                        SKGamePlayUI.Ins.dpad[i].gameObject.SetActive(true);
                    }
                }
                duoi.gameObject.SetActive(false);
                PlayerController_Mobile.Ins.autoRun = false;
            }
        }
        else if (stage == 1)
        {
            if (level == 2)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (SKGamePlayUI.Ins)
                    {
                        SKGamePlayUI.Ins.dpad[i].gameObject.SetActive(false);
                    }
                }
                duoi.gameObject.SetActive(true);
                PlayerController_Mobile.Ins.autoRun = true;
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    if (SKGamePlayUI.Ins)
                    {
                        SKGamePlayUI.Ins.dpad[i].gameObject.SetActive(true);
                    }
                }
                duoi.gameObject.SetActive(false);
                PlayerController_Mobile.Ins.autoRun = false;
            }
        }
        else if (stage == 2)
        {
            if (level == 3)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (SKGamePlayUI.Ins)
                    {
                        SKGamePlayUI.Ins.dpad[i].gameObject.SetActive(false);
                    }
                }
                duoi.gameObject.SetActive(true);
                PlayerController_Mobile.Ins.autoRun = true;
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    if (SKGamePlayUI.Ins)
                    {
                        SKGamePlayUI.Ins.dpad[i].gameObject.SetActive(true);
                    }
                }
                duoi.gameObject.SetActive(false);
                PlayerController_Mobile.Ins.autoRun = false;
            }
        }

        if (SKGamePlayUI.Ins)
        {
            SKGamePlayUI.Ins.SetPointerUp();
        }
        // Puts the chaser back at its stored position and clears its chase flag before the level
        // starts.
        if (ChasedCs.Ins)
        {
            ChasedCs.Ins.transform.localPosition = ChasedCs.Ins.oldpos;
            ChasedCs.Ins.isChased = false;
        }
        
        // This runs after CreateMap because tile 69 in the Objects layer sets posInit for the new
        // map. The respawn checkpoint starts there too.
        PlayerController_Mobile.Ins.transform.position = PlayerController_Mobile.Ins.posInit;
        PlayerController_Mobile.Ins.checkPoint = PlayerController_Mobile.Ins.posInit;
		PlayerController_Mobile.Ins.isSwimming = false;
		// The camera's z is fixed at -10. The camera is moved onto the player before ProCamera2D
		// is reset, so it does not pan over from the previous level's position.
		Camera.main.transform.position = new Vector3(PlayerController_Mobile.Ins.transform.position.x, PlayerController_Mobile.Ins.transform.position.y, -10);
		Camera.main.GetComponent<ProCamera2DNumericBoundaries>().ProCamera2D.Reset(true);
		player.SetActive(true);
    }

    /// <summary>
    /// Compares against the static zero-based stage and level that Init set, so prMap and prLevel
    /// must also be zero-based.
    /// </summary>
    internal static bool CheckLevelQuest(int prLevel, int prMap)
    {
        return stage == prMap && level == prLevel;
    }

    internal void ResetData()
    {
        for (int i = 0; i < trnDestroy.childCount; i++)
        {
            // DontRequireReceiver lets children without a Destroy method pass without an error.
            trnDestroy.GetChild(i).SendMessage("Destroy", SendMessageOptions.DontRequireReceiver);
        }
		// Each container is null-checked. Deactivating its children returns them to the pool that
		// the spawners search by name.
		if(trnObjects)
		{
			for (int i = 0; i < trnObjects.childCount; i++)
			{
				trnObjects.GetChild(i).gameObject.SetActive(false);
			}
		}
		if(trnCollEnemy)
		{
			for (int i = 0; i < trnCollEnemy.childCount; i++)
			{
				trnCollEnemy.GetChild(i).gameObject.SetActive(false);
			}
		}
		if(trnCollObjects)
		{
			for (int i = 0; i < trnCollObjects.childCount; i++)
			{
				trnCollObjects.GetChild(i).gameObject.SetActive(false);
			}
		}
		if(trnCheckLimit)
		{
			for (int i = 0; i < trnCheckLimit.childCount; i++)
			{
				trnCheckLimit.GetChild(i).gameObject.SetActive(false);
			}
		}
		if(trnColider)
		{
			for (int i = 0; i < trnColider.childCount; i++)
			{
				trnColider.GetChild(i).gameObject.SetActive(false);
			}
		}
		if(trnHiden)
		{
			for (int i = 0; i < trnHiden.childCount; i++)
			{
				trnHiden.GetChild(i).gameObject.SetActive(false);
			}
		}
		if(trnMonster)
		{
			for (int i = 0; i < trnMonster.childCount; i++)
			{
				trnMonster.GetChild(i).gameObject.SetActive(false);
			}
		}
		if(trnItem)
		{
			for (int i = 0; i < trnItem.childCount; i++)
			{
				trnItem.GetChild(i).gameObject.SetActive(false);
			}
		}
		if(trnMap)
		{
			for (int i = 0; i < trnMap.childCount; i++)
			{
				trnMap.GetChild(i).gameObject.SetActive(false);
			}
		}
		if(trnBg)
		{
			for (int i = 0; i < trnBg.childCount; i++)
			{
				trnBg.GetChild(i).gameObject.SetActive(false);
			}
		}
    }

    /// <summary>
    /// 	khơi tạo map
    /// </summary>
    /// <param name="mapName"></param>
    public override void CreateMap(string mapName)
    {
		// Resets the wall fade so the new map starts with its hidden layer fully opaque.
		IsOnWall = false;
		AlphaColor.a = 1f;
		HiddenMaterial.color = this.AlphaColor;

		// Tiles from the previous map are recycled before base.CreateMap loads the new Map, which
		// all later steps read.
		TilePrefab.GetComponent<TileBase> ().RecycleAll ();

		base.CreateMap(mapName);
		trnHiden.gameObject.SetActive (true);
		initEnemy = false;
		killEnemy = false;
		listStars.Clear ();
		listHuongDan.Clear ();
		// -1 marks the enemy total as unknown until spawning finishes at the end of this method.
		countMaxEnemy=-1;
		Width = Map.Width;
        Height = Map.Height;
		
		minX = Map.Left;
		maxX = Map.Right;

		// The camera boundaries follow the map's extents, so the camera cannot scroll past the
		// map.
		ProCamera2DNumericBoundaries boundaries = Camera.main.GetComponent<ProCamera2DNumericBoundaries> ();
		boundaries.TopBoundary = Map.Top;
		boundaries.LeftBoundary = Map.Left;
		boundaries.BottomBoundary = Map.Bottom;
		boundaries.RightBoundary = Map.Right;

		// Layers are matched by exact name; a layer with any other name is skipped.
		for (int k = 0; k < Map.Layers.Count; k++) {
			if (Map.Layers [k].Name == "map") {
				// The map, bg and hiden tile layers pass different numeric arguments to
				// CreateLayer, and only hiden passes true.
				Transform layer = CreateObjectGroup (Map.Layers [k].Name);
				CreateLayer (ref layer, Map.Layers [k].Items, TilePrefab, 0, false);
			} else if (Map.Layers [k].Name == "bg") {
				Transform background = CreateObjectGroup (Map.Layers [k].Name);
				CreateLayer (ref background, Map.Layers [k].Items, TilePrefab, -2, false);
			} else if (Map.Layers [k].Name == "hiden") {
				Transform wall = CreateObjectGroup (Map.Layers [k].Name);
				CreateLayer (ref wall, Map.Layers [k].Items, TilePrefab, 4, true);
			}  else if (Map.Layers [k].Name == "monster") {
				NewInitEnemy (Map.Layers [k]);
			} else if (Map.Layers [k].Name == "Objects") {
				NewInitObject (Map.Layers [k]);
			} else if (Map.Layers [k].Name == "item") {
				NewInitItemPlayer (Map.Layers [k]);
			}
		}

        // Object groups are matched by exact name; the four names differ, so each group reaches at
        // most one builder.
        for (int j = 0; j < Map.Objects.Count; j++)
        {
            var items = Map.Objects[j].Items;

			if (Map.Objects[j].Name.Equals("checklimit")) {
				NewCheckLimit (Map.Objects[j]);
			}
			if (Map.Objects[j].Name.Equals("colider")) {
				NewCreateColliderMap (items);
			}
			if (Map.Objects[j].Name.Equals("collObjects")) {
				NewCreatColliderObjects (items);
			}
			if (Map.Objects[j].Name.Equals("collEnemy")) {
				NewCreateColliderEnemy (items);
			}

        }
	
		transform.position = new Vector3(0, 0, 1);
		// Physics is turned back on for the player and it is detached from any parent, such as a
		// moving platform, before play starts.
		PlayerController_Mobile.Ins.GetComponent<Rigidbody2D> ().isKinematic = false;
		PlayerController_Mobile.Ins.gameObject.SetActive (true);
		PlayerController_Mobile.Ins.transform.SetParent (null);
		initEnemy = true;
		countMaxEnemy = countEnemy;

		// Sorting by x gives the leftmost HuongDan index 0. Each one receives its index through
		// InitHuongDan, and objects without that method are ignored.
		listHuongDan = listHuongDan.OrderBy (x => x.position.x).ToList ();
        for (int i = 0; i < listHuongDan.Count; i++)
        {
			listHuongDan[i].SendMessage ("InitHuongDan",i, SendMessageOptions.DontRequireReceiver);
		}
    }



	/// <summary>
	/// Places one box collider of TileSize by TileSize per item. It reuses the first inactive child
	/// whatever its name, because every child of trnCheckLimit is the same kind.
	/// </summary>
	private void NewCheckLimit(ObjectLayer obj){
		for (int i = 0; i < obj.Items.Count; i++) {
			GameObject newObj = null;
			for (int j = 0; j < trnCheckLimit.childCount; j++) {
				Transform t = trnCheckLimit.GetChild (j);
				if (!t.gameObject.activeSelf) {
					newObj = t.gameObject;
					newObj.SetActive (true);
					break;
				}
			}
			if (newObj == null) {
				newObj = new GameObject (obj.Items[i].Name);
				newObj.AddComponent<BoxCollider2D> ().size = new Vector2 (TileSize, TileSize);
				newObj.transform.SetParent (trnCheckLimit);
			}
			newObj.transform.position = obj.Items[i].Position;
			newObj.layer = layerCheckLimit;
		}
	}

	/// <summary>
	/// Returns the first inactive child of trnParent with that name, after activating it, or null
	/// if there is none.
	/// </summary>
	internal Transform GetTransformObject(string strName,Transform trnParent){
		for (int i = 0; i < trnParent.childCount; i++) {
			Transform t = trnParent.GetChild (i);
			if (!t.gameObject.activeSelf && t.name == strName) {
				t.gameObject.SetActive(true);
				return t;
			}
		}
		return null;
	}

    /// <summary>
    /// Builds polygon colliders from map shapes. Each shape's properties are checked in order, and
    /// the first one present wins: Xuyen, hidencheck, Wall, Water, and plain ground if none is set.
    /// </summary>
    private void NewCreateColliderMap(List<ObjectInfor> objects)
    {
        foreach (var obj in objects)
        {
            GameObject newObj = null;
			PolygonCollider2D poly = null;
            // Xuyen shapes become one-way platforms: a PlatformEffector2D with the Headrock layer
            // removed from its collider mask, tagged and layered as Ground.
            if (obj.GetProperty<string>("Xuyen") != null)
            {
				for (int i = 0; i < trnColider.childCount; i++) {
					Transform t = trnColider.GetChild (i);
					if (!t.gameObject.activeSelf && t.name == "xuyen") {
						newObj = t.gameObject;
						poly = newObj.GetComponent<PolygonCollider2D> ();
						newObj.SetActive (true);
						break;
					}
				}
				if(newObj == null) {
					newObj = new GameObject();
					poly = newObj.AddComponent<PolygonCollider2D>();
					newObj.AddComponent<PlatformEffector2D>();
					PlatformEffector2D plate = newObj.GetComponent<PlatformEffector2D>();
					plate.colliderMask &= ~LayerMask.GetMask("Headrock");
					poly.usedByEffector = true;
					newObj.tag = "Ground";
					newObj.layer = LayerMask.NameToLayer("Ground");
					newObj.name = "xuyen";
				}
            }
            else if (obj.GetProperty<string>("hidencheck") != null)
            {
                HidenCheck hd = null;
				for (int i = 0; i < trnColider.childCount; i++) {
					Transform t = trnColider.GetChild (i);
					if (!t.gameObject.activeSelf && t.name == "Hiden") {
						newObj = t.gameObject;
						poly = newObj.GetComponent<PolygonCollider2D> ();
						newObj.SetActive (true);
						hd = t.GetComponent<HidenCheck> ();
						break;
					}
				}
				if(newObj == null) {
                    newObj = new GameObject();
                    poly = newObj.AddComponent<PolygonCollider2D>();
                    hd = newObj.AddComponent<HidenCheck>();
					// Setting a component's name renames its GameObject, so later searches for
					// "Hiden" find it.
					hd.name = "Hiden";
                }
                poly.isTrigger = true;
                hd.id = Int32.Parse(obj.GetProperty<string>("hidencheck"));
				newObj.transform.SetParent (trnColider);
				newObj.layer = LayerMask.NameToLayer("Ground");
				newObj.transform.localPosition = obj.Position;
				
            }
            else if (obj.GetProperty<string>("Wall") != null)
            {
				for (int i = 0; i < trnColider.childCount; i++) {
					Transform t = trnColider.GetChild (i);
					if (!t.gameObject.activeSelf && t.name == "Wall") {
						newObj = t.gameObject;
						poly = newObj.GetComponent<PolygonCollider2D> ();
						newObj.SetActive (true);
						break;
					}
				}
				if(newObj == null) {
					newObj = new GameObject();
					newObj.tag = "Wall";
					newObj.layer = LayerMask.NameToLayer("Wall");
					newObj.name = "Wall";
					poly = newObj.AddComponent<PolygonCollider2D> ();
				}
            }
            else if (obj.GetProperty<string>("Water") != null)
            {
				for (int i = 0; i < trnColider.childCount; i++) {
					Transform t = trnColider.GetChild (i);
					if (!t.gameObject.activeSelf && t.name == "Water") {
						newObj = t.gameObject;
						poly = newObj.GetComponent<PolygonCollider2D> ();
						poly.isTrigger = true;
						newObj.SetActive (true);
						break;
					}
				}
				if(newObj == null) {
					newObj = new GameObject();
					newObj.tag = "Water";
					newObj.layer = LayerMask.NameToLayer("Water");
					newObj.name = "Water";
					poly = newObj.AddComponent<PolygonCollider2D> ();
					poly.isTrigger = true;
				}

            }else
            {
				for (int i = 0; i < trnColider.childCount; i++) {
					Transform t = trnColider.GetChild (i);
					if (!t.gameObject.activeSelf && t.name == "Ground") {
						newObj = t.gameObject;
						poly = newObj.GetComponent<PolygonCollider2D> ();
						newObj.SetActive (true);
						break;
					}
				}
				if(newObj == null) {
					newObj = new GameObject();
					newObj.tag = "Ground";
					newObj.layer = LayerMask.NameToLayer("Ground");
					newObj.name = "Ground";
					poly = newObj.AddComponent<PolygonCollider2D> ();
				}
            }
			newObj.transform.SetParent (trnColider);
			// Polygon points come from the map relative to the shape. The local position is set
			// after parenting, so the polygon sits at that offset inside trnColider.
			poly.points = obj.Points.ToArray ();
			newObj.transform.localPosition = obj.Position;
        }
    }

	/// <summary>
	/// Places moving or hazard objects from the collObjects group. The Obj property selects the
	/// type, so a missing or non-numeric Obj makes int.Parse throw. Unlisted codes such as 6 fall
	/// back to Cuato.
	/// </summary>
	private void NewCreatColliderObjects(List<ObjectInfor> objects)
    {
        foreach (var item in objects)
        {
            TypeObjects type;
			float delayCD = 0;
			switch (int.Parse(item.GetProperty<string>("Obj")))
			{
			case 0:
				type = TypeObjects.Cuato;
				break;
			case 1:
				type = TypeObjects.Chuy;
				break;
			case 2:
				type = TypeObjects.PadMove;
				break;
			case 3:
				type = TypeObjects.Padmove3;
				break;
			case 4:
				type = TypeObjects.Padmove2;
				break;
			case 5:
				type = TypeObjects.Riu;
				break;
			case 10:
				type = TypeObjects.DemBoss;
				break;
			case 8:
				type = TypeObjects.MayDapNgang;
				break;
			case 9:
				type = TypeObjects.MayDapDocBoss;
				if(item.GetProperty<string>("Delay")!=null)
				{
					// InvariantCulture makes "2.5" parse as 2.5 on any device locale. Without a
					// Delay property, delayCD stays 0.
					delayCD = float.Parse(item.GetProperty<string>("Delay"), System.Globalization.CultureInfo.InvariantCulture);
				}
				break;
			case 7:
				type = TypeObjects.MayDapDoc;
				if(item.GetProperty<string>("Delay")!=null)
				{
					delayCD = float.Parse(item.GetProperty<string>("Delay"), System.Globalization.CultureInfo.InvariantCulture);
				}
				break;
			default:
				type = TypeObjects.Cuato;
				break;
			}
			SKObject obj = null;
			for (int j = 0; j < trnCollObjects.childCount; j++)
			{
				Transform t = trnCollObjects.GetChild(j);
				if (!t.gameObject.activeSelf && t.name == type.ToString())
				{
					obj = t.GetComponent<SKObject>();
					obj.gameObject.SetActive(true);
					break;
				}
			}
			
			if (obj == null)
			{
				obj = GetObject(type.ToString()).GetComponent<SKObject>();
				obj.transform.SetParent(trnCollObjects);
				obj.name = type.ToString();
            }
            obj.transform.localPosition = item.Position;
            // Path points are offset by the object's own position, so a point (1,0) on an object
            // at (4,2) becomes (5,2,0).
            obj.points = item.Points.Select(s => (Vector3)(s + item.Position)).ToList();
			obj.Init(type,0);
			
			// Only the three crusher types get the delay, through their Set method, after Init.
			if(type == TypeObjects.MayDapNgang || type == TypeObjects.MayDapDoc || type == TypeObjects.MayDapDocBoss)
			{
				obj.transform.SendMessage("Set",delayCD);
			}

        }
    }

	/// <summary>
	/// Spawns enemies defined as shapes in the collEnemy group. Only shapes with a CollE property
	/// are used, and codes other than 0 to 3 spawn nothing.
	/// </summary>
	private void NewCreateColliderEnemy(List<ObjectInfor> objects)
    {
		for (int i = 0; i < objects.Count; i++) {
			ObjectInfor obj = objects[i];
			if (obj.GetProperty<string>("CollE") != null) {
				TypeEnemy type;
				SKEnemy enemy = null;

				switch (int.Parse(obj.GetProperty<string>("CollE"))) {
				case 0:
					type = TypeEnemy.Poisonmelon;
					
					for (int j = 0; j < trnMonster.childCount; j++) {
						Transform t = trnMonster.GetChild (j);
						if (!t.gameObject.activeSelf && t.name == type.ToString ()) {
							enemy = t.GetComponent<SKEnemy> ();
							enemy.gameObject.SetActive (true);
							break;
						}
					}
					if (enemy == null) {
						enemy = GetEnemy (type.ToString ()).GetComponent<SKEnemy> ();
						enemy.name = type.ToString ();
						enemy.transform.SetParent (trnMonster);
					}
					enemy.transform.position = obj.Position;
					// Each enemy gets its path as points offset by the shape's position;
					// Poisonmelon stores them as an array.
					enemy.GetComponent<Poisonmelon> ().points = obj.Points.Select (s => (Vector3)(s + obj.Position)).ToArray ();
					enemy.Init (type);
					countEnemy++;
					break;
				case 1:
					type = TypeEnemy.Spidey;
					for (int j = 0; j < trnMonster.childCount; j++) {
						Transform t = trnMonster.GetChild (j);
						if (!t.gameObject.activeSelf && t.name == type.ToString ()) {
							enemy = t.GetComponent<SKEnemy> ();
							enemy.gameObject.SetActive (true);
							break;
						}
					}
					if (enemy == null) {
						enemy = GetEnemy (type.ToString ()).GetComponent<SKEnemy> ();
						enemy.name = type.ToString ();
						enemy.transform.SetParent (trnMonster);
					}
					Vector3[] vPoint = obj.Points.Select (p => (Vector3)(p + obj.Position)).ToArray ();
					// Spidey points are sorted by height, highest first, so points[0] is the top
					// of its path.
					vPoint = vPoint.OrderByDescending (x => x.y).ToArray ();
					enemy.transform.position = obj.Position;
					enemy.GetComponent<Spidey> ().points = vPoint.ToArray ();
					enemy.Init (type);
					countEnemy++;
					break;
				case 2:
					type = TypeEnemy.Badbat;

					for (int j = 0; j < trnMonster.childCount; j++) {
						Transform t = trnMonster.GetChild (j);
						if (!t.gameObject.activeSelf && t.name == type.ToString ()) {
							enemy = t.GetComponent<SKEnemy> ();
							enemy.gameObject.SetActive (true);
							break;
						}
					}
					if (enemy == null) {
						enemy = GetEnemy (type.ToString ()).GetComponent<SKEnemy> ();
						enemy.name = type.ToString ();
						enemy.transform.SetParent (trnMonster);
					}
					enemy.transform.position = obj.Position;
					enemy.GetComponent<Badbat> ().point = obj.Points.Select (s => (Vector3)(s + obj.Position)).ToList ();
					enemy.Init (type);
					countEnemy++;
					break;
			    case 3:
					type = TypeEnemy.Boss1;
					for (int j = 0; j < trnMonster.childCount; j++) {
						Transform t = trnMonster.GetChild (j);
						if (!t.gameObject.activeSelf && t.name == type.ToString ()) {
							enemy = t.GetComponent<SKEnemy> ();
							enemy.gameObject.SetActive (true);
							break;
						}
					}
					if (enemy == null) {
						enemy = GetEnemy (type.ToString ()).GetComponent<SKEnemy> ();
						enemy.name = type.ToString ();
						enemy.transform.SetParent (trnMonster);
					}
					enemy.transform.position = obj.Position;
					enemy.GetComponent<Boss1> ().points = obj.Points.Select (s => (Vector3)(s + obj.Position)).ToList ();
					enemy.Init (type);
					countEnemy++;
					break;
				}

			}
		}

    }

    /// <summary>
    /// 	tạo object
    /// </summary>
    /// <param name="layer"></param>
	private void NewInitObject(TileLayer layer){
		List<TileInfor> items = layer.Items;
		int length = items.Count;
		// variant is declared outside the loop and only some cases set it, so a tile can reuse the
		// variant left by an earlier tile, for example a Spring after a size-3 Rock.
		int variant = 0;
		for (int i = 0; i < length; i++) {

			TypeObjects type = TypeObjects.None;
			switch (items[i].TileIndex) {
			case 92:
				type = TypeObjects.Spring;
				break;
			case 7:
				type = TypeObjects.Rock;
				variant = 1;
				break;
			case 8:
				type = TypeObjects.Rock;
				variant = 2;
				break;
			case 10:
				type = TypeObjects.Rock;
				variant = 3;
				break;
			case 9:
				type = TypeObjects.HideItem;
				variant = 0;
				break;
			case 54:
				type = TypeObjects.HideItem;
				variant = 1;
				break;
			case 37:
				type = TypeObjects.HideItem;
				variant = 2;
				break;
			case 52:
				type = TypeObjects.HideItem;
				variant = 3;
				break;
			case 38:
				type = TypeObjects.HideItem;
				variant = 4;
				break;
			case 53:
				type = TypeObjects.HideItem;
				variant = 5;
				break;
			case 33:
				type = TypeObjects.Egg;
				break;
			case 96:
				type = TypeObjects.Target;
				break;
			case 97:
				type = TypeObjects.GunPlayer;
				break;
			case 67:
				type = TypeObjects.ShowTips;
				break;
			case 66:
				type = TypeObjects.HuongDan;
				break;
			case 68:
				type = TypeObjects.NguyHiem;
				break;
			case 75:
				type = TypeObjects.Chong;
				break;
			case 84:
				type = TypeObjects.CheckPoint;
				break;
			case 77:
				type = TypeObjects.Cuabe;
				break;
			case 148:
				type = TypeObjects.MuiKhoan;
				break;
			case 149:
				type = TypeObjects.Fire;
				break;
			case 25:
				type = TypeObjects.BreakBar;
				break;
			case 44:
				type = TypeObjects.HideBar;
				break;
			case 23:
				break;
			default:
				type = TypeObjects.Rock;
				break;
			}
			// Tile 69 spawns nothing. It marks the player start, setting the position and posInit,
			// which Init later copies to the checkpoint.
			if (items [i].TileIndex == 69) {
				PlayerController_Mobile.Ins.transform.position = PlayerController_Mobile.Ins.posInit = items[i].TilePosition;
				PlayerController_Mobile.Ins.CheckDie ();
			} else {
				SKObject o = null;
				for (int j = 0; j < trnObjects.childCount; j++) {
					Transform t = trnObjects.GetChild (j);
					// Pooled objects are matched by the type name, which is also the prefab name
					// under Prefabs/Objects.
					if (!t.gameObject.activeSelf && t.name == type.ToString()) {
						o = t.GetComponent<SKObject> ();
						o.gameObject.SetActive (true);
						break;
					}
				}
				if (o == null) {
					o = GetObject (type.ToString ()).GetComponent<SKObject> ();
					o.name = type.ToString ();
				}
				o.transform.position = items [i].TilePosition;
				// Setting the world position before SetParent keeps the tile position after
				// reparenting, since SetParent keeps world position by default.
				o.transform.SetParent (trnObjects);
				// idMap records the tile index that produced this object.
				o.idMap = items [i].TileIndex;
				o.Init (type, variant);
				if (type == TypeObjects.HuongDan) {
					listHuongDan.Add (o.transform);
				}
				// Chong objects take the tile's own rotation, flips and sprite, looked up in
				// Sprites by the tile index.
				if (type == TypeObjects.Chong) {
					SpriteRenderer renderer = o.GetComponent<SpriteRenderer> ();
					o.transform.eulerAngles = items [i].Angle;
					renderer.flipX = items [i].FlipX;
					renderer.flipY = items [i].FlipY;
					renderer.sprite = Sprites [items [i].TileIndex];
				}
			}
		}
    }

	/// <summary>
	/// Spawns one enemy per tile of the monster layer. Tile indices not listed in the switch spawn
	/// a Redmush.
	/// </summary>
	private void NewInitEnemy(TileLayer layer)
	{
		List<TileInfor> items = layer.Items;
		int length = items.Count;
		for (int i = 0; i < length; i++) {
			var type = TypeEnemy.Redmush;
			switch (items[i].TileIndex) {
			case 119:
				type = TypeEnemy.Octo;
				break;
			case 133:
				type = TypeEnemy.Redmush;
				break;
			case 134:
				type = TypeEnemy.Crysmush;
				break;
			case 118:
				type = TypeEnemy.Cheese;
				break;
			case 117:
				type = TypeEnemy.Badbat;
				break;
			case 116:
				type = TypeEnemy.Spidey;
				break;
			case 104:
				type = TypeEnemy.Handy;
				break;
			case 103:
				type = TypeEnemy.Poisonmelon;
				break;
			case 102:
				type = TypeEnemy.Hive;
				break;
			case 89:
				type = TypeEnemy.Drillbird;
				break;
			case 88:
				type = TypeEnemy.Booger;
				break;
			case 101:
				type = TypeEnemy.Gungun;
				break;
			case 87:
				type = TypeEnemy.Toxyc;
				break;
			case 86:
				type = TypeEnemy.Rockat;
				break;
		    case 224:
		        type = TypeEnemy.Boss2;
		        break;
		        case 223:
		        type = TypeEnemy.Boss3;
		        break;
			case 100:
				type = TypeEnemy.SoLong;
				break;
			case 131:
				type = TypeEnemy.CaDinhDau;
				break;
			case 132:
				type = TypeEnemy.CaNgao;
				break;

			}
			SKEnemy enemy = null;
			for (int j = 0; j < trnMonster.childCount; j++) {
				Transform t = trnMonster.GetChild (j);
				if (!t.gameObject.activeSelf && t.name == type.ToString()) {
					enemy = t.GetComponent<SKEnemy> ();
					enemy.gameObject.SetActive (true);
					break;
				}
			}
			if(enemy == null) {
				enemy = GetEnemy (type.ToString ()).GetComponent<SKEnemy> ();
				enemy.name = type.ToString ();
				enemy.transform.SetParent (trnMonster);
			}
			// Enemies are placed in world coordinates after reparenting, and each one adds to
			// countEnemy.
			enemy.transform.position = items[i].TilePosition;
			enemy.Init (type);
            countEnemy++;
		}
	}

	/// <summary>
	/// The first request for a type loads its prefab from Resources/Prefabs/Objects and caches it;
	/// every call then instantiates a new copy. If no prefab exists at the path, Load returns null
	/// and reading .gameObject throws before anything is cached.
	/// </summary>
	private GameObject GetObject(string type)
	{
		if (_objectsPrefab.ContainsKey(type))
			return Instantiate(_objectsPrefab[type]);
		GameObject newObj = Resources.Load<SKObject>("Prefabs/Objects/" + type).gameObject;
		_objectsPrefab.Add(type, newObj);
		return Instantiate(newObj);
	}

	/// <summary>
	/// Same caching as GetObject, for enemy prefabs under Prefabs/Enemy.
	/// </summary>
	private GameObject GetEnemy(string type)
	{
		if (_enemiesPrefab.ContainsKey(type))
			return Instantiate(_enemiesPrefab[type]);
		GameObject newObj = Resources.Load<SKEnemy>("Prefabs/Enemy/" + type).gameObject;
		_enemiesPrefab.Add(type, newObj);
		return Instantiate(newObj);
	}
	/// <summary>
	/// Same caching as GetObject, for item prefabs under Prefabs/ItemPlayer.
	/// </summary>
	private GameObject GetItem(string type)
	{
		if (_itemsPrefab.ContainsKey(type))
			return Instantiate(_itemsPrefab[type]);
		GameObject newObj = Resources.Load<SKItemPlayer>("Prefabs/ItemPlayer/" + type).gameObject;
		_itemsPrefab.Add(type, newObj);
		return Instantiate(newObj);
	}

	/// <summary>
	/// Spawns player pickups from the item tile layer. Unlisted tile indices become Cell.
	/// </summary>
	private void NewInitItemPlayer(TileLayer layer)
	{
		List<TileInfor> items = layer.Items;
		int length = items.Count;
		for (int i = 0; i < length; i++) {
			var type = TypeItemPlayer.Cell;
			switch (items[i].TileIndex) {
			case 49:
				type = TypeItemPlayer.Cell;
				break;
			case 64:
				type = TypeItemPlayer.Coin;
				break;
			case 51:
				type = TypeItemPlayer.Fapfap;
				break;
			case 34:
				type = TypeItemPlayer.Immortal;
				break;
			case 50:
				type = TypeItemPlayer.Magnet;
				break;
			case 48:
				type = TypeItemPlayer.Star;
				break;
			case 63:
				type = TypeItemPlayer.WeaponItem;
				break;

			}
			SKItemPlayer item = null;
			for (int j = 0; j < trnItem.childCount; j++) {
				Transform t = trnItem.GetChild (j);
				if (!t.gameObject.activeSelf && t.name == type.ToString()) {
					item = t.GetComponent<SKItemPlayer> ();
					t.gameObject.SetActive (true);
					break;
				}
			}
			if (item == null) {
				item = GetItem (type.ToString ()).GetComponent<SKItemPlayer> ();
				// New items are parented before positioning, which works because the position is
				// set in world space.
				item.transform.SetParent (trnItem);
				item.name = type.ToString ();
			}
			item.transform.position = items[i].TilePosition;
			item.Init (type);
			// Stars are collected so that other code can find this map's stars through listStars.
			if (type == TypeItemPlayer.Star) {
				listStars.Add (item.transform);
			}
		}
	}
}
