/*
 * Checks enemies and traps inside played levels. AtLevel opens a GameRun, goes to the map screen,
 * moves the Map/CollObjects parent by an optional offset before PlayLevel, and returns the run for
 * the test to dispose. Tests then advance time through scripted steps or by calling Engine.Step
 * directly, sampling transforms, sprites and components frame by frame. Replay clicks the pause
 * button and then the replay button on the HUD.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrapTests
{
    static PlayerController_Mobile Player => PlayerController_Mobile.Ins;

    static GameRun AtLevel(int map, int level, Vector3 collObjectsOffset = default(Vector3))
    {
        var game = new GameRun();
        game.ToMapScreen();
        // The offset is set before PlayLevel so the level's objects start under an already shifted
        // parent; the default leaves it at the origin.
        game.Find("Map/CollObjects").transform.position = collObjectsOffset;
        game.PlayLevel(map, level);
        return game;
    }

    static void Replay(GameRun game) =>
        game.Do("click GamePlay/HUD/UI/BtnPause", "click GamePlay/HUD/PanelPause/BtnReplay");

    /// <summary>The lowest and highest local y of a transform over some seconds of play.</summary>
    static (float min, float max) LocalYRange(Transform t, float seconds)
    {
        float min = float.MaxValue, max = float.MinValue;
        // Counts 60 steps per second of play, so 4.2 seconds is 252 steps; min and max start at
        // the extreme floats so the first sample replaces both.
        for (int i = 0; i < seconds * 60; i++)
        {
            Engine.Step();
            min = Mathf.Min(min, t.localPosition.y);
            max = Mathf.Max(max, t.localPosition.y);
        }
        return (min, max);
    }

    // ---- enemies

    [Fact]
    public void ACaNgaoShotDeadSwimsWithoutTumblingAfterAReplay()
    {
        using (var game = AtLevel(1, 0))
        {
            GameObject fish = game.Find("Map/Monster/CaNgao");
            // Over the pool's low wall, into the water, and a shot ahead.
            Assert.True(game.RunTo(GameRunLevels.Column(8)));
            game.Do("axis Horizontal 1", "button Jump", "wait 0.7", "axis Horizontal 0", "wait 0.3");
            game.Do("button Fire1", "wait 2.5");
            Assert.False(fish.activeSelf);
            Replay(game);
            game.Do("wait 1");
            // After the replay the dead fish is active again.
            Assert.True(fish.activeSelf);
            // Its death let it spin; swimming again, it must not tumble.
            Assert.True(fish.GetComponent<Rigidbody2D>().freezeRotation);
        }
    }

    [Fact]
    public void AToxycLumpDroppedAgainIsSeenAndLandsAsAPuddle()
    {
        using (var game = AtLevel(0, 4))
        {
            Transform other = game.Find("Map/Other").transform;
            var shown = new Dictionary<Transform, bool>();
            int lumps = 0;
            // Twelve seconds at 60 steps each, watching every toxic bullet every step.
            for (int i = 0; i < 12 * 60; i++)
            {
                Engine.Step();
                // Only children of Map/Other named BulletToxyc are looked at.
                foreach (Transform t in other.Cast<Transform>().Where(t => t.name == "BulletToxyc"))
                {
                    var r = t.GetComponent<SpriteRenderer>();
                    bool lump = t.gameObject.activeSelf && r.sprite.name == "toxyc_lump";
                    // Every lump on screen must be fully opaque, not left faded from an earlier
                    // use.
                    if (lump) { lumps++; Assert.Equal(1f, r.color.a); }
                    // A falling lump is put away only after it has become a puddle and faded.
                    Assert.False(shown.TryGetValue(t, out bool was) && was && !t.gameObject.activeSelf);
                    // Remembers this step's state so the next step can catch a lump deactivated
                    // while still a lump.
                    shown[t] = lump;
                }
            }
            // At least one lump must have been seen, or the checks above proved nothing.
            Assert.True(lumps > 0);
        }
    }

    [Fact]
    public void AShotHandyStaysWhereItDiesWhileItFades()
    {
        using (var game = AtLevel(0, 2))
        {
            Transform hand = game.Find("Map/Monster/Handy").transform;
            SKEnemy enemy = hand.GetComponent<SKEnemy>();
            Assert.True(game.RunTo(GameRunLevels.Column(6) + 0.3f));
            game.Do("button Fire1");
            // Waits at most one second of steps for the death animation to begin.
            for (int i = 0; i < 60 && enemy.skAni.AnimationName != "chet"; i++) Engine.Step();
            Assert.Equal("chet", enemy.skAni.AnimationName);
            Vector3 at = hand.position;
            while (hand.gameObject.activeSelf)
            {
                Engine.Step();
                // Its position must stay the same on each step until the object is deactivated.
                Assert.Equal(at, hand.position);
            }
        }
    }

    // ---- traps

    [Fact]
    public void TheSpikedBallKeepsSpinningOneTurnASecondLegAfterLeg()
    {
        using (var game = AtLevel(1, 6))
        {
            Transform ball = game.Find("Map/CollObjects/Chuy").transform;
            for (int leg = 0; leg < 3; leg++)
            {
                game.Do("wait 1.9");
                float a = ball.eulerAngles.z;
                game.Do("wait 0.1");
                // The 0.1 seconds at the end of each 2-second leg must add 36 degrees, one turn
                // per second; Mathf.Repeat wraps the difference, so 350 to 26 still reads 36.
                Assert.Equal(36f, Mathf.Repeat(ball.eulerAngles.z - a, 360f), 0);
            }
        }
    }

    [Fact]
    public void TheAxesRopeIsAsLongAsTheWayToTheAxe()
    {
        using (var game = AtLevel(1, 6))
        {
            Transform line = game.Find("Map/CollObjects/Riu/Line").transform;
            Transform axe = game.Find("Map/CollObjects/Riu/Axe").transform;
            float height = line.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
            // Sprite height times the line's y scale must match the axe's distance below, e.g. an
            // axe at local y -3 and a sprite 1 unit high need scale 3.
            Assert.Equal(-axe.localPosition.y, line.localScale.y * height, 2);
        }
    }

    [Fact]
    public void TheStompersMoveFromWhereTheLevelPutsThemUnderAnOffsetParent()
    {
        using (var game = AtLevel(1, 7, new Vector3(0, 1f)))
        {
            Transform press = game.Find("Map/CollObjects/MayDapDoc").transform;
            Transform boss = game.Find("Map/CollObjects/MayDapDocBoss").transform;
            // Starting local positions are read right after the level loads, before any step.
            float top = press.localPosition.y, low = boss.localPosition.y;
            // The press starts at its top and goes 2.8 units down, the boss starts at its low
            // point and goes 2.8 up; local coordinates keep the parent's offset out of the check.
            var (min, max) = LocalYRange(press, 4.2f);
            Assert.Equal(top, max, 2);
            Assert.Equal(top - 2.8f, min, 2);
            (min, max) = LocalYRange(boss, 3.6f);
            Assert.Equal(low + 2.8f, max, 2);
            Assert.Equal(low, min, 2);
        }
    }

    [Fact]
    public void TheArmOfTheSidePressStretchesFullyAfterAReplay()
    {
        using (var game = AtLevel(1, 7))
        {
            Transform arm = game.Find("Map/CollObjects/MayDapNgang/Than").transform;
            // Replays one second in, while the arm is partway through its stretch.
            game.Do("wait 1");
            Replay(game);
            game.Do("wait 3");
            Assert.Equal(3f, arm.localScale.x, 1);
        }
    }

    [Fact]
    public void ABreakingBarIsBackInItsPlaceAfterItsShake()
    {
        using (var game = AtLevel(1, 5))
        {
            // First throws if no child named BreakBar exists.
            Transform bar = GamePlayManager.Instance.trnObjects.Cast<Transform>().First(t => t.name == "BreakBar");
            Vector3 rest = bar.position;
            Assert.True(game.RunTo(rest.x));
            game.Do("wait 1");
            // One second after the player reaches the bar, it has left its rest position while it
            // shakes.
            Assert.NotEqual(rest, bar.position);
            game.Do("wait 2.5");
            Assert.False(bar.GetComponent<BoxCollider2D>().enabled);
            // After the shake the collider is off and the bar is back within 1e-4 of where it
            // started.
            Assert.True((bar.position - rest).magnitude < 1e-4f);
        }
    }
}
