/*
 * Checks what happens around a level's end: stars saved and shown on the map after a restart, the
 * next level opened, Next after a boss level leading to the next map, revival offers after a fall,
 * game over on the last cell, and the pause panel. Each test starts its own GameRun, reaches the
 * map screen and plays a level. ObscuredPrefs and PlayerPrefs hold the coins, settings and
 * progress that the tests read back.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultTests
{
    [Fact]
    public void CompletingALevelSavesItsStarsAndOpensTheNextLevelForGood()
    {
        using (var game = new GameRun())
        {
            game.ToMapScreen();
            game.PlayLevel(1);
            // Running to the star collects it before FinishLevel ends the level, so one star of
            // three lights.
            game.RunTo(game.Find("Map/Item/Star").transform.position.x);
            game.FinishLevel();
            Assert.True(game.Active("GamePlay/HUD/PanelComplete/Box/Stars/Star1"));
            Assert.False(game.Active("GamePlay/HUD/PanelComplete/Box/Stars/Star2"));

            game.Do("click GamePlay/HUD/PanelComplete/Box/BtnMap", "wait 1");
            // Restarting the game makes the map screen below read saved progress rather than live
            // state.
            game.Start();
            game.ToMapScreen();
            Assert.Equal("level_star_full", game.Find("MapLv/LevelMap/Levels2/Level1/star1").GetComponent<Image>().sprite.name);
            Assert.Equal("level_star_empty", game.Find("MapLv/LevelMap/Levels2/Level1/star2").GetComponent<Image>().sprite.name);
            // The level-2 node plays its open animation, showing that the completion unlocked it.
            Assert.Equal("level stage in", game.Find("MapLv/LevelMap/Levels2/Level2").GetComponent<SkeletonGraphic>().startingAnimation);

            game.PlayLevel(1);
            game.FinishLevel();
            // A replay without the star is finished, and Next loads level index 1 with the panel
            // closed and the player back at the 2.24 spawn.
            game.Do("click GamePlay/HUD/PanelComplete/Box/BtnNext", "wait 0.5");
            Assert.Equal(1, GamePlayManager.level);
            Assert.False(game.Active("GamePlay/HUD/PanelComplete"));
            Assert.Equal(3 * 0.64f + 0.32f, GameRunPlay.Player.transform.position.x, 2);
            // A replay with no star keeps the one saved before.
            Assert.Equal(1, MapLevelManager.Instance.MapLevelInfor.Maps[0].Levels[0].NumStars);
            Assert.Empty(game.Errors);
        }
    }

    [Fact]
    public void NextAfterAMapsBossLevelBuildsTheNextMapsFirstLevelOnce()
    {
        using (var game = new GameRun())
        {
            game.ToMapScreen();
            // Map index 0, level index 12 is the first map's boss level.
            game.PlayLevel(0, 12);
            // Ten hits (the G key) beat Boss1; a hit after its defeat completes the level no second time.
            for (int i = 0; i < 10; i++) game.Do("press G");
            game.Do("wait 3.5", "press G", "wait 3.5");
            // A single interstitial across the boss's defeat and the extra hit shows the level
            // completed once.
            Assert.Single(game.Log, l => l.StartsWith("AdMob interstitial shown"));
            // countEnemy is static, so its change across a build gives the number of enemies that
            // build counted.
            int before = GamePlayManager.countEnemy;
            game.Do("click GamePlay/HUD/PanelComplete/Box/BtnNext", "wait 0.5");
            Assert.Equal(1, MapLevelManager.Instance.CurMap);
            Assert.Equal(0, GamePlayManager.level);
            int built = GamePlayManager.countEnemy - before;
            // Each build of level 2-1 counts its enemies once.
            GamePlayManager.Instance.Init();
            // Rebuilding with Init must add the same number again, neither none nor double. For
            // example, before 5 and 12 after Next gives built 7; Init then reaches 19, and 19 - 5
            // - 7 = 7.
            Assert.Equal(GamePlayManager.countEnemy - before - built, built);
            Assert.Empty(game.Errors);
        }
    }

    [Fact]
    public void AfterACheckpointAFallOffersARevivalForCoinsOrAVideo()
    {
        using (var game = new GameRun())
        {
            game.ToMapScreen();
            game.PlayLevel(1);
            Vector3 checkpoint = game.Find("Map/Objects/CheckPoint").transform.position;
            game.RunTo(checkpoint.x);
            // The 250 coins are set after the checkpoint so the revival price can be read off the
            // balance.
            ObscuredPrefs.SetInt("coin", 250);
            game.FallIntoThePit();
            Assert.True(game.Active("GamePlay/HUD/PanelGameOver"));
            // Game over stops time.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(game.Active("GamePlay/HUD/PanelGameOver/Box/BtnRevive"));
            Assert.True(game.Active("GamePlay/HUD/PanelGameOver/Box/BtnVideo"));

            // Reviving for coins costs 100, taking 250 to 150. It restarts time, puts the player
            // back at the checkpoint and lights Cell3.
            game.Do("click GamePlay/HUD/PanelGameOver/Box/BtnRevive", "wait 0.5");
            Assert.Equal(150, ObscuredPrefs.GetInt("coin"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(checkpoint.x, GameRunPlay.Player.transform.position.x, 2);
            Assert.True(game.Active("GamePlay/HUD/UI/Cells/Cell3"));

            game.FallIntoThePit();
            // The video revival costs nothing: coins stay at 150, the player returns to the
            // checkpoint and the panel closes.
            game.Do("click GamePlay/HUD/PanelGameOver/Box/BtnVideo", "wait 0.5");
            Assert.Equal(150, ObscuredPrefs.GetInt("coin"));
            Assert.Equal(checkpoint.x, GameRunPlay.Player.transform.position.x, 2);
            Assert.False(game.Active("GamePlay/HUD/PanelGameOver"));

            // 150 coins are still more than 100, but exactly 100 are not.
            ObscuredPrefs.SetInt("coin", 100);
            game.FallIntoThePit();
            Assert.False(game.Active("GamePlay/HUD/PanelGameOver/Box/BtnRevive"));
            Assert.True(game.Active("GamePlay/HUD/PanelGameOver/Box/BtnVideo"));
        }
    }

    [Fact]
    public void WithoutACheckpointAFallOffersOnlyReplayAndMap()
    {
        using (var game = new GameRun())
        {
            game.ToMapScreen();
            game.PlayLevel(1);
            ObscuredPrefs.SetInt("coin", 500);
            // Even 500 coins do not help: without a checkpoint neither revival button shows.
            game.FallIntoThePit();
            Assert.True(game.Active("GamePlay/HUD/PanelGameOver"));
            Assert.False(game.Active("GamePlay/HUD/PanelGameOver/Box/BtnRevive"));
            Assert.False(game.Active("GamePlay/HUD/PanelGameOver/Box/BtnVideo"));
            // Replay restarts time and puts an active player back at the 2.24 spawn.
            game.Do("click GamePlay/HUD/PanelGameOver/Box/BtnReplay", "wait 0.5");
            Assert.Equal(1f, Time.timeScale);
            Assert.True(GameRunPlay.Player.gameObject.activeInHierarchy);
            Assert.Equal(3 * 0.64f + 0.32f, GameRunPlay.Player.transform.position.x, 2);
        }
    }

    [Fact]
    public void LosingTheLastCellEndsTheRun()
    {
        using (var game = new GameRun())
        {
            game.ToMapScreen();
            game.PlayLevel(1);
            // With one cell left, the player is placed 1.5 left of and 0.3 above the Redmush and
            // runs into it.
            GameRunPlay.Player.cells = 1;
            GameRunPlay.Player.transform.position = game.Find("Map/Monster/Redmush").transform.position + new Vector3(-1.5f, 0.3f);
            game.RunTo(game.Find("Map/Monster/Redmush").transform.position.x, 2f);
            game.Do("wait 2");
            Assert.True(game.Active("GamePlay/HUD/PanelGameOver"));
            Assert.False(game.Active("GamePlay/HUD/UI/Cells/Cell1"));
        }
    }

    [Fact]
    public void PauseStopsTimeSavesTheSlidersAndCancelResumes()
    {
        using (var game = new GameRun())
        {
            game.ToMapScreen();
            game.PlayLevel(1);
            game.Do("click GamePlay/HUD/UI/BtnPause", "wait 0.2");
            Assert.Equal(0f, Time.timeScale);
            Assert.False(game.Active("GamePlay/HUD/UI"));
            float x = GameRunPlay.Player.transform.position.x;
            int loops = 0;
            // The pause panel's Spine player counts completed loops. Two loops in 2.5 s of stopped
            // time show it keeps animating while gameplay does not.
            game.Find("GamePlay/HUD/PanelPause/Player").GetComponent<SkeletonAnimation>().AnimationState.Complete += (s, t, n) => loops++;
            // Horizontal input while paused must leave the player's x unchanged.
            game.Do("axis Horizontal 1", "wait 2.5", "axis Horizontal 0");
            Assert.Equal(x, GameRunPlay.Player.transform.position.x, 3);
            Assert.True(loops >= 2);

            // The pause slider sets the music volume and saves it under the music key.
            game.Do("slide GamePlay/HUD/PanelPause/SliderMusic 0.3");
            Assert.Equal(0.3f, ManagerSound.Instance.Backgound.volume, 3);
            Assert.Equal(0.3f, PlayerPrefs.GetFloat("music"), 3);
            game.Do("click GamePlay/HUD/PanelPause/BtnCancel", "wait 0.2");
            Assert.Equal(1f, Time.timeScale);
            Assert.True(game.Active("GamePlay/HUD/UI"));
            Assert.True(game.RunTo(x + 1f));
        }
    }
}
