using Spine.Unity;
using UnityEngine;

// The walking and shooting enemies.
public static partial class Scene
{
    static void WalkingEnemies()
    {
        // Crysmush: a ledge walker like Redmush that drops until it lands; a shot kills it (no stomp branch).
        GameObject crysmush = Enemy(TypeEnemy.Crysmush, 0.3f, Data("crysmush", "di chuyen", "chet ban:0.5"), TypeAttack.Bullet);
        Crysmush crys = crysmush.AddComponent<Crysmush>();
        crys.trnTarget2 = WallProbe(crysmush.transform, new Vector3(-0.4f, 0.05f));
        crys.trnTarget1 = LineProbe(crysmush.transform, "LedgeProbe", new Vector3(-0.45f, -0.1f), new Vector3(-0.45f, -0.6f));
        crys.trnCheckDie = LineProbe(crysmush.transform, "GroundProbe", new Vector3(0, -0.35f), new Vector3(0, -0.6f));
        Prefab("Prefabs/Enemy/Crysmush", crysmush);

        // Cheese: a hopper with a box body and two trigger probes, ground ahead-below and wall ahead.
        // Its Die only plays a death for Vertical (a stomp) and All; it is not killed by the weapon's Bullet.
        GameObject cheese = BoxEnemy(TypeEnemy.Cheese, new Vector2(0.6f, 0.6f),
            Data("cheese", "dung im", "nhay:0.6", "chet giam:0.5", "chet ban:0.5"), TypeAttack.Vertical, TypeAttack.All);
        Cheese hopper = cheese.AddComponent<Cheese>();
        hopper.collider2d = cheese.GetComponent<BoxCollider2D>();
        hopper.rigid2d = cheese.GetComponent<Rigidbody2D>();
        hopper.trnTarget1 = WallProbe(cheese.transform, new Vector3(-0.6f, -0.4f));
        hopper.trnTarget1.name = "GroundProbe";
        hopper.trnTarget2 = WallProbe(cheese.transform, new Vector3(-0.4f, 0.05f));
        Prefab("Prefabs/Enemy/Cheese", cheese);

        // Octo: a ledge walker that shoots a straight bullet (moved by a tween, so a kinematic body) from a gun
        // ahead of its wall probe.
        GameObject octo = Enemy(TypeEnemy.Octo, 0.3f, Data("octo", "di chuyen", "ban:0.6", "chet giam:0.5", "chet ban:0.5"),
            TypeAttack.Vertical, TypeAttack.Bullet);
        Octo shooter = octo.AddComponent<Octo>();
        shooter.trnTarget2 = WallProbe(octo.transform, new Vector3(-0.4f, 0.05f));
        shooter.trnTarget1 = LineProbe(octo.transform, "LedgeProbe", new Vector3(-0.45f, -0.1f), new Vector3(-0.45f, -0.6f));
        shooter.gun = Gun(octo.transform, new Vector3(-0.6f, 0));
        GameObject bulletOcto = Bullet("BulletOcto", 0.1f, true, 0f);
        bulletOcto.AddComponent<BulletOcto>();
        shooter.bullet = bulletOcto;
        Prefab("Prefabs/Enemy/Octo", octo);

        // Booger: crawls round the surfaces it sits on. Its line probes only see the level (isBooger with a
        // mask); its wall probe sits on TransparentFX, which the player does not touch.
        GameObject booger = Enemy(TypeEnemy.Booger, 0.2f, Data("booger", "di chuyen", "chet:0.5"), TypeAttack.Bullet);
        Booger crawler = booger.AddComponent<Booger>();
        crawler.checkUp = WallProbe(booger.transform, new Vector3(-0.39f, 0));
        crawler.checkUp.gameObject.layer = LayerMask.NameToLayer("TransparentFX");
        crawler.checkDown = LineProbe(booger.transform, "LedgeProbe", new Vector3(-0.04f, 0), new Vector3(-0.04f, -0.35f));
        crawler.checkDie = LineProbe(booger.transform, "SurfaceProbe", Vector3.zero, new Vector3(0, -0.35f));
        foreach (SKEnemyCheck2 probe in new[] { crawler.checkDown, crawler.checkDie })
        {
            probe.isBooger = true;
            probe.layerMask = LayerMask.GetMask("Ground", "Wall", "Rock");
        }
        Prefab("Prefabs/Enemy/Booger", booger);

        // Rockat: a walker with a box body whose "atk" event throws a rock (a dynamic body) from a gun above
        // and ahead of its probes. One throw per attack: the "atk" clip is longer than the 1.5 s until it walks.
        // Its wall probe is low enough to see a rock lying ahead, so it turns there instead of pushing at it;
        // the ledge line passes clear of it (a line touching the probe's box would always hit it).
        GameObject rockat = BoxEnemy(TypeEnemy.Rockat, new Vector2(0.6f, 0.6f),
            Data("rockat", "nghi", "di chuyen", "atk:1.6:atk@0.5", "chet:0.5"), TypeAttack.Bullet);
        Rockat thrower = rockat.AddComponent<Rockat>();
        thrower.trnTarget2 = WallProbe(rockat.transform, new Vector3(-0.4f, -0.15f));
        thrower.trnTarget1 = LineProbe(rockat.transform, "LedgeProbe", new Vector3(-0.5f, -0.1f), new Vector3(-0.5f, -0.6f));
        thrower.gun = Gun(rockat.transform, new Vector3(-0.55f, 0.25f));
        GameObject bulletRockat = Bullet("BulletRockat", 0.12f, false, 1f);
        thrower.bullet = bulletRockat.AddComponent<BulletRockat>();
        Prefab("Prefabs/Enemy/Rockat", rockat);

        // Toxyc: sits still and drops a toxic lump in front of itself, which becomes a flat puddle where it lands.
        // SetInit lowers it by 0.1, onto the ground: its body stands on that point.
        GameObject toxyc = BoxEnemy(TypeEnemy.Toxyc, new Vector2(0.6f, 0.8f),
            Data("toxyc", "nghi", "roi cuc nhay:1", "chet:0.5"), TypeAttack.Bullet);
        toxyc.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.18f);
        toxyc.GetComponent<Rigidbody2D>().isKinematic = true;
        Toxyc dropper = toxyc.AddComponent<Toxyc>();
        dropper.gun = Gun(toxyc.transform, new Vector3(-0.6f, 0.4f));
        GameObject bulletToxyc = Bullet("BulletToxyc", 0.12f, false, 1f);
        BoxCollider2D puddle = bulletToxyc.AddComponent<BoxCollider2D>();
        puddle.size = new Vector2(0.5f, 0.1f);
        puddle.offset = new Vector2(0, -0.07f);
        puddle.enabled = false;
        BulletToxyc lump = bulletToxyc.AddComponent<BulletToxyc>();
        lump.sprites = new[] { Sprite.Placeholder("toxyc_lump", 0.24f, 0.24f), Sprite.Placeholder("toxyc_puddle", 0.5f, 0.1f) };
        lump.spriteRender = bulletToxyc.GetComponent<SpriteRenderer>();
        lump.coll = new Collider2D[] { bulletToxyc.GetComponent<CircleCollider2D>(), puddle };
        dropper.bullet = bulletToxyc;
        Prefab("Prefabs/Enemy/Toxyc", toxyc);

