/*
 * Builds the level's world and the GamePlay tab in code. GamePlay makes the world root with
 * GamePlayManager and its child containers, adds the Duoi pursuer, the player and the effect
 * prefabs, aims the camera at the player, then builds the tab with its background and HUD. The
 * pursuer is made before Player, because the player keeps a reference to the same ChasedCs that
 * the manager holds. Hud wires the on-screen buttons to CnControls and builds the complete,
 * game-over and pause panels. PanelSkeleton and PlayerData are shared by the player and the
 * panels.
 */
using System.Collections.Generic;
using System.Linq;
using CnControls;
using Com.LuisPedroFonseca.ProCamera2D;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

// The level's world (GamePlayManager with its parents, the player, the pursuer, the effects) and
// the GamePlay tab (the HUD with its controls and the complete, game-over and pause panels).
public static partial class Scene
{
    /// <summary>
    /// A panel's animation, which plays on while the panel stops the game's time.
    /// </summary>
    static SkeletonAnimation PanelSkeleton(Transform parent, string name, SkeletonDataAsset data, string animation = "")
    {
        SkeletonAnimation ske = Skeleton(Go(name, parent), data, animation);
        ske.unscaledTime = true;
        return ske;
    }

    /// <summary>
    /// Used twice, for the player's own graphics and for the pause panel's figure, and both start
    /// on "nghi 1".
    /// </summary>
    static SkeletonDataAsset PlayerData() => Data("player", "nghi 1", "di chuyen:0.6", "jump:0.5", "roi tu do:0.5", "leo tuong:0.5",
        "atk:0.2", "bi danh:0.3", "boi 1:0.5", "boi 2:0.8", "chet 1:1");

    /// <summary>
    /// The world root stays on across tabs, as the level is built while the GamePlay tab is still
    /// hidden; the player is on from the start, so that its Awake has run before a level uses it, and
    /// so is the chase levels' pursuer, whose Start records the place it goes back to.
    /// </summary>
    static GameObject GamePlay(GameObject camera)
    {
        // The world root has no parent, so it is a separate scene root from the tab made further
        // down.
        GameObject world = Go("Map", null);
        // Each container below is a child of the world root, stored in its own GamePlayManager
        // field.
        GamePlayManager map = world.AddComponent<GamePlayManager>();
        map.trnMap = Go("map", world.transform).transform;
        map.trnBg = Go("bg", world.transform).transform;
        map.trnHiden = Go("hiden", world.transform).transform;
        map.trnObjects = Go("Objects", world.transform).transform;
        map.trnCollEnemy = Go("CollEnemy", world.transform).transform;
        map.trnCollObjects = Go("CollObjects", world.transform).transform;
        map.trnCheckLimit = Go("CheckLimit", world.transform).transform;
        map.trnColider = Go("Colider", world.transform).transform;
        map.trnMonster = Go("Monster", world.transform).transform;
        map.trnItem = Go("Item", world.transform).transform;
        map.trnDestroy = Go("Destroy", world.transform).transform;
        map.other = Go("Other", world.transform).transform;
        // NameToLayer gives a layer index, or -1 when no layer has that name.
        map.layerCheckLimit = LayerMask.NameToLayer("TransparentFX");
        // Range(1, 3) yields 1, 2 and 3, so this makes three sprites, level_bg1 to level_bg3.
        map.spritesBg = Enumerable.Range(1, 3).Select(n => Sprite.Placeholder("level_bg" + n)).ToArray();
        // Resources.Load gives null when no asset is at the path; Prefabs saves the tile under
        // this same path.
        map.TilePrefab = Resources.Load<GameObject>("Prefabs/Tile");
        map.HiddenMaterial = new Material("Hidden");

        // A trigger body 1 wide and 20 tall, tagged "Duoi", placed 3 units left of the world root.
        GameObject duoi = Body("Duoi", world.transform, "Duoi", "Default", new Vector2(1, 20), true);
        duoi.transform.localPosition = new Vector3(-3, 0, 0);
        Rigid(duoi, true);
        map.duoi = duoi.AddComponent<ChasedCs>();

        // The player has no parent, so it sits outside the world root.
        GameObject player = Player(map.duoi);
        map.player = player;
        // GetComponent gives null if the camera has no ProCamera2D, and this line then fails.
        camera.GetComponent<ProCamera2D>().target = player.transform;

        // Each EffManager field gets the prefab that Effect registers under that name.
        EffManager effects = Go("Effects", world.transform).AddComponent<EffManager>();
        effects.bubbleSwim = Effect("bubbleSwim");
        effects.blood = Effect("blood");
        effects.eatCoin = Effect("eatCoin");
        effects.eatStar = Effect("eatStar");
        effects.breakBar = Effect("breakBar");
        effects.hitEne = Effect("hitEne");
        effects.gachvo1 = Effect("gachvo1");
        effects.breakegg = Effect("breakegg");

        GameObject tab = Ui("GamePlay", null);
        // The manager's background image lives in the UI tab, not in the world.
        map.imgBg = Img("Background", tab.transform);
        Hud(tab.transform);
        return tab;
    }

