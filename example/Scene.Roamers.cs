using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

// The enemies that fly, follow paths or swim.
public static partial class Scene
{
    /// <summary>
    /// A roaming enemy's shared parts: Enemy's body, Spine placeholder and weapon hit, with a body that
    /// gravity does not move (the classes move them by tween or by transform), unless it is to fall.
    /// </summary>
    static GameObject Roamer(TypeEnemy type, float radius, SkeletonDataAsset data, bool kinematic = true)
    {
        GameObject go = Enemy(type, radius, data, TypeAttack.Bullet);
        go.GetComponent<Rigidbody2D>().isKinematic = kinematic;
        return go;
    }

    static void RoamingEnemies()
    {
        // Moves up and down between the two points of its path (collEnemy CollE 0).
        GameObject melon = Roamer(TypeEnemy.Poisonmelon, 0.3f, Data("poisonmelon", "di chuyen:0.8", "chet:0.5"));
        melon.AddComponent<Poisonmelon>();
        Prefab("Prefabs/Enemy/Poisonmelon", melon);

        // Hangs on a web: up to the top point and down to the bottom one (collEnemy CollE 1); the web's
        // pieces are copies of the first one, clipped to the spider's drop.
        GameObject spidey = Roamer(TypeEnemy.Spidey, 0.3f, Data("spidey", "di chuyen:0.6", "chet:0.5"));
        Spidey spider = spidey.AddComponent<Spidey>();
        spider.trnWeb = Go("Web", spidey.transform).transform;
        GameObject piece = Go("Piece", spider.trnWeb);
        piece.AddComponent<SpriteRenderer>().sprite = Sprite.Placeholder("spidey_web", 0.1f, 0.64f);
        spider.spriteWeb = new List<_2dxFX_Clipping> { piece.AddComponent<_2dxFX_Clipping>() };
        Prefab("Prefabs/Enemy/Spidey", spidey);

        // Flies along its path and back (collEnemy CollE 2); a box body that tumbles down when shot.
        GameObject badbat = Body(TypeEnemy.Badbat.ToString(), null, "Enemy", "Enemy", new Vector2(0.6f, 0.4f), false);
        badbat.GetComponent<SpriteRenderer>().enabled = false;
        Rigid(badbat, true);
        SKEnemy bat = badbat.AddComponent<SKEnemy>();
        bat.type = TypeEnemy.Badbat;
        bat.skAni = Skeleton(Go("Graphics", badbat.transform), Data("badbat", "di chuyen:0.4", "chet:0.5"));
        bat.typesAttack = new[] { TypeAttack.Bullet };
        bat.layerMask = LayerMask.GetMask("Ground", "Wall");
        badbat.AddComponent<Badbat>();
        Prefab("Prefabs/Enemy/Badbat", badbat);

        // Waits, then dives 15 units to the left at its own height.
        GameObject drillbird = Roamer(TypeEnemy.Drillbird, 0.3f, Data("drillbird", "di chuyen:0.4", "chet:0.5"));
        drillbird.AddComponent<Drillbird>();
        Prefab("Prefabs/Enemy/Drillbird", drillbird);

        // The hive's minion: flies down to the player's height and across; kinematic from the start,
        // as the hive tweens it before it sets the body itself.
        GameObject minion = Body("Minion", null, "Enemy", "Enemy", new Vector2(0.5f, 0.5f), false, true);
        minion.GetComponent<SpriteRenderer>().enabled = false;
        Rigid(minion, true);
        SKEnemy bee = minion.AddComponent<SKEnemy>();
        bee.skAni = Skeleton(Go("Graphics", minion.transform), Data("minion", "bay:0.4", "chet:0.5"));
        bee.typesAttack = new[] { TypeAttack.Bullet };
        bee.layerMask = LayerMask.GetMask("Ground", "Wall");
        minion.AddComponent<Minion>();
        Engine.MakePrefab(minion);

        // Hangs in place and releases a minion below it every 3 s while the player is lower; falls when shot.
        GameObject hive = Roamer(TypeEnemy.Hive, 0.4f, Data("hive", "nghi:1", "tha linh:0.5", "bi thuong:0.2", "chet:0.6"));
        Hive hiveCs = hive.AddComponent<Hive>();
        hiveCs.goBullet = minion.GetComponent<Minion>();
        hiveCs.trnBullet = Go("BulletPoint", hive.transform).transform;
        hiveCs.trnBullet.localPosition = new Vector3(0, -0.5f);
        Prefab("Prefabs/Enemy/Hive", hive);

        // SoLong's spike: thrown up, it falls back through everything; a trap to the player.
        GameObject cauGai = Body("CauGai", null, "Trap", "Default", new Vector2(0.3f, 0.3f), true, true);
        Rigid(cauGai).freezeRotation = false;
        cauGai.AddComponent<CauGai>();
        Engine.MakePrefab(cauGai);

        // Stands and throws a spike up from its top every 3 s.
        GameObject soLong = Roamer(TypeEnemy.SoLong, 0.32f, Data("solong", "nghi:1", "ban dan:0.4"));
        SoLong thrower = soLong.AddComponent<SoLong>();
        thrower.caugai = cauGai;
        thrower.trnGun = Go("Gun", soLong.transform).transform;
        thrower.trnGun.localPosition = new Vector3(0, 0.5f);
        Prefab("Prefabs/Enemy/SoLong", soLong);

        // Swims between the sides of its water (ground or wall) and chases the player who is in it.
        GameObject caDinhDau = Roamer(TypeEnemy.CaDinhDau, 0.35f, Data("cadinhdau", "boi:0.8", "can cap:0.4", "chet:0.5"));
        CaDinhDau fish = caDinhDau.AddComponent<CaDinhDau>();
        fish.layerMask = LayerMask.GetMask("Ground", "Wall");
        fish.layerWater = LayerMask.GetMask("Water");
        Prefab("Prefabs/Enemy/CaDinhDau", caDinhDau);

        // CaNgao's shot: flies straight and is removed at the end of its tween.
        GameObject shot = Body("CaNgaoBullet", null, "Enemy", "Enemy", new Vector2(0.2f, 0.2f), false, true);
        Rigid(shot, true);
        Engine.MakePrefab(shot);

        // Swims to and fro, turning where its probe (above the water, in front) meets a wall, and shoots
        // ahead on the "ban" event when the player is in front; falls through the ground when shot.
        GameObject caNgao = Roamer(TypeEnemy.CaNgao, 0.3f, Data("cangao", "boi:0.8", "ban:0.6:ban@0.3", "chet:0.5"), false);
        CaNgao shooter = caNgao.AddComponent<CaNgao>();
        shooter.gun = Go("Gun", caNgao.transform).transform;
        shooter.gun.localPosition = new Vector3(-0.5f, 0);
        shooter.bullet = shot;
        shooter.trnTarget2 = WallProbe(caNgao.transform, new Vector3(-0.45f, 0.45f));
        Prefab("Prefabs/Enemy/CaNgao", caNgao);
    }
}
