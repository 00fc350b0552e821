/*
 * Plays levels through GameRun and checks movement, pickups, checkpoints, water, hidden areas,
 * chase levels, the cannon and immortality. AtLevel unlocks a first-map level and starts it,
 * returning a running game that the caller disposes. Other tests start levels by map and
 * zero-based level index instead. Tests drive input through Do commands, move the player by
 * setting its transform, and call Engine.Step directly where a frame-by-frame check is needed.
 */
using UnityEngine;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Levels is zero-based while the level argument counts from one, so level 4 opens Levels[3].
    /// Opening it first lets a locked level be played.
    /// </summary>
    static GameRun AtLevel(int level)
    {
        var game = new GameRun();
        game.ToMapScreen();
        MapLevelManager.Instance.MapLevelInfor.Maps[0].Levels[level - 1].IsOpen = true;
        game.PlayLevel(level);
        return game;
    }

    [Fact]
    public void LevelOneThePlayerRunsAlongTheGroundAndACoinCounts()
    {
        using (var game = AtLevel(1))
        {
            var player = GameRunPlay.Player.transform;
            Assert.True(game.Active("GamePlay"));
            // The player starts at the centre of column 3: 3 × 0.64 + 0.32 = 2.24.
            Assert.Equal(3 * 0.64f + 0.32f, player.position.x, 2);
            Assert.Equal("0", game.Find("GamePlay/HUD/UI/Coin").GetComponent<UnityEngine.UI.Text>().text);
            GameObject firstCoin = game.Find("Map/Item/Coin");
            float y = player.position.y;
            // RunTo reports whether the player reached that x. The height unchanged to one decimal
            // shows the run stayed on the ground.
            Assert.True(game.RunTo(firstCoin.transform.position.x));
            Assert.Equal(y, player.position.y, 1);
            // A picked-up coin is deactivated rather than destroyed, and the HUD count moves off
            // 0.
            Assert.False(firstCoin.activeSelf);
            Assert.NotEqual("0", game.Find("GamePlay/HUD/UI/Coin").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Empty(game.Errors);
        }
    }

    [Fact]
    public void JumpLandsAgainAndFireThrowsTheWeaponOnlyWithAmmo()
    {
        using (var game = AtLevel(1))
        {
            var player = GameRunPlay.Player;
            float ground = player.transform.position.y;
            game.Do("button Jump", "wait 0.3");
            // 0.3 s after the jump the player is more than a unit up. 1.5 s later it is back at
            // ground height and grounded.
            Assert.True(player.transform.position.y > ground + 1f);
            game.Do("wait 1.5");
            Assert.Equal(ground, player.transform.position.y, 1);
            Assert.True(player.isGrounded);

            // Fire with no ammo must spawn no Wepon.
            game.Do("button Fire1", "wait 0.1");
            Assert.Null(UnityEngine.Object.FindObjectOfType<Wepon>());
            game.RunTo(game.Find("Map/Item/WeaponItem").transform.position.x);
            Assert.Equal("1", game.Find("GamePlay/HUD/UI/Weapon").GetComponent<UnityEngine.UI.Text>().text);
            // Firing after the pickup uses its single round, so the count drops from 1 to 0, and
            // the weapon travels over a unit right within 0.3 s.
            game.Do("wait 0.5", "button Fire1", "wait 0.1");
            Wepon thrown = UnityEngine.Object.FindObjectOfType<Wepon>();
            Assert.NotNull(thrown);
            Assert.Equal("0", game.Find("GamePlay/HUD/UI/Weapon").GetComponent<UnityEngine.UI.Text>().text);
            float x = thrown.transform.position.x;
            game.Do("wait 0.3");
            Assert.True(thrown.transform.position.x > x + 1f);
        }
    }

    [Fact]
    public void TheCheckpointBecomesTheRespawnPointAndTheFinishCompletesTheLevel()
    {
        using (var game = AtLevel(1))
        {
            var player = GameRunPlay.Player;
            Vector3 checkpoint = game.Find("Map/Objects/CheckPoint").transform.position;
            // Before any checkpoint is reached, the respawn point is the spawn position.
            Assert.Equal(player.posInit, (Vector3)player.checkPoint);
            game.RunTo(checkpoint.x);
            Assert.True(player.isCheck);
            Assert.Equal(checkpoint.x, player.checkPoint.x, 2);

            // Teleporting two units short of the Target skips the rest of the level. Half a unit
            // short, control is taken away, and the complete panel shows within 2.5 s.
            player.transform.position = game.Find("Map/Objects/Target").transform.position - new Vector3(2, 0);
            game.RunTo(game.Find("Map/Objects/Target").transform.position.x - 0.5f);
            Assert.False(player.controllerActive);
            game.Do("wait 2.5");
            Assert.True(game.Active("GamePlay/HUD/PanelComplete"));
        }
    }

    [Fact]
    public void WaterMakesThePlayerSwimAndAHiddenAreaFadesTheHiddenLayer()
    {
        using (var game = AtLevel(1))
        {
            var player = GameRunPlay.Player;
            // At floor height -5.9 in level 1, swimming turns on by x 33 and off again by x 38.
            player.transform.position = new Vector3(31f, -5.9f);
            game.RunTo(33f);
            Assert.True(player.isSwimming);
            game.RunTo(38f);
            Assert.False(player.isSwimming);

            // The hidden layer's shared material starts fully opaque.
            Material hidden = GamePlayManager.Instance.HiddenMaterial;
            Assert.Equal(1f, hidden.color.a, 2);
            // Standing at x 43.5 inside the hidden area sets IsOnWall and fades the layer below
            // 0.35 alpha within 0.5 s. The show command then reports an alpha value.
            player.transform.position = new Vector3(43.5f, -5.9f);
            game.Do("wait 0.5");
            Assert.True(GamePlayManager.Instance.IsOnWall);
            Assert.True(hidden.color.a < 0.35f);
            Assert.Contains("alpha=", game.Do("show Map/hiden"));
            // Leaving at x 47 clears IsOnWall and brings alpha back above 0.9 within 0.5 s. Half a
            // second later show no longer lists an alpha.
            player.transform.position = new Vector3(47f, -5.9f);
            game.Do("wait 0.5");
            Assert.False(GamePlayManager.Instance.IsOnWall);
            Assert.True(hidden.color.a > 0.9f);
            game.Do("wait 0.5");
            Assert.DoesNotContain("alpha=", game.Do("show Map/hiden"));
        }
    }

    [Fact]
    public void OnAChaseLevelTheDpadHidesAndThePursuerFollowsAStoppedPlayer()
    {
        using (var game = AtLevel(4))
        {
            // Level 4 is a chase level: the left button is hidden, Duoi is shown and the player
            // runs on its own.
            Assert.False(game.Active("GamePlay/HUD/UI/Controls/Left"));
            Assert.True(game.Active("Map/Duoi"));
            Assert.True(GameRunPlay.Player.autoRun);
            float x = ChasedCs.Ins.transform.position.x;
            // The pursuer starts at x -3.
            Assert.Equal(-3f, x, 2);
            Vector3 stuck = GameRunPlay.Player.transform.position;
            // Resetting the position before each of 60 steps holds the auto-running player in
            // place, so the pursuer must close in by itself.
            for (int i = 0; i < 60; i++)
            {
                GameRunPlay.Player.transform.position = stuck;
                Engine.Step();
            }
            Assert.True(ChasedCs.Ins.isChased);
            Assert.True(ChasedCs.Ins.transform.position.x > x + 0.5f);

            // After leaving through the pause menu, an ordinary level 2 shows the left button
            // again and hides Duoi, so the chase settings do not carry over.
            GameRunPlay.Player.gameObject.SetActive(false);
            game.Do("click GamePlay/HUD/UI/BtnPause", "wait 0.2", "click GamePlay/HUD/PanelPause/BtnMap", "wait 0.5");
            MapLevelManager.Instance.MapLevelInfor.Maps[0].Levels[1].IsOpen = true;
            game.PlayLevel(2);
            Assert.True(game.Active("GamePlay/HUD/UI/Controls/Left"));
            Assert.False(game.Active("Map/Duoi"));
        }
    }

    [Fact]
    public void TheCannonLaunchesThePlayerOnceWhoLandsUpright()
    {
        using (var game = new GameRun())
        {
            game.ToMapScreen();
            // Map index 1, level index 3 is level 2-4, counting from zero.
            game.PlayLevel(1, 3);
            var player = GameRunPlay.Player;
            var body = player.GetComponent<Rigidbody2D>();
            // Past the spring, into the cannon, its barrel turned to the left.
            player.transform.position = new Vector3(GameRunLevels.Column(14), -5.9f);
            game.RunTo(GameRunLevels.Column(16));
            // A brief press to the left turns the barrel and must leave the cannon activated.
            game.Do("wait 0.3", "axis Horizontal -1", "wait 0.3", "axis Horizontal 0");
            Assert.True(Object.FindObjectOfType<GunPlayer>().isActivate);
            // A second press within the 0.4 s squash.
            game.Do("button Fire1", "wait 0.1", "button Fire1");
            // A launch is a step where upward speed passes 10 and has risen by more than 1 since
            // the step before. Over 150 steps the two presses must produce exactly one launch.
            int launches = 0;
            for (int i = 0; i < 150; i++)
            {
                float vy = body.velocity.y;
                Engine.Step();
                if (body.velocity.y > 10f && body.velocity.y > vy + 1f) launches++;
            }
            Assert.Equal(1, launches);
            Assert.True(player.isGrounded);
            // Landing upright means no rotation remains, and a successful RunTo afterward shows
            // control is back.
            Assert.True(player.transform.rotation == Quaternion.identity);
            Assert.True(game.RunTo(player.transform.position.x + 1f));
        }
    }

    [Fact]
    public void ImmortalityTakenWhileHurtOutlastsTheRecovery()
    {
        using (var game = new GameRun())
        {
            game.ToMapScreen();
            // Map index 1, level index 8 is level 2-9.
            game.PlayLevel(1, 8);
            var player = GameRunPlay.Player;
            // A boss's hit; level 2-9's immortality lies a few steps ahead.
            player.BossHit(player.gameObject);
            // Running to column 9 picks up the immortality while the player is still hurt.
            Assert.True(game.RunTo(GameRunLevels.Column(9)));
            Assert.True(player.imMortal);
            // After 2 s the hurt state is over, but the layer stays PlayerInjured while immortal.
            // 3 s later immortality ends and the layer returns to CheckGround.
            game.Do("wait 2");
            Assert.False(player.injUred);
            Assert.Equal(LayerMask.NameToLayer("PlayerInjured"), player.gameObject.layer);
            game.Do("wait 3");
            Assert.False(player.imMortal);
            Assert.Equal(LayerMask.NameToLayer("CheckGround"), player.gameObject.layer);
        }
    }
}
