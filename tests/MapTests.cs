using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
    const string Tmx = @"<map width='3' height='2' tilewidth='32' tileheight='32'>
 <tileset firstgid='1' name='tileset'><image source='tileset.png'/></tileset>
 <layer name='map' width='3' height='2'><data encoding='csv'>
0,2,0,
2147483650,3221225473,2684354563
</data></layer>
 <layer name='Objects' width='3' height='2'><data encoding='csv'>
536870982,1610612806,0,
0,0,0
</data></layer>
 <objectgroup name='colider'>
  <object id='1' x='64' y='32'><properties><property name='Water' value='1'/></properties><polygon points='0,0 32,0 32,16'/></object>
  <object id='2' name='box' x='16' y='0' width='32' height='64'/>
 </objectgroup>
</map>";

    static Map Read(GameRun game)
    {
        Resources.Register("maptest", new TextAsset(Tmx));
        MapBase map = new GameObject("MapTest").AddComponent<MapBase>();
        map.CreateMap("maptest");
        return map.Map;
    }

    [Fact]
    public void TilesComeWithTheirIndexCentreAndFlips()
    {
        using (var game = new GameRun())
        {
            Map map = Read(game);
            Assert.Equal(3, map.Width);
            Assert.Equal(-2 * 0.64f, map.Bottom, 3);
            Assert.Equal(3 * 0.64f, map.Right, 3);
            var tiles = map.Layers.Single(l => l.Name == "map").Items;
            Assert.Equal(4, tiles.Count);
            Assert.Equal(1, tiles[0].TileIndex);
            Assert.Equal(new Vector2(0.96f, -0.32f), tiles[0].TilePosition);
            // Horizontal flip; then horizontal and vertical; then diagonal and horizontal, a quarter turn.
            Assert.True(tiles[1].FlipX && !tiles[1].FlipY && tiles[1].Angle == Vector3.zero);
            Assert.Equal(0, tiles[2].TileIndex);
            Assert.True(tiles[2].FlipX && tiles[2].FlipY);
            Assert.Equal(2, tiles[3].TileIndex);
            Assert.True(!tiles[3].FlipX && !tiles[3].FlipY && tiles[3].Angle.z == -90f);

            var objects = map.Layers.Single(l => l.Name == "Objects").Items;
            Assert.Equal(69, objects[0].TileIndex);
            Assert.True(objects[0].FlipY && !objects[0].FlipX && objects[0].Angle.z == -90f);
            Assert.True(!objects[1].FlipX && !objects[1].FlipY && objects[1].Angle.z == 90f);
        }
    }

    [Fact]
    public void ObjectsHaveWorldPositionsRelativePointsAndPropertiesThatMayBeAbsent()
    {
        using (var game = new GameRun())
        {
            var items = Read(game).Objects.Single(g => g.Name == "colider").Items;
            ObjectInfor water = items[0];
            Assert.Equal(new Vector2(1.28f, -0.64f), water.Position);
            Assert.Equal(new Vector2(0.64f, -0.32f), water.Points[2]);
            Assert.Equal("1", water.GetProperty<string>("Water"));
            Assert.Null(water.GetProperty<string>("Wall"));
            Assert.Equal("", water.Name);

            ObjectInfor box = items[1];
            Assert.Equal("box", box.Name);
            Assert.Equal(new[] { Vector2.zero, new Vector2(0.64f, 0), new Vector2(0.64f, -1.28f), new Vector2(0, -1.28f) }, box.Points);
        }
    }

    [Fact]
    public void EachNewMapRecyclesTheTilesOfThePreviousOne()
    {
        using (var game = new GameRun())
        {
            game.ToMapScreen();
            game.PlayLevel(1);
            int tiles = GamePlayManager.Instance.trnMap.GetComponentsInChildren<TileBase>().Length;
            Assert.True(tiles > 0);
            GamePlayManager.Instance.Init();
            Assert.Equal(tiles, GamePlayManager.Instance.trnMap.GetComponentsInChildren<TileBase>().Length);
            Assert.Equal(tiles, GamePlayManager.Instance.trnMap.GetComponentsInChildren<TileBase>(true).Length);
        }
    }
}