    static GameObject Player(ChasedCs chased)
    {
        GameObject go = Body("Player", null, "Player", "CheckGround", new Vector2(0.6f, 1f), false);
        // Kinematic until GamePlayManager.CreateMap makes it fall, so it waits in place in the menus.
        Rigid(go, true, 2f);
        PlayerController_Mobile p = go.AddComponent<PlayerController_Mobile>();
        // Both probes sit 0.5 below the centre, which is the bottom edge of the 1-unit-tall body.
        p.groundCheck = Go("GroundCheck", go.transform).transform;
        p.groundCheck.localPosition = new Vector3(0, -0.5f);
        p.autoCheck = Go("AutoCheck", go.transform).transform;
        p.autoCheck.localPosition = new Vector3(0, -0.5f);
        p.playerGraphics = Go("Graphics", go.transform);
        p.Ske = Skeleton(p.playerGraphics, PlayerData(), "nghi 1");
        // Parented to Graphics, so it follows that object's transform; at x 0.35 it lies 0.05 past
        // the body's half width of 0.3.
        p.wallCheck = Go("WallCheck", p.playerGraphics.transform).transform;
        p.wallCheck.localPosition = new Vector3(0.35f, 0);
        p.weapon0FirePoint = Go("FirePoint", p.playerGraphics.transform).transform;
        p.weapon0FirePoint.localPosition = new Vector3(0.5f, 0.2f);
        // With height 0.2 centred at y 0.42, the head box spans 0.32 to 0.52, just above the
        // body's top at 0.5.
        GameObject head = Body("Head", go.transform, "HeadRock", "Headrock", new Vector2(0.4f, 0.2f), false);
        // Only its collider matters, so its sprite is hidden.
        head.GetComponent<SpriteRenderer>().enabled = false;
        head.transform.localPosition = new Vector3(0, 0.42f);
        head.AddComponent<HeadrockCs>();
        p.NoDieEff = Go("NoDieEffect", go.transform, false);
        p.MagnetEff = Go("MagnetEffect", go.transform, false);
        p.JumpParticles = Go("JumpParticles", go.transform).AddComponent<ParticleSystem>();
        p.bubbleIdle = Go("Bubbles", go.transform).AddComponent<ParticleSystem>();
        p.groundCheckRadius = 0.15f;
        p.ground2CheckRadius = 0.2f;
        p.autoCheckRadius = 0.05f;
        p.WallCheckRadius = 0.1f;
        // The main ground mask also takes "Rock", while the second one takes "Ground" only.
        p.whatIsGround = LayerMask.GetMask("Ground", "Rock");
        p.whatIsGround2 = LayerMask.GetMask("Ground");
        // A mask of 0 selects no layer, so this check never matches anything.
        p.whatIsAuto = 0;
        p.whatIsWall = LayerMask.GetMask("Wall");
        p.moveSpeed = 5f;
        p.jumpHeight = 10f;
        p.wallJumpX = 300f;
        p.wallJumpY = 500f;
        p.knockback = 6f;
        p.knockbackLength = 0.3f;
        p.swimup = 6f;
        p.swimupLength = 0.5f;
        p.fireRate = 4f;
        p.canShot = true;
        p.timeFapfap = 5f;
        p.timeImmortal = 5f;
        p.chased = chased;
        // This is the path that Prefabs saves the weapon under.
        p.wp0FireBall = Resources.Load<GameObject>("Prefabs/Wepon");
        return go;
    }

    static GameObject Effect(string name)
    {
        GameObject go = Go(name, null);
        ParticleSystem ps = go.AddComponent<ParticleSystem>();
        ps.duration = 0.5f;
        ps.destroyWhenDone = true;
        // The particle object is registered under "Prefabs/Effects/" plus its name, and the result
        // is returned.
        return Prefab("Prefabs/Effects/" + name, go);
    }

