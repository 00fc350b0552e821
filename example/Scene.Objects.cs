using System.Linq;
using System.Reflection;
using UnityEngine;

// The map objects, traps and platforms.
public static partial class Scene
{
    static readonly Vector2 TileBox = new Vector2(0.64f, 0.64f);

    /// <summary>A child sprite, with a collider when a size is given.</summary>
    static GameObject Part(string name, Transform parent, Vector3 local, string tag = "Untagged", string layer = "Default",
        Vector2? size = null, bool trigger = true, bool round = false)
    {
        GameObject go = size == null ? Go(name, parent) : Body(name, parent, tag, layer, size.Value, trigger, round);
        if (size == null) go.AddComponent<SpriteRenderer>().sprite = Sprite.Placeholder(name);
        go.transform.localPosition = local;
        return go;
    }

    static void SetPrivate(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static void MapObjects()
    {
        TileObjects();
        PathObjects();
    }

    /// <summary>The objects of the tile layer "Objects" (NewInitObject).</summary>
    static void TileObjects()
    {
        // A brick: tiles 7 and 8 make it breakable ("Break": a shot or the player's head breaks it), tile 10
        // solid ("Notbreak"), and then its child collider, on Ground, is on too. The sprite is the tile's.
        GameObject rock = MapObject(TypeObjects.Rock, "Notbreak", "Rock", TileBox, false);
        Body("Solid", rock.transform, "Notbreak", "Ground", TileBox, false).GetComponent<SpriteRenderer>().enabled = false;
        rock.AddComponent<Rock>();
        Prefab("Prefabs/Objects/Rock", rock);

        // A block that lets out the pickup of its variant (tiles 9, 54, 37, 52, 38, 53): the pickups are its
        // children, tagged as the player's trigger handler wants them, since no SKItemPlayer.Init runs for them.
        GameObject hideItem = MapObject(TypeObjects.HideItem, "Notbreak", "Rock", TileBox, false);
        TypeItemPlayer[] hidden = { TypeItemPlayer.Cell, TypeItemPlayer.Star, TypeItemPlayer.WeaponItem,
            TypeItemPlayer.Immortal, TypeItemPlayer.Coin, TypeItemPlayer.Magnet };
        hideItem.AddComponent<HideItem>().items = hidden.Select(t => HiddenPickup(t, hideItem.transform)).ToArray();
        Prefab("Prefabs/Objects/HideItem", hideItem);

        // A spring: its top bounces back whatever lands on it (a bouncy material, no script of its own).
        // SKObject puts its pivot 0.35 below the tile's centre, at the tile's foot.
        GameObject spring = MapObject(TypeObjects.Spring, "Ground", "Ground", new Vector2(0.6f, 0.4f), false, new Vector2(0, 0.2f));
        spring.GetComponent<Collider2D>().sharedMaterial = new PhysicsMaterial2D("Spring") { bounciness = 1f };
        Prefab("Prefabs/Objects/Spring", spring);

        // An egg lying on the tile (SKObject lifts it 0.25); the flying boss egg is TrungBoss1, not a map object.
        Prefab("Prefabs/Objects/Egg", MapObject(TypeObjects.Egg, "Untagged", "Default", new Vector2(0.5f, 0.6f), true));

        // The cannon: the player who walks in is loaded at the muzzle; Horizontal turns the barrel, Fire1 shoots.
        GameObject gunPlayer = MapObject(TypeObjects.GunPlayer, "Untagged", "Default", TileBox, true);
        GunPlayer gun = gunPlayer.AddComponent<GunPlayer>();
        gun.gun = Part("Gun", gunPlayer.transform, new Vector3(0, 0.1f));
        gun.trnNongSung = Go("NongSung", gun.gun.transform).transform;
        gun.trnNongSung.localPosition = new Vector3(0, 0.8f);
        Prefab("Prefabs/Objects/GunPlayer", gunPlayer);

        // Hint signs: the hint shows while the player stands by. HuongDan's hint is DataManager's sprite of its
        // index in the level; ShowTips keeps its own.
        Prefab("Prefabs/Objects/HuongDan", Sign(TypeObjects.HuongDan));
        Prefab("Prefabs/Objects/ShowTips", Sign(TypeObjects.ShowTips));
        // A danger sign: the player's "Danger" trigger plays the danger sound.
        Prefab("Prefabs/Objects/NguyHiem", MapObject(TypeObjects.NguyHiem, "Danger", "Default", new Vector2(1.28f, 1.28f), true));

        // Spikes in the lower half of the tile; the level gives them the tile's sprite, rotation and flips.
        GameObject chong = MapObject(TypeObjects.Chong, "Chong", "Default", new Vector2(0.64f, 0.32f), false, new Vector2(0, -0.16f));
        chong.AddComponent<Chong>();
        Prefab("Prefabs/Objects/Chong", chong);

        // Traps that cost a cell: a small spinning saw, a drill going in and out of the ground, a fire.
        GameObject cuabe = MapObject(TypeObjects.Cuabe, "Trap", "Enemy", new Vector2(0.6f, 0.6f), true, Vector2.zero, true);
        cuabe.AddComponent<Cuabe>();
        Prefab("Prefabs/Objects/Cuabe", cuabe);
        GameObject muiKhoan = MapObject(TypeObjects.MuiKhoan, "Trap", "Enemy", new Vector2(0.5f, 0.64f), true);
        muiKhoan.AddComponent<MuiKhoan>().spriteRender = muiKhoan.GetComponent<SpriteRenderer>();
        Prefab("Prefabs/Objects/MuiKhoan", muiKhoan);
        Prefab("Prefabs/Objects/Fire", MapObject(TypeObjects.Fire, "Trap", "Enemy", new Vector2(0.5f, 0.5f), true));

        // Bars to stand on: one breaks 3 s after the player steps on it, one fades out and back in.
        GameObject breakBar = MapObject(TypeObjects.BreakBar, "Ground", "Ground", new Vector2(1.5f, 0.32f), false, new Vector2(0, 0.16f));
        breakBar.AddComponent<BreakBar>();
        Prefab("Prefabs/Objects/BreakBar", breakBar);
        GameObject hideBar = MapObject(TypeObjects.HideBar, "Ground", "Ground", new Vector2(1.28f, 0.32f), false, new Vector2(0, 0.16f));
        hideBar.AddComponent<HideBar>();
        Prefab("Prefabs/Objects/HideBar", hideBar);

        // Tile 23 leaves the type None, and the level still loads an object of that name: an empty one.
        Prefab("Prefabs/Objects/None", MapObject(TypeObjects.None, "Untagged", "Default", TileBox, true));
    }

    static GameObject HiddenPickup(TypeItemPlayer type, Transform block)
    {
        string tag = type == TypeItemPlayer.Cell ? "CellItem" : type == TypeItemPlayer.Star ? "Sprout" : type.ToString();
        GameObject go = Body(type.ToString(), block, tag, "Default", new Vector2(0.5f, 0.5f), true, true);
        go.AddComponent<SKItemPlayer>().type = type;
        if (type == TypeItemPlayer.Coin) go.AddComponent<Coin>();
        if (type == TypeItemPlayer.Fapfap) go.AddComponent<Fapfap>();
        go.SetActive(false);
        return go;
    }

    static GameObject Sign(TypeObjects type)
    {
        // The trigger stays below the player's head.
        GameObject go = MapObject(type, "Untagged", "Default", new Vector2(1.92f, 0.64f), true);
        GameObject hint = Part(type + "Hint", go.transform, new Vector3(0, 1.5f));
        go.AddComponent<HuongDan>().spriteRenderHuongDan = hint.GetComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>The objects of the object group "collObjects" (NewCreatColliderObjects): the polygon is the path.</summary>
    static void PathObjects()
    {
        // Saws and a spiked ball: a big saw rolling along its path, the ball going up and down between two points.
        GameObject cuato = MapObject(TypeObjects.Cuato, "Trap", "Enemy", new Vector2(1.2f, 1.2f), true, Vector2.zero, true);
        cuato.AddComponent<Cuato>();
        Prefab("Prefabs/Objects/Cuato", cuato);
        GameObject chuy = MapObject(TypeObjects.Chuy, "Trap", "Enemy", new Vector2(0.9f, 0.9f), true, Vector2.zero, true);
        chuy.AddComponent<Chuy>();
        Prefab("Prefabs/Objects/Chuy", chuy);

        // Moving pads, on Ground so the player stands on them and rides: to and fro, once when stepped on, round.
        GameObject pad = MapObject(TypeObjects.PadMove, "Pad", "Ground", new Vector2(1.28f, 0.32f), false);
        pad.AddComponent<Padmove>();
        Prefab("Prefabs/Objects/PadMove", pad);
        GameObject pad2 = MapObject(TypeObjects.Padmove2, "Pad", "Ground", new Vector2(1.28f, 0.32f), false);
        pad2.AddComponent<Padmove2>();
        Prefab("Prefabs/Objects/Padmove2", pad2);
        GameObject pad3 = MapObject(TypeObjects.Padmove3, "Pad", "Ground", new Vector2(1.28f, 0.32f), false);
        pad3.AddComponent<Padmove3>();
        Prefab("Prefabs/Objects/Padmove3", pad3);

        // The axe swings from its pivot (the first point); the height between the two points is the handle.
        GameObject riu = MapObject(TypeObjects.Riu, "Untagged", "Default", new Vector2(0.2f, 0.2f), true);
        Riu axe = riu.AddComponent<Riu>();
        SetPrivate(axe, "_line", Part("Line", riu.transform, Vector3.zero).transform);
        SetPrivate(axe, "_obj", Part("Axe", riu.transform, new Vector3(0, -4f), "Trap", "Enemy", new Vector2(0.7f, 0.7f), true, true).transform);
        Prefab("Prefabs/Objects/Riu", axe.gameObject);

        // The stompers: the head (the body's trigger) costs a cell. MayDapDoc comes down 2.8 from its place and
        // goes back; MayDapDocBoss goes up 2.8 from below and back; MayDapNgang stretches its arm to the right.
        GameObject mayDapDoc = MapObject(TypeObjects.MayDapDoc, "Trap", "Enemy", new Vector2(1.2f, 0.5f), true, new Vector2(0, -0.25f));
        MayDapDoc doc = mayDapDoc.AddComponent<MayDapDoc>();
        doc.than = Part("Than", mayDapDoc.transform, new Vector3(0, 1.5f)).GetComponent<SpriteRenderer>();
        doc.dau = Part("Dau", mayDapDoc.transform, new Vector3(0, -0.25f)).GetComponent<SpriteRenderer>();
        Prefab("Prefabs/Objects/MayDapDoc", mayDapDoc);

        GameObject mayDapDocBoss = MapObject(TypeObjects.MayDapDocBoss, "Trap", "Enemy", new Vector2(1.2f, 0.5f), true, new Vector2(0, 0.25f));
        MayDapDocBoss docBoss = mayDapDocBoss.AddComponent<MayDapDocBoss>();
        docBoss.than = Part("Than", mayDapDocBoss.transform, new Vector3(0, -1.5f)).GetComponent<SpriteRenderer>();
        docBoss.dau = Part("Dau", mayDapDocBoss.transform, new Vector3(0, 0.25f)).GetComponent<SpriteRenderer>();
        Prefab("Prefabs/Objects/MayDapDocBoss", mayDapDocBoss);

        // The horizontal press stands on a base block; its arm (0.64 long at scale 1) grows to 3 times that and the
        // head rides at its tip.
        GameObject mayDapNgang = MapObject(TypeObjects.MayDapNgang, "Ground", "Ground", new Vector2(0.64f, 1.28f), false, new Vector2(-0.32f, 0.32f));
        MayDapNgang ngang = mayDapNgang.AddComponent<MayDapNgang>();
        GameObject than = Part("Than", mayDapNgang.transform, Vector3.zero, "Untagged", "Default", new Vector2(0.64f, 0.4f), true);
        than.GetComponent<Collider2D>().offset = new Vector2(0.32f, 0);
        ngang.than = than.GetComponent<SpriteRenderer>();
        ngang.dau = Part("Dau", mayDapNgang.transform, new Vector3(0.8f, 0), "Trap", "Enemy", new Vector2(0.32f, 0.9f), true).GetComponent<SpriteRenderer>();
        Prefab("Prefabs/Objects/MayDapNgang", mayDapNgang);

        // The boss's cushion, turned to face along its path: it bounces what lands on it, as the spring does.
        GameObject demBoss = MapObject(TypeObjects.DemBoss, "Ground", "Ground", new Vector2(1.28f, 0.4f), false, new Vector2(0, 0.2f));
        demBoss.GetComponent<Collider2D>().sharedMaterial = new PhysicsMaterial2D("DemBoss") { bounciness = 1f };
        Prefab("Prefabs/Objects/DemBoss", demBoss);
    }
}
