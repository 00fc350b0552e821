using System.Collections.Generic;
using System.IO;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's one scene and its prefabs, built in code as the engine would load them from the
/// scene file: every object and inspector value first, then Awake and OnEnable for what is active.
/// The parts that the game's own scripts need are here; art is a named placeholder.
/// </summary>
public static partial class Scene
{
    /// <summary>
    /// Builds the scene with the game's data in the given folder and starts it on the Home tab.
    /// </summary>
    public static void Build(string dataFolder)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        Application.persistentDataPath = Path.GetFullPath(dataFolder);
        Time.fixedDeltaTime = 0.02f;
        ProjectSettings();

        Engine.Loading = true;
        Prefabs();
        // The tabs wake before SKGameManager, whose Awake then shows the Home tab and hides the others.
        GameObject camera = Camera();
        GameObject managers = Managers();
        GameObject gamePlay = GamePlay(camera);
        HomeManager home = Home();
        MapLvManager mapLv = MapLv();
        Ads();
        GameObject root = new GameObject("SKGameManager");
        SKGameManager game = root.AddComponent<SKGameManager>();
        game.Home = home;
        game.MapLv = mapLv;
        game.GamePlay = gamePlay;
        game.Quest = mapLv.GetComponentInChildren<LoadData>(true);
        game.intro = mapLv.GetComponentInChildren<Intro>(true);
        game.tabPanel = PanelParent.Home;
        game.spriteStar = new[] { Sprite.Placeholder("star_empty"), Sprite.Placeholder("star_full") };
        game.spriteWeapon = Weapons.Select(w => Sprite.Placeholder("weapon" + w.id)).ToArray();
        Engine.StartScene();
    }

    /// <summary>
    /// The project settings: which layers touch each other in 2D physics.
    /// </summary>
    static void ProjectSettings()
    {
        int enemyDie = LayerMask.NameToLayer("EnemyDie"), injured = LayerMask.NameToLayer("PlayerInjured");
        foreach (string layer in new[] { "Default", "CheckGround", "PlayerInjured", "Enemy", "EnemyDie", "Boss", "Headrock" })
        {
            Physics2D.IgnoreLayerCollision(enemyDie, LayerMask.NameToLayer(layer));
        }
        Physics2D.IgnoreLayerCollision(injured, LayerMask.NameToLayer("Enemy"));
        Physics2D.IgnoreLayerCollision(injured, LayerMask.NameToLayer("Boss"));
        // The level's limit boxes turn enemies; the player passes them.
        int limit = LayerMask.NameToLayer("TransparentFX");
        Physics2D.IgnoreLayerCollision(limit, LayerMask.NameToLayer("CheckGround"));
        Physics2D.IgnoreLayerCollision(limit, injured);
        Physics2D.IgnoreLayerCollision(limit, LayerMask.NameToLayer("Headrock"));
    }

    static GameObject Camera()
    {
        GameObject go = Go("Main Camera", null);
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        UnityEngine.Camera cam = go.AddComponent<UnityEngine.Camera>();
        cam.orthographicSize = 4.8f;
        go.AddComponent<ProCamera2D>();
        go.AddComponent<ProCamera2DNumericBoundaries>();
        SKCamera skCamera = go.AddComponent<SKCamera>();
        skCamera.skAni = Skeleton(Go("LevelUp", go.transform), Data("camera", "LEVEL-UP"));
        return go;
    }

    static GameObject Managers()
    {
        GameObject go = Go("Managers", null);
        ManagerSound sound = Go("ManagerSound", go.transform).AddComponent<ManagerSound>();
        sound.Backgound = sound.gameObject.AddComponent<AudioSource>();
        sound.Sources = new List<AudioSource> { sound.gameObject.AddComponent<AudioSource>(), sound.gameObject.AddComponent<AudioSource>() };
        foreach (var field in typeof(ManagerSound).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(sound, new AudioClip(field.Name, field.Name.StartsWith("Amb") || field.Name == "Homeamb" ? 60f : 0.5f));
        }
        // The hints of the level's HuongDan signs, by their order from the left.
        Go("DataManager", go.transform).AddComponent<DataManager>().spritesHuongDan =
            Enumerable.Range(1, 8).Select(i => Sprite.Placeholder("huongdan" + i)).ToArray();
        return go;
    }

    // ------------------------------------------------------------------ building blocks

    static GameObject Go(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static GameObject Ui(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent, string sprite = null, bool active = true)
    {
        Image image = Ui(name, parent, active).AddComponent<Image>();
        if (sprite != null) image.sprite = Sprite.Placeholder(sprite);
        return image;
    }

    static Button Btn(string name, Transform parent, UnityAction click = null)
    {
        GameObject go = Ui(name, parent);
        go.AddComponent<Image>().sprite = Sprite.Placeholder(name);
        Button b = go.AddComponent<Button>();
        if (click != null) b.onClick.AddListener(click);
        return b;
    }

    static Slider Slide(string name, Transform parent, UnityAction<float> changed)
    {
        Slider s = Ui(name, parent).AddComponent<Slider>();
        s.onValueChanged.AddListener(changed);
        return s;
    }

    /// <summary>
    /// A world sprite with a collider: a box, or a circle of radius size.x / 2 when round.
    /// </summary>
    static GameObject Body(string name, Transform parent, string tag, string layer, Vector2 size, bool trigger, bool round = false)
    {
        GameObject go = Go(name, parent);
        go.tag = tag;
        go.layer = LayerMask.NameToLayer(layer);
        go.AddComponent<SpriteRenderer>().sprite = Sprite.Placeholder(name, size.x, size.y);
        Collider2D c;
        if (round) { CircleCollider2D circle = go.AddComponent<CircleCollider2D>(); circle.radius = size.x / 2f; c = circle; }
        else { BoxCollider2D box = go.AddComponent<BoxCollider2D>(); box.size = size; c = box; }
        c.isTrigger = trigger;
        return go;
    }

    static Rigidbody2D Rigid(GameObject go, bool kinematic = false, float gravity = 1f)
    {
        Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
        rb.isKinematic = kinematic;
        rb.gravityScale = gravity;
        rb.freezeRotation = true;
        return rb;
    }

    /// <summary>
    /// Placeholder Spine data: each entry is "name", "name:seconds" or "name:seconds:event@time".
    /// </summary>
    static SkeletonDataAsset Data(string name, params string[] animations)
    {
        return SkeletonDataAsset.Create(name, animations.Select(a =>
        {
            string[] p = a.Split(':');
            float duration = p.Length > 1 ? float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture) : 1f;
            var events = p.Skip(2).Select(e => (e.Split('@')[0], float.Parse(e.Split('@')[1], System.Globalization.CultureInfo.InvariantCulture))).ToArray();
            return new Spine.Animation(p[0], duration, events);
        }).ToArray());
    }

    static SkeletonAnimation Skeleton(GameObject go, SkeletonDataAsset data, string animation = "", bool loop = true)
    {
        SkeletonAnimation ske = go.AddComponent<SkeletonAnimation>();
        ske.skeletonDataAsset = data;
        ske.loop = loop;
        ske.AnimationName = animation;
        return ske;
    }

    static GameObject Prefab(string path, GameObject go)
    {
        Engine.MakePrefab(go);
        Resources.Register(path, go);
        return go;
    }
}