    static void Hud(Transform tab)
    {
        GameObject go = Ui("HUD", tab);
        SKGamePlayUI hud = go.AddComponent<SKGamePlayUI>();
        hud.goUI = Ui("UI", go.transform);
        Transform ui = hud.goUI.transform;
        hud.txtCoin = Label("Coin", ui, "0");
        hud.txtWeapon = Label("Weapon", ui, "0");
        Transform cells = Ui("Cells", ui).transform;
        // Three health cells; the three star images below are made with the false flag.
        hud.healthyBar = Enumerable.Range(1, 3).Select(i => Img("Cell" + i, cells, "cell").gameObject).ToArray();
        Transform stars = Ui("Stars", ui).transform;
        hud.sproutBar = Enumerable.Range(1, 3).Select(i => Img("Star" + i, stars, "star", false).gameObject).ToArray();
        hud.enErgyBar = Img("EnergyBar", ui, "energy", false).gameObject;
        // The on-screen controls feed CnControls' virtual axis and buttons.
        Transform controls = Ui("Controls", ui).transform;
        // Left sets the horizontal axis to -1 and right sets it to 1.
        hud.dpad = new[]
        {
            Btn("Left", controls, () => CnInputManager.SetAxis("Horizontal", -1)).gameObject,
            Btn("Right", controls, () => CnInputManager.SetAxis("Horizontal", 1)).gameObject,
        };
        // True and then false in one click, so a single tap gives a press and a release.
        Btn("Jump", controls, () => { CnInputManager.SetButton("Jump", true); CnInputManager.SetButton("Jump", false); });
        Btn("Fire", controls, () => { CnInputManager.SetButton("Fire1", true); CnInputManager.SetButton("Fire1", false); });

        hud.panelComplete = CompletePanel(go.transform);
        hud.panelGameOver = GameOverPanel(go.transform);
        PanelPause pause = PausePanel(go.transform);
        // The lambda keeps this pause panel and turns it on when the button is clicked.
        Btn("BtnPause", ui, () => pause.gameObject.SetActive(true));
    }

    /// <summary>
    /// Star1 to Star3 under a "Stars" child, shared by the complete and game-over panels as
    /// trnStar.
    /// </summary>
    static Transform StarRow(Transform parent)
    {
        Transform stars = Ui("Stars", parent).transform;
        for (int i = 1; i <= 3; i++) Img("Star" + i, stars, "star", false);
        return stars;
    }

    static PanelComplete CompletePanel(Transform parent)
    {
        GameObject go = Ui("PanelComplete", parent, false);
        PanelComplete panel = go.AddComponent<PanelComplete>();
        Transform box = Ui("Box", go.transform).transform;
        // At zero scale the box shows nothing until it is scaled up.
        box.localScale = Vector3.zero;
        panel.ske = PanelSkeleton(box, "Title", Data("complete", "in:1"));
        // ske and skAni point to the same component.
        panel.skAni = panel.ske;
        panel.light = Img("Light", box, "light");
        panel.trnStar = StarRow(box);
        panel.txtCoin = Label("Coin", box);
        // These buttons get no click handler here, unlike the HUD's buttons.
        panel.btnReplay = Btn("BtnReplay", box);
        panel.btnNext = Btn("BtnNext", box);
        panel.btnMap = Btn("BtnMap", box);
        return panel;
    }

    static PanelGameOver GameOverPanel(Transform parent)
    {
        GameObject go = Ui("PanelGameOver", parent, false);
        PanelGameOver panel = go.AddComponent<PanelGameOver>();
        Transform box = Ui("Box", go.transform).transform;
        box.localScale = Vector3.zero;
        panel.ske = PanelSkeleton(box, "Title", Data("gameover", "in:1"));
        panel.skAni = panel.ske;
        panel.trnStar = StarRow(box);
        panel.txtCoin = Label("Coin", box);
        panel.btnReplay = Btn("BtnReplay", box);
        panel.btnMap = Btn("BtnMap", box);
        panel.btnHoiSinh = Btn("BtnRevive", box);
        panel.btnVideo = Btn("BtnVideo", box);
        // Index 0 is the "video" sprite and index 1 is "video_off".
        panel.spriteVideo = new[] { Sprite.Placeholder("video"), Sprite.Placeholder("video_off") };
        return panel;
    }

    static PanelPause PausePanel(Transform parent)
    {
        GameObject go = Ui("PanelPause", parent, false);
        PanelPause panel = go.AddComponent<PanelPause>();
        // Made through PanelSkeleton, so the figure uses unscaled time like the panel titles.
        panel.skAni = PanelSkeleton(go.transform, "Player", PlayerData(), "nghi 1");
        // The slider value v is discarded, and the panel's method is called with no argument.
        panel.sliderMusic = Slide("SliderMusic", go.transform, v => panel.ChangeMusic());
        panel.sliderSound = Slide("SliderSound", go.transform, v => panel.ChangeSound());
        panel.btnMap = Btn("BtnMap", go.transform);
        panel.btnReplay = Btn("BtnReplay", go.transform);
        panel.btnCancel = Btn("BtnCancel", go.transform);
        panel.txtCoin = Label("Coin", go.transform);
        panel.txtWepon = Label("Weapon", go.transform);
        panel.txtLevel = Label("Level", go.transform);
        return panel;
    }
}
