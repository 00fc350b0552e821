using System.Linq;
using Spine.Unity;
using UnityEngine;

// The prefabs that levels load from Resources/Prefabs: the tile, the player's weapon, the pickups,
// the map objects and the enemies.
public static partial class Scene
{
    static void Prefabs()
    {
        GameObject tile = Go("Tile", null);
        tile.transform.localScale = new Vector3(2, 2, 1);
        TileBase tileBase = tile.AddComponent<TileBase>();
        tileBase.Renderer = tile.AddComponent<SpriteRenderer>();
        tileBase.NormalMaterial = new Material("Sprites-Default");
        Prefab("Prefabs/Tile", tile);

        GameObject weapon = Body("Wepon", null, "Weapon", "Default", new Vector2(0.3f, 0.3f), true, true);
        Rigid(weapon, false, 0f).freezeRotation = false;
        Wepon wepon = weapon.AddComponent<Wepon>();
        wepon.sprite = Weapons.Select(w => Sprite.Placeholder("weapon" + w.id, 0.3f, 0.3f)).ToArray();
        wepon.collisionMask = LayerMask.GetMask("Ground", "Wall");
        wepon.rotationSpeed = -720f;
        wepon.speed = 10f;
        Prefab("Prefabs/Wepon", weapon);

        Pickups();
        Objects();
        Enemies();
    }

    static void Pickups()
    {
        foreach (TypeItemPlayer type in System.Enum.GetValues(typeof(TypeItemPlayer)))
        {
            // Tagged already, for the pickups that droppers place without SKItemPlayer.Init.
            string tag = type == TypeItemPlayer.Cell ? "CellItem" : type == TypeItemPlayer.Star ? "Sprout" : type.ToString();
            GameObject go = Body(type.ToString(), null, tag, "Default", new Vector2(0.5f, 0.5f), true, true);
            go.AddComponent<SKItemPlayer>();
            if (type == TypeItemPlayer.Coin) go.AddComponent<Coin>();
            if (type == TypeItemPlayer.Fapfap) go.AddComponent<Fapfap>();
            Prefab("Prefabs/ItemPlayer/" + type, go);
        }
    }

    /// <summary>
    /// A map object whose body is a box, or a circle of diameter size.x when round, moved off the pivot by offset.
    /// </summary>
    static GameObject MapObject(TypeObjects type, string tag, string layer, Vector2 size, bool trigger, Vector2 offset = default(Vector2), bool round = false)
    {
        GameObject go = Body(type.ToString(), null, tag, layer, size, trigger, round);
        go.GetComponent<Collider2D>().offset = offset;
        go.AddComponent<SKObject>();
        return go;
    }

    static void Objects()
    {
        GameObject checkPoint = MapObject(TypeObjects.CheckPoint, "Checkpoint", "Default", new Vector2(0.6f, 1.2f), true);
        GameObject light = Go("Light", checkPoint.transform);
        light.AddComponent<SpriteRenderer>().sprite = Sprite.Placeholder("checkpoint_light");
        checkPoint.AddComponent<CheckPoint>().light = light;
        Prefab("Prefabs/Objects/CheckPoint", checkPoint);

        // The finish: the player's "Finish" trigger walks it in and completes the level.
        Prefab("Prefabs/Objects/Target", MapObject(TypeObjects.Target, "Finish", "Default", new Vector2(0.64f, 1.28f), true));
        MapObjects();
    }

    /// <summary>
    /// An enemy's shared parts: SKEnemy with its Spine placeholder and the attacks that kill it,
    /// the body and, for walkers, a wall probe ahead, a ledge line ahead and a ground line below.
    /// </summary>
    static GameObject Enemy(TypeEnemy type, float radius, SkeletonDataAsset data, params TypeAttack[] attacks) =>
        Enemy(type, new Vector2(radius * 2, radius * 2), true, data, attacks);

    static GameObject Enemy(TypeEnemy type, Vector2 size, bool round, SkeletonDataAsset data, TypeAttack[] attacks)
    {
        GameObject go = Body(type.ToString(), null, "Enemy", "Enemy", size, false, round);
        go.GetComponent<SpriteRenderer>().enabled = false;
        Rigid(go);
        SKEnemy enemy = go.AddComponent<SKEnemy>();
        enemy.type = type;
        enemy.skAni = Skeleton(Go("Graphics", go.transform), data);
        enemy.typesAttack = attacks;
        enemy.layerMask = LayerMask.GetMask("Ground", "Wall");
        return go;
    }

    static SkEnemyCheck WallProbe(Transform enemy, Vector3 local)
    {
        GameObject go = Go("WallProbe", enemy);
        go.transform.localPosition = local;
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.1f);
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        return go.AddComponent<SkEnemyCheck>();
    }

    static SKEnemyCheck2 LineProbe(Transform enemy, string name, Vector3 from, Vector3 to)
    {
        GameObject start = Go(name + "Start", enemy);
        start.transform.localPosition = from;
        GameObject go = Go(name, enemy);
        go.transform.localPosition = to;
        SKEnemyCheck2 probe = go.AddComponent<SKEnemyCheck2>();
        probe.trnStart = start.transform;
        return probe;
    }

    static void Enemies()
    {
        GameObject redmush = Enemy(TypeEnemy.Redmush, 0.3f, Data("redmush", "di chuyen", "chet giam:0.5", "chet ban:0.5"), TypeAttack.Vertical, TypeAttack.Bullet);
        Redmush walker = redmush.AddComponent<Redmush>();
        walker.trnTarget2 = WallProbe(redmush.transform, new Vector3(-0.4f, 0.05f));
        walker.trnTarget1 = LineProbe(redmush.transform, "LedgeProbe", new Vector3(-0.45f, -0.1f), new Vector3(-0.45f, -0.6f));
        walker.trnCheckDie = LineProbe(redmush.transform, "GroundProbe", new Vector3(0, -0.35f), new Vector3(0, -0.6f));
        Prefab("Prefabs/Enemy/Redmush", redmush);
        WalkingEnemies();
        RoamingEnemies();
        Bosses();
    }
}
