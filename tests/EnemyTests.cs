using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    static PlayerController_Mobile Player => PlayerController_Mobile.Ins;

    static GameRun AtLevel(int level) => LevelContentTests.AtLevel(0, level - 1);

    static void Step(float seconds)
    {
        for (int i = 0; i < seconds * 60; i++) Engine.Step();
    }

    static int Layer(string name) => LayerMask.NameToLayer(name);

    // Walkers and shooters: the keyboard's S and D are editor keys; in play they neither reset nor kill.
    [Fact]
    public void KeyboardSAndDLeaveTheEnemiesAsTheyAre()
    {
        using (var game = AtLevel(3))
        {
            foreach (int level in new[] { 3, 5, 8 })
            {
                MapLevelManager.Instance.CurLevel = level - 1;
                GamePlayManager.Instance.Init();
                game.Do("wait 2");
                var enemies = GamePlayManager.Instance.trnMonster.GetComponentsInChildren<SKEnemy>();
                var kinematic = enemies.Select(e => e.GetComponent<Rigidbody2D>().isKinematic).ToList();
                game.Do("press S", "press D", "wait 0.1");
                Assert.All(enemies, e => Assert.Equal(Layer("Enemy"), e.gameObject.layer));
                Assert.Equal(kinematic, enemies.Select(e => e.GetComponent<Rigidbody2D>().isKinematic).ToList());
            }
        }
    }

    // Roamers: the Hive and its Minions.
    [Fact]
    public void AHiveGoesBackToIdleAndAMinionOrADeadHiveStaysDead()
    {
        using (var game = AtLevel(11))
        {
            SKEnemy hive = game.Find("Map/Monster/Hive").GetComponent<SKEnemy>();
            Player.transform.position = new Vector3(hive.transform.position.x, -5.9f);
            // The first Minion comes down at the player, who jumps into it.
            Step(2.5f);
            game.Do("button Jump");
            Minion minion = Object.FindObjectOfType<Minion>();
            for (int i = 0; i < 60 && minion.gameObject.layer != Layer("EnemyDie"); i++) Engine.Step();
            Assert.Equal("chet", minion.GetComponent<SKEnemy>().skAni.AnimationName);
            for (int i = 0; i < 90 && minion.gameObject.activeSelf; i++)
            {
                Engine.Step();
                Assert.Equal(Layer("EnemyDie"), minion.gameObject.layer);
            }
            Assert.False(minion.gameObject.activeSelf);

            // The next attack finds the player up at the Hive's height: no Minion, and it goes back to idle.
            for (int i = 0; i < 240 && hive.skAni.AnimationName != "tha linh"; i++) Engine.Step();
            Player.transform.position = hive.transform.position + new Vector3(2, 0.5f);
            Step(0.5f);
            Assert.False(minion.gameObject.activeSelf);
            Assert.Equal("nghi", hive.skAni.AnimationName);
            Assert.True(hive.skAni.loop);

            // Killed as it releases the next one, it dies without releasing it.
            Player.transform.position = new Vector3(hive.transform.position.x - 3, -5.9f);
            for (int i = 0; i < 240 && hive.skAni.AnimationName != "tha linh"; i++) Engine.Step();
            hive.SendMessage("OnHit", TypeAttack.Bullet);
            Step(0.5f);
            Assert.False(minion.gameObject.activeSelf);
            Assert.Equal("chet", hive.skAni.AnimationName);
            Assert.False(hive.skAni.loop);
        }
    }

    [Fact]
    public void ADrillbirdKilledWhileItWaitsDoesNotDive()
    {
        using (var game = AtLevel(8))
        {
            Transform drillbird = game.Find("Map/Monster/Drillbird").transform;
            float start = Time.time - 0.5f;
            Assert.True(game.RunTo(GameRunLevels.Column(6) + 0.3f));
            // It dives 5 s after the level starts; it is hit just before, and fades for a second.
            Step(start + 4.6f - Time.time);
            drillbird.SendMessage("OnHit", TypeAttack.Bullet);
            float x = drillbird.position.x;
            Step(0.9f);
            Assert.Equal("chet", drillbird.GetComponent<SKEnemy>().skAni.AnimationName);
            Assert.Equal(x, drillbird.position.x, 2);
        }
    }

    // Swimmers: CaDinhDau turns its nose to the player it chases.
    [Fact]
    public void CaDinhDauPointsAtThePlayerItChases()
    {
        using (var game = AtLevel(12))
        {
            Transform fish = game.Find("Map/Monster/CaDinhDau").transform;
            Player.transform.position = fish.position + new Vector3(-0.8f, 0.6f);
            int chasing = 0;
            for (int i = 0; i < 30; i++)
            {
                Engine.Step();
                if (fish.rotation == Quaternion.identity) continue;
                chasing++;
                Vector3 nose = fish.rotation * new Vector3(-fish.localScale.x, 0);
                Vector3 to = Player.transform.position - fish.position;
                float cos = (nose.x * to.x + nose.y * to.y) / to.magnitude;
                Assert.True(cos > 0.94f, "frame " + i + ": " + cos);
            }
            Assert.True(chasing > 0);
        }
    }

    // Crawlers: Booger on the floating block of level 1-7.
    [Fact]
    public void ABoogerStaysOnItsBlockWhenThePlayerTouchesIt()
    {
        using (var game = AtLevel(7))
        {
            Booger booger = game.Find("Map/Monster/Booger").GetComponent<Booger>();
            MapLevelManager.Instance.CurLevel = 6;
            GamePlayManager.Instance.Init();
            // The player lands on it as it settles: it is still a floor crawler.
            Player.transform.position = booger.transform.position + new Vector3(0, 0.8f);
            Step(1f);
            Assert.Equal(1, booger.GetComponent<Rigidbody2D>().gravityScale);
            Player.transform.position = new Vector3(GameRunLevels.Column(3), -5.9f);
            // Round the left side onto the underside, heading right; then the player jumps into it.
            for (int i = 0; i < 15 * 60 && booger.transform.localScale.y != -1; i++) Engine.Step();
            float y = booger.transform.position.y;
            Player.transform.position = new Vector3(booger.transform.position.x + 0.5f, -5.9f);
            game.Do("button Jump", "wait 1");
            Assert.Equal(Vector3.right, booger.deltaMove);
            Assert.Equal(y, booger.transform.position.y, 2);
        }
    }
}
