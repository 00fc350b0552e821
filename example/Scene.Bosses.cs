using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

// The three bosses, each on the last level of its map (levels 1-13, 2-13 and 3-13). A boss body is
// tagged Enemy (touching it costs a cell) on layer Boss (the player's weapon breaks on it; the player
// passes it while hurt); its script counts the weapon's hits from its own trigger message. The points
// the bosses aim at (eggs, clones, snowballs) are world positions of their arena in the levels.
public static partial class Scene
{
    static void Bosses()
    {
        SKEnemy redmush = Resources.Load<SKEnemy>("Prefabs/Enemy/Redmush");
        // The ammo pickup that eggs and acid drop.
        GameObject drop = Resources.Load<GameObject>("Prefabs/ItemPlayer/WeaponItem");
        Boss1Prefab(drop, redmush);
        Boss2Prefab(drop, redmush);
        Boss3Prefab();
    }

    /// <summary>
    /// A boss body: tag Enemy, layer Boss, the Spine placeholder and SKEnemy.
    /// </summary>
    static GameObject BossBody(TypeEnemy type, Vector2 size, Vector2 offset, bool round, bool kinematic)
    {
        GameObject go = Body(type.ToString(), null, "Enemy", "Boss", size, false, round);
        go.GetComponent<SpriteRenderer>().enabled = false;
        go.GetComponent<Collider2D>().offset = offset;
        Rigid(go, kinematic, kinematic ? 0f : 1f);
        SKEnemy enemy = go.AddComponent<SKEnemy>();
        enemy.type = type;
        return go;
    }

    /// <summary>
    /// Boss1 (level 1-13, collEnemy CollE 3): flies the path of its polygon at the player's height
    /// and, every 6 s, throws three eggs towards the side it faces; ten hits kill it.
    /// </summary>
    static void Boss1Prefab(GameObject drop, SKEnemy redmush)
    {
        // The egg: flies to its point, hurts the player on the way (Trap), then drops ammo or a
        // Redmush.
        GameObject egg = Body("TrungBoss1", null, "Trap", "Default", new Vector2(0.5f, 0.5f), true, true);
        TrungBoss1 trung = egg.AddComponent<TrungBoss1>();
        trung.TimeMove = 1f;
        trung.Weapon = drop;
        trung.enemy = new List<SKEnemy> { redmush, redmush };   // it picks index 0 or 1
        Engine.MakePrefab(egg);

        GameObject go = BossBody(TypeEnemy.Boss1, new Vector2(1.7f, 1.7f), Vector2.zero, true, false);
        go.GetComponent<Rigidbody2D>().mass = 50f;
        // Boss1 finds its skeleton on its own object.
        SkeletonAnimation ske = Skeleton(go, Data("boss1", "bay:1", "bi danh:0.4", "nem trung:0.367", "chet:1"), "bay");
        go.GetComponent<SKEnemy>().skAni = ske;
        Boss1 boss = go.AddComponent<Boss1>();
        boss.skAni = ske;
        boss.bloodDefault = 100;
        boss.egg = egg;
        // Level 1-13's floor (ground top -6.4): the left points while the boss is on the right, and
        // the reverse.
        boss.eggPointsLeft = new List<Vector2> { new Vector2(2.5f, -6.1f), new Vector2(4.5f, -6.1f), new Vector2(6.5f, -6.1f) };
        boss.eggPointsRight = new List<Vector2> { new Vector2(8.5f, -6.1f), new Vector2(10.5f, -6.1f), new Vector2(12.5f, -6.1f) };
        Prefab("Prefabs/Enemy/Boss1", go);
    }

