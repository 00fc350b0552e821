/*
 * Checks level content and combat in play. Each test starts a GameRun on a chosen level, through
 * AtLevel or its own setup. Map and level are counted from 0 in code, while messages and comments
 * count from 1, so map 1, level 12 is "2-13". Positions come from GameRunLevels.Column, which puts
 * column n at n × 0.64 + 0.32 (column 6 is at x = 4.16). Tests act through commands (running,
 * Fire1 to throw the weapon, G to hit a boss) and then step the engine, with loops counting 60
 * steps per second.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class LevelContentTests
{
    static PlayerController_Mobile Player => PlayerController_Mobile.Ins;

    /// <summary>
    /// Returns a run already on the level; the caller owns it and must dispose it, as each test's
    /// using does.
    /// </summary>
    internal static GameRun AtLevel(int map, int level)
    {
        var game = new GameRun();
        game.ToMapScreen();
        game.PlayLevel(map, level);
        return game;
    }

    /// <summary>
    /// Walks right to x, taking the level's pickups on the way, and throws the weapon.
    /// </summary>
    static void ShootFrom(GameRun game, float x)
    {
        // The player must reach x within RunTo's 10 seconds; otherwise the test fails here instead
        // of shooting from the wrong place.
        Assert.True(game.RunTo(x));
        game.Do("button Fire1");
    }

    [Fact]
    public void EveryLevelBuildsItsContentAndPlacesThePlayerWithoutErrors()
    {
        // One run loads every level in turn: later levels are set up by Init on the same scene,
        // not through the map screen.
        using (var game = AtLevel(0, 0))
        {
            // 3 maps × 13 levels gives 39 loads; index 12 on each map is the level without a
            // finish Target.
            for (int map = 0; map < 3; map++)
            {
                for (int level = 0; level < 13; level++)
                {
                    MapLevelManager.Instance.CurMap = map;
                    MapLevelManager.Instance.CurLevel = level;
                    GamePlayManager.Instance.Init();
                    // Every level starts the player at column 3 (x = 2.24). Precision 1 rounds
                    // both values to one decimal, so they are compared as 2.2.
                    Assert.Equal(GameRunLevels.Column(3), Player.transform.position.x, 1);
                    // Before the first enemy lies a weapon pickup for each enemy that a shot kills.
                    var enemies = GamePlayManager.Instance.trnMonster.GetComponentsInChildren<SKEnemy>();
                    // This is the leftmost enemy's x. With no enemies, DefaultIfEmpty gives
                    // float.MaxValue, so every pickup counts and no shot kill is needed.
                    float first = enemies.Select(e => e.transform.position.x).DefaultIfEmpty(float.MaxValue).Min();
                    // Only WeaponItem pickups lying left of that enemy count, since the player
                    // holds them by the time it arrives.
                    int ammo = GamePlayManager.Instance.trnItem.GetComponentsInChildren<SKItemPlayer>().Count(i => i.name == "WeaponItem" && i.transform.position.x < first);
                    // The message counts from 1: map 0, level 4 reads "level 1-5".
                    Assert.True(ammo >= enemies.Count(e => e.typesAttack.Contains(TypeAttack.Bullet)), "level " + (map + 1) + "-" + (level + 1));
                    // Boss2 starts its first attack by an Invoke 5 s after it wakes; a level left sooner would
                    // leave that Invoke to start a coroutine on the boss put away.
                    game.Do(level == 12 ? "wait 5.5" : "wait 0.5");
                    Assert.True(Player.gameObject.activeInHierarchy);
                    // Levels 0 to 11 have an active finish Target; level 12 has none.
                    Assert.Equal(level < 12, game.Active("Map/Objects/Target"));
                }
            }
            // Written as a count check so a failure shows the first three errors, not the whole
            // list.
            Assert.True(game.Errors.Count == 0, string.Join("\n", game.Errors.Take(3)));
            // Log holds every message, so this catches the line whatever its log type.
            Assert.DoesNotContain(game.Log, l => l.StartsWith("Animation not found"));
        }
    }

    [Fact]
    public void AShotKillsAWalkerWhichCountsInTheTotal()
    {
        using (var game = AtLevel(0, 1))
        {
            GameObject crysmush = game.Find("Map/Monster/Crysmush");
            // The saved total carries over from earlier play, so the test compares against the
            // value read before the shot rather than against zero.
            int kills = ObscuredPrefs.GetInt("total_enemy");
            // Column 6 plus 0.3 is x = 4.46.
            ShootFrom(game, GameRunLevels.Column(6) + 0.3f);
            game.Do("wait 0.5");
            Assert.Equal("chet ban", crysmush.GetComponent<SKEnemy>().skAni.AnimationName);
            Assert.Equal(kills + 1, ObscuredPrefs.GetInt("total_enemy"));
            game.Do("wait 2");
            // Two seconds later the killed enemy has been deactivated.
            Assert.False(crysmush.activeSelf);
        }
    }

    [Fact]
    public void ASecondShotAtAFadingEnemyPassesItAndTheKillCountsOnce()
    {
        using (var game = AtLevel(0, 7))
        {
            Transform drillbird = game.Find("Map/Monster/Drillbird").transform;
            int kills = ObscuredPrefs.GetInt("total_enemy");
            Assert.True(game.RunTo(GameRunLevels.Column(6) + 0.3f));
            // Running to x = 4.46 picked up two weapons on the way.
            Assert.Equal(2, Player.weaPons);
            // It dives at the player 5 s after the level starts, while the Poisonmelon is up its path.
            for (int i = 0; i < 6 * 60 && drillbird.position.x > 12f; i++) Engine.Step();
            // The second throw, 0.3 s after the first, reaches it while it fades and passes
            // through.
            game.Do("button Fire1", "wait 0.3", "button Fire1", "wait 0.5");
            Assert.Equal("chet", drillbird.GetComponent<SKEnemy>().skAni.AnimationName);
            // Both weapons were thrown, yet the total rises by exactly one.
            Assert.Equal(0, Player.weaPons);
            Assert.Equal(kills + 1, ObscuredPrefs.GetInt("total_enemy"));
        }
    }

    [Fact]
    public void AShotBreaksABrickButNotASolidOne()
    {
        using (var game = AtLevel(1, 1))
        {
            // Cast<Transform> lists only a transform's direct children; of those, only active ones
            // named Rock are kept.
            var rocks = GamePlayManager.Instance.trnObjects.Cast<Transform>().Where(t => t.name == "Rock" && t.gameObject.activeSelf).ToList();
            // Single fails unless exactly one rock lies within 0.1 of column 8 (x = 5.44); the
            // solid one is at column 10 (x = 6.72).
            GameObject brick = rocks.Single(r => Mathf.Abs(r.position.x - GameRunLevels.Column(8)) < 0.1f).gameObject;
            GameObject solid = rocks.Single(r => Mathf.Abs(r.position.x - GameRunLevels.Column(10)) < 0.1f).gameObject;
            // Thrown from x = 4.46, the weapon reaches the brick at 5.44.
            ShootFrom(game, GameRunLevels.Column(6) + 0.3f);
            game.Do("wait 1");
            Assert.False(brick.activeSelf);
            // Column 9 less 0.1 is x = 5.98, past where the brick stood, so this throw meets the
            // solid rock.
            ShootFrom(game, GameRunLevels.Column(9) - 0.1f);
            game.Do("wait 1");
            Assert.True(solid.activeSelf);
            // After hitting the solid rock, no thrown weapon is left in the scene.
            Assert.Null(Object.FindObjectOfType<Wepon>());
        }
    }

    [Fact]
    public void TheMagnetPullsTheCoinsNearbyToThePlayer()
    {
        using (var game = AtLevel(1, 8))
        {
            var coins = GamePlayManager.Instance.trnItem.GetComponentsInChildren<Coin>();
            int coin = Player.coin;
            // The player starts at column 10 (x = 6.72) and must hold the magnet after running to
            // column 12 (x = 8.0).
            Player.transform.position = new Vector3(GameRunLevels.Column(10), -5.9f);
            Assert.True(game.RunTo(GameRunLevels.Column(12)));
            Assert.True(Player.magNet);
            game.Do("wait 2");
            // Every coin found at the start is taken, and the coin count rises by exactly that
            // number.
            Assert.All(coins, c => Assert.False(c.gameObject.activeSelf));
            Assert.Equal(coin + coins.Length, Player.coin);
            game.Do("wait 3");
            // Three seconds later the magnet has worn off.
            Assert.False(Player.magNet);
        }
    }

    [Fact]
    public void BeatingABossWithTheLevelsOwnWeaponsCompletesItsLevelWithThreeStars()
    {
        using (var game = AtLevel(2, 12))
        {
            Boss3Cs boss = game.Find("Map/Monster/Boss3").GetComponent<Boss3Cs>();
            Assert.Equal(10, boss.blood);
            // Running to x = 7.02 collects the level's weapons, and Boss3 starts with 10 blood.
            Assert.True(game.RunTo(GameRunLevels.Column(10) + 0.3f));
            // Throws every 0.3 s until the weapons run out, capped at 20 throws.
            for (int i = 0; i < 20 && Player.weaPons > 0; i++) game.Do("button Fire1", "wait 0.3");
            game.Do("wait 3");
            Assert.True(boss.blood <= 0);
            Assert.True(game.Active("GamePlay/HUD/PanelComplete"));
            game.Do("wait 3");
            // The stars show after the panel's extra 3 seconds, and all three must be lit.
            for (int star = 1; star <= 3; star++) Assert.True(game.Active("GamePlay/HUD/PanelComplete/Box/Stars/Star" + star));
        }
    }

    [Fact]
    public void Boss3ReactsToEachHitLeavesItsFirstComboAtHalfBloodAndDiesOnce()
    {
        using (var game = AtLevel(2, 12))
        {
            Boss3Cs boss = game.Find("Map/Monster/Boss3").GetComponent<Boss3Cs>();
            Spine.Unity.SkeletonAnimation ani = boss.Boss3Ani;
            // A hit (the G key) plays the hit reaction; a second one soon after flashes red for a whole step.
            game.Do("press G");
            Assert.Equal("bi danh", ani.AnimationName);
            game.Do("press G");
            // The green channel at 0 is the red flash, and it still holds after one more step.
            Assert.Equal(0f, ani.skeleton.g);
            Engine.Step();
            Assert.Equal(0f, ani.skeleton.g);
            // At half blood the first combo (summon, then clones) gives way to the second (both at once).
            game.Do("press G", "press G", "press G");
            // Each G removes one blood: 10 less five hits leaves 5.
            Assert.Equal(5, boss.blood);
            var seen = new System.Collections.Generic.HashSet<string>();
            // Records the animation before each step until the combined attack starts, for up to 8
            // s.
            for (int i = 0; i < 8 * 60 && ani.AnimationName != "phan than & trieu hoi"; i++, Engine.Step()) seen.Add(ani.AnimationName);
            Assert.Equal("phan than & trieu hoi", ani.AnimationName);
            Assert.DoesNotContain("trieu hoi", seen);
            Assert.DoesNotContain("phan than", seen);
            // Killed while its clones and its return to idle are pending: it stays dead, no clone comes, and a
            // later hit does not complete the level again.
            for (int i = 0; i < 6; i++) game.Do("press G");
            // Six more hits take blood from 5 to -1.
            game.Do("wait 0.4");
            Assert.Equal("chet", ani.AnimationName);
            game.Do("wait 1");
            // The clone that was due does not appear.
            Assert.False(game.Active("Map/Monster/Boss3/Clone1"));
            game.Do("wait 1");
            Assert.True(game.Active("GamePlay/HUD/PanelComplete"));
            game.Do("press G", "wait 2.5");
            // The hit after death must not complete the level again, so the interstitial line
            // appears only once.
            Assert.Equal(1, game.Log.Count(l => l.StartsWith("AdMob interstitial shown")));
        }
    }

    [Fact]
    public void Boss3sClonesFlickerInStrikeWholeAndFadeOut()
    {
        using (var game = AtLevel(2, 12))
        {
            var clones = new[] { game.Find("Map/Monster/Boss3/Clone1").GetComponent<Boss3Clone1>().ani, game.Find("Map/Monster/Boss3/Clone2").GetComponent<Boss3Clone2>().ani };
            var frames = new[] { new System.Collections.Generic.List<(string, float)>(), new System.Collections.Generic.List<(string, float)>() };
            // Waits up to 10 s for the first clone to appear.
            for (int i = 0; i < 10 * 60 && !clones[0].gameObject.activeSelf; i++) Engine.Step();
            // For up to 4 s, and while any clone is active, each active clone's animation and
            // alpha are recorded once per step.
            for (int i = 0; i < 4 * 60 && clones.Any(c => c.gameObject.activeSelf); i++, Engine.Step())
                for (int c = 0; c < 2; c++)
                    if (clones[c].gameObject.activeSelf) frames[c].Add((clones[c].AnimationName, clones[c].skeleton.a));
            Assert.All(clones, c => Assert.False(c.gameObject.activeSelf));
            foreach (var f in frames)
            {
                int strike = f.FindIndex(x => x.Item1 == "dap ca");
                // Each clone is opaque on the first "dap ca" frame, partly transparent at some
                // earlier frame, and at alpha 0 in its last recorded frame.
                Assert.Equal(1f, f[strike].Item2);
                Assert.Contains(f.Take(strike), x => x.Item2 < 1);
                Assert.Equal(0f, f[f.Count - 1].Item2, 3);
            }
        }
    }

    [Fact]
    public void Boss2RamsOnceAtATimeAndDiesAfterTheHitsItIsSetTo()
    {
        // This test uses its own run, because the boss prefab's Hp is set before the level is
        // played.
        using (var game = new GameRun())
        {
            // A designer's Hp of 4: four hits while it is vulnerable kill it.
            Resources.Load<ThachRauCauLongHai>("Prefabs/Enemy/Boss2").Hp = 4;
            game.ToMapScreen();
            game.PlayLevel(1, 12);
            ThachRauCauLongHai boss = game.Find("Map/Monster/Boss2").GetComponent<ThachRauCauLongHai>();
            // Within its reach the player is pushed back once by a ram, not again each frame.
            Rigidbody2D body = Player.GetComponent<Rigidbody2D>();
            // At x = 11.1 the player is within the boss's reach.
            Player.transform.position = new Vector3(11.1f, -5.9f);
            // Waits up to a second for the push to reach a speed of -10.
            for (int i = 0; i < 60 && body.velocity.x > -9.99f; i++) Engine.Step();
            Assert.Equal(-10f, body.velocity.x, 2);
            game.Do("wait 0.05");
            // 0.05 s later the speed is already easing, so no second ram hit it.
            Assert.True(body.velocity.x > -9.9f);
            // Away from its acid until it is vulnerable (12 s from its start).
            game.Do("axis Horizontal -1", "wait 1.5", "axis Horizontal 0");
            // Steps while NoDam holds, for up to 15 s.
            for (int i = 0; i < 15 * 60 && boss.NoDam; i++) Engine.Step();
            // Four hits 0.4 s apart match the Hp of 4.
            for (int i = 0; i < 4; i++) game.Do("press G", "wait 0.4");
            Assert.Equal("chet 1", boss.Ani.AnimationName);
        }
    }

    [Fact]
    public void Boss2sAcidBurstsIntoAPickupOrAnEnemyAndIsThrownAgainFromThePool()
    {
        using (var game = AtLevel(1, 12))
        {
            // Column 2 is x = 1.6.
            Player.transform.position = new Vector3(GameRunLevels.Column(2), -5.9f);
            var thrown = new System.Collections.Generic.HashSet<CucAxit>();
            int bursts = 0;
            bool wasActive = false;
            for (int i = 0; i < 30 * 60; i++)
            {
                // Cells are reset to 3 before every step, so hits taken during the 30 s do not add
                // up.
                Player.cells = 3;
                Engine.Step();
                // FindObjectOfType returns only active objects, so an acid is added while it flies
                // and stays in the set afterwards.
                CucAxit acid = Object.FindObjectOfType<CucAxit>();
                if (acid != null) thrown.Add(acid);
                bool active = thrown.Any(a => a.gameObject.activeSelf);
                // A burst is counted when the last active acid goes inactive.
                if (wasActive && !active) bursts++;
                wasActive = active;
            }
            // Two acids fly at a time, every round: the pool keeps two and throws them again.
            Assert.True(bursts >= 3);
            // Exactly two distinct acids over three or more bursts shows that the same two are
            // thrown again.
            Assert.Equal(2, thrown.Count);
            // The true argument also counts Redmush that are already inactive.
            int dropped = GamePlayManager.Instance.trnItem.GetComponentsInChildren<SKItemPlayer>().Length
                + GamePlayManager.Instance.trnMonster.GetComponentsInChildren<Redmush>(true).Length;
            Assert.True(dropped > 0);
            Assert.Empty(game.Errors);
        }
    }
}
