using Spine.Unity;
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
            Assert.Equal("level stage in", game.Find("MapLv/LevelMap/Levels2/Level1").GetComponent<SkeletonGraphic>().startingAnimation);
            Assert.Equal("level hide", game.Find("MapLv/LevelMap/Levels2/Level2").GetComponent<SkeletonGraphic>().startingAnimation);
            game.Do("click MapLv/LevelMap/Levels2/Level2", "wait 0.5");
            Assert.True(game.Active("MapLv"));
            Assert.False(game.Active("GamePlay"));
            Assert.Empty(game.Errors);
        }
    }
}