    /// <summary>
    /// Boss2 (level 2-13, monster tile 224 on row 8, so that its pivot and the ray that rams the
    /// player are at the player's height): a jelly that throws acid, armoured and vulnerable in
    /// turns; ten hits while vulnerable kill it.
    /// </summary>
    static void Boss2Prefab(GameObject drop, SKEnemy redmush)
    {
        // The acid: thrown left, costs a cell on contact (Enemy), bursts on the ground into ammo or a
        // Redmush. Its pivot is its bottom, where the ground check looks.
        GameObject acid = Body("CucAxit", null, "Enemy", "Enemy", new Vector2(0.4f, 0.4f), false, true);
        acid.GetComponent<CircleCollider2D>().offset = new Vector2(0, 0.2f);
        CucAxit cuc = acid.AddComponent<CucAxit>();
        cuc.Rigid = Rigid(acid);
        cuc.Ani = Skeleton(Go("Graphics", acid.transform), Data("cucaxit", "bay:0.5", "cham dat:0.3", "vo:0.4"), "bay");
        cuc.GroundMask = LayerMask.GetMask("Ground", "Rock");
        cuc.Weapon = drop;
        cuc.Enemies = new List<GameObject> { redmush.gameObject };
        Engine.MakePrefab(acid);

        // Pivot 0.61 above the floor: the body stands on it.
        GameObject go = BossBody(TypeEnemy.Boss2, new Vector2(1.4f, 2.4f), new Vector2(0, 0.59f), false, true);
        ThachRauCauLongHai boss = go.AddComponent<ThachRauCauLongHai>();
        string[] body = { "nghi:1", "dap:0.6", "bi danh:0.3", "chet 1:1", "chet 2:1", "trieu hoi:1" };
        boss.SpineAsset1 = Data("boss2_beo", body);
        boss.SpineAsset2 = Data("boss2_gay", body);
        boss.Ani = Skeleton(Go("Graphics", go.transform), boss.SpineAsset1, "nghi");
        go.GetComponent<SKEnemy>().skAni = boss.Ani;
        boss.Cloud = Go("Cloud", go.transform);
        boss.Cloud.transform.localPosition = new Vector3(-2.5f, 3.5f);
        boss.CloudAni = Skeleton(boss.Cloud, Data("boss2_cloud", "mua:1", "tan may:0.5", "tao may:0.5"), "mua");
        boss.Trap1 = FloorTrap(go.transform, "Trap1", new Vector3(-2.5f, -0.61f));
        boss.Trap2 = FloorTrap(go.transform, "Trap2", new Vector3(-4.5f, -0.61f));
        boss.CucAxitPrefab = acid;
        boss.PlayerMask = LayerMask.GetMask("CheckGround");
        Prefab("Prefabs/Enemy/Boss2", go);
    }

    static TrapCheck FloorTrap(Transform boss, string name, Vector3 local)
    {
        GameObject go = Go(name, boss);
        go.transform.localPosition = local;
        TrapCheck trap = go.AddComponent<TrapCheck>();
        trap.Particle = go.AddComponent<ParticleSystem>();
        trap.Particle.duration = 2f;
        trap.PlayerMask = LayerMask.GetMask("CheckGround");
        trap.LengRaycast = 2f;
        return trap;
    }

    /// <summary>
    /// Boss3 (level 3-13, monster tile 223): strikes the player within 5 units on its left, rolls
    /// two snowballs at a time and sends clones that strike from the sides; eleven hits kill it.
    /// </summary>
    static void Boss3Prefab()
    {
        GameObject snowball = Body("SnowBall", null, "Trap", "Default", new Vector2(0.6f, 0.6f), true, true);
        snowball.AddComponent<SnowBallCs>();
        Engine.MakePrefab(snowball);

        // Pivot at the feet, on the floor.
        GameObject go = BossBody(TypeEnemy.Boss3, new Vector2(1.4f, 2.2f), new Vector2(0, 1.13f), false, true);
        Boss3Cs boss = go.AddComponent<Boss3Cs>();
        boss.Boss3Ani = Skeleton(Go("Graphics", go.transform), Data("boss3", "nghi:1", "dap ca:0.6", "bi danh:0.233", "chet:1",
            "trieu hoi:0.467", "phan than:1.133", "phan than & trieu hoi:1.833"), "nghi");
        go.GetComponent<SKEnemy>().skAni = boss.Boss3Ani;
        boss.PlayerMask = LayerMask.GetMask("CheckGround");
        boss.bloodDefault = 10;
        boss.snowball = snowball;
        // Level 3-13's floor: clone 1 stands at 0 or 1 and strikes right, clone 2 at 2 or 3 and
        // strikes left; the snowballs roll to their points.
        boss.lstPosPT = new List<Vector3> { new Vector3(1f, -6.43f), new Vector3(4f, -6.43f), new Vector3(8f, -6.43f), new Vector3(11f, -6.43f) };
        boss.lstPosSNB = new List<Vector3> { new Vector3(1f, -6.1f), new Vector3(5f, -6.1f) };
        SkeletonDataAsset cloneData = Data("boss3_clone", "nghi:1", "dap ca:0.6");
        GameObject clone1 = Go("Clone1", go.transform, false);
        Boss3Clone1 c1 = clone1.AddComponent<Boss3Clone1>();
        c1.ani = Skeleton(clone1, cloneData, "nghi");
        c1.parent = boss;
        c1.PlayerMask = boss.PlayerMask;
        GameObject clone2 = Go("Clone2", go.transform, false);
        Boss3Clone2 c2 = clone2.AddComponent<Boss3Clone2>();
        c2.ani = Skeleton(clone2, cloneData, "nghi");
        c2.parent = boss;
        c2.PlayerMask = boss.PlayerMask;
        boss.clone1 = clone1;
        boss.clone2 = clone2;
        Prefab("Prefabs/Enemy/Boss3", go);
    }
}