        // Gungun: a turret (kinematic until it dies) that turns to the player; its bullet flies along the
        // turret's local down, where the gun is.
        GameObject gungun = Enemy(TypeEnemy.Gungun, 0.4f, Data("gungun", "nghi", "chet:0.5"), TypeAttack.Bullet);
        gungun.GetComponent<Rigidbody2D>().isKinematic = true;
        Gungun turret = gungun.AddComponent<Gungun>();
        turret.rigid2d = gungun.GetComponent<Rigidbody2D>();
        turret.coll = gungun.GetComponent<CircleCollider2D>();
        turret.trnGun = Gun(gungun.transform, new Vector3(0, -0.55f));
        GameObject bulletGungun = Bullet("BulletGungun", 0.1f, true, 0f);
        turret.bullet = bulletGungun.AddComponent<BulletGungun>();
        Prefab("Prefabs/Enemy/Gungun", gungun);

        // Handy: a hand in the ground. SetInit moves its pivot to the tile's lower left corner (on the ground's
        // top), so the hand stands on the pivot over the tile; it rises 1.2 and sinks 1 (out of sight).
        GameObject handy = BoxEnemy(TypeEnemy.Handy, new Vector2(0.5f, 1f), Data("handy", "di chuyen", "chet:0.5"), TypeAttack.Bullet);
        handy.GetComponent<BoxCollider2D>().offset = new Vector2(0.32f, 0.5f);
        handy.GetComponent<Rigidbody2D>().isKinematic = true;
        handy.transform.Find("Graphics").localPosition = new Vector3(0.32f, 0);
        handy.AddComponent<Handy>();
        Prefab("Prefabs/Enemy/Handy", handy);
    }

    /// <summary>
    /// Enemy() with a box body instead of a circle.
    /// </summary>
    static GameObject BoxEnemy(TypeEnemy type, Vector2 size, SkeletonDataAsset data, params TypeAttack[] attacks) =>
        Enemy(type, size, false, data, attacks);

    static Transform Gun(Transform enemy, Vector3 local)
    {
        Transform gun = Go("Gun", enemy).transform;
        gun.localPosition = local;
        return gun;
    }

    /// <summary>
    /// An enemy's bullet prefab: tag Enemy (the player's collision with it costs a cell), layer Enemy (a hurt
    /// player passes it), a round body.
    /// </summary>
    static GameObject Bullet(string name, float radius, bool kinematic, float gravity)
    {
        GameObject go = Body(name, null, "Enemy", "Enemy", new Vector2(radius * 2, radius * 2), false, true);
        Rigid(go, kinematic, gravity);
        return Engine.MakePrefab(go);
    }
}
