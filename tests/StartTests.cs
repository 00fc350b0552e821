/*
 * Checks the start flow from the home screen to the level map. Each test opens a GameRun in a
 * using block so it is disposed at the end, drives it with scripted steps such as taps, clicks and
 * waits, and then asserts which screen paths are active. The intro-story tests read the saved
 * "intro" flag through ObscuredPrefs, and one test calls Start again on the same run to check a
 * second start. The paging test sets MapLevelManager state directly instead of playing levels to
 * open maps.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Spine.Unity;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void HomeThenATapShowsTheMapScreenWithLevelOneOpenAndLevelTwoLocked()
    {
        using (var game = new GameRun())
        {
            Assert.True(game.Active("Home"));
            Assert.False(game.Active("MapLv"));
            game.ToMapScreen();

            Assert.True(game.Active("MapLv"));
            Assert.False(game.Active("Home"));
            // Level buttons are told apart by the SkeletonGraphic starting animation: the first
            // level gets "level stage in" and the second gets "level hide".
            Assert.Equal("level stage in", game.Find("MapLv/LevelMap/Levels2/Level1").GetComponent<SkeletonGraphic>().startingAnimation);
            Assert.Equal("level hide", game.Find("MapLv/LevelMap/Levels2/Level2").GetComponent<SkeletonGraphic>().startingAnimation);
            // A click on the hidden second level, with half a second to react, must neither leave
            // the map nor open GamePlay.
            game.Do("click MapLv/LevelMap/Levels2/Level2", "wait 0.5");
            Assert.True(game.Active("MapLv"));
            Assert.False(game.Active("GamePlay"));
            Assert.Empty(game.Errors);
        }
    }

    [Fact]
    public void HomeIgnoresTapsUntilItsIntroAnimationEnds()
    {
        using (var game = new GameRun())
        {
            // A tap only 0.2 seconds after start comes before the intro animation ends, so Home
            // stays up.
            game.Do("tap", "wait 0.2");
            Assert.True(game.Active("Home"));
            // After 1.7 seconds in all, the same tap is accepted.
            game.Do("wait 1.5", "tap");
            Assert.True(game.Active("MapLv"));
        }
    }

    [Fact]
    public void TheIntroStoryShowsOnTheFirstStartOnlyAndTapsPageThroughIt()
    {
        using (var game = new GameRun())
        {
            game.Do("wait 2", "tap", "wait 0.5");
            Assert.True(game.Active("MapLv/Intro"));
            int taps = 0;
            while (!ObscuredPrefs.GetBool("intro") && taps++ < 8) game.Do("wait 1.2", "tap");
            // The flag must be saved by the fourth tap at the latest, while the intro itself stays
            // open until its final page times out.
            Assert.True(taps <= 4);
            Assert.True(game.Active("MapLv/Intro"));
            game.Do("wait 3.5");
            Assert.False(game.Active("MapLv/Intro"));

            // A second start on the same run sees the saved flag, so the tap goes straight to the
            // map with no intro.
            game.Start();
            game.Do("wait 2", "tap", "wait 0.5");
            Assert.True(game.Active("MapLv"));
            Assert.False(game.Active("MapLv/Intro"));
        }
    }

    [Fact]
    public void TheIntroStoryWatchedToItsEndClosesByItselfAndIsSaved()
    {
        using (var game = new GameRun())
        {
            game.Do("wait 2", "tap", "wait 0.5");
            Assert.True(game.Active("MapLv/Intro"));
            game.Do("wait 20");
            Assert.False(game.Active("MapLv/Intro"));
            Assert.True(ObscuredPrefs.GetBool("intro"));
        }
    }

    [Fact]
    public void NextAndPrevShowTheMapsThatAreOpen()
    {
        using (var game = new GameRun())
        {
            game.ToMapScreen();
            Assert.False(game.Active("MapLv/LevelMap/BtnNext"));
            Assert.False(game.Active("MapLv/LevelMap/BtnPrev"));

            // MaxMap 3 with CurMap 0 opens maps 0 to 3, so Next must appear.
            MapLevelManager.Instance.MapLevelInfor.MaxMap = 3;
            MapLevelManager.Instance.CurMap = 0;
            Assert.True(game.Active("MapLv/LevelMap/BtnNext"));
            game.Do("click MapLv/LevelMap/BtnNext", "wait 1");
            Assert.Equal(1, MapLevelManager.Instance.CurMap);
            Assert.Equal("Acid Desert", game.Find("MapLv/LevelMap/MapTitle").GetComponent<Text>().text);
            Assert.True(game.Active("MapLv/LevelMap/BtnPrev"));
            // On map 1 the first level is hidden, unlike on map 0.
            Assert.Equal("level hide", game.Find("MapLv/LevelMap/Levels2/Level1").GetComponent<SkeletonGraphic>().startingAnimation);

            // The fourth map is shown locked: no level buttons, and no Next after it.
            game.Do("click MapLv/LevelMap/BtnNext", "wait 0.5", "click MapLv/LevelMap/BtnNext", "wait 0.5");
            Assert.Equal(3, MapLevelManager.Instance.CurMap);
            Assert.False(game.Active("MapLv/LevelMap/Levels2/Level1"));
            Assert.False(game.Active("MapLv/LevelMap/BtnNext"));
            // Going back one map brings the level buttons back.
            game.Do("click MapLv/LevelMap/BtnPrev", "wait 1");
            Assert.Equal(2, MapLevelManager.Instance.CurMap);
            Assert.True(game.Active("MapLv/LevelMap/Levels2/Level1"));
        }
    }
}
