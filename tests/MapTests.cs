/*
 * Tests the TMX map reader and level building. Every test holds a GameRun in a using block. The
 * first two tests give an inline three-by-two map to a new MapBase through Read, then check tile
 * indices, flips, turns, world positions and object properties. The other tests play real levels.
 * Some register changed level text under a level's resource name, and one points the run at a
 * temporary data folder. Those tests check tile recycling, one web per spider, culture-independent
 * number parsing, and file handles released after failed reads.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
    /// <summary>
    /// The map has two rows of three 32-pixel tiles. In the TMX format the top bits of each CSV gid
    /// carry the flip flags and 0 marks an empty cell. Object polygon points are pixels relative to
    /// the object's x and y.
    /// </summary>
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

    /// <summary>
    /// Registers the inline TMX as the text resource maptest, has a new MapBase load that name, and
    /// returns the Map it parsed.
    /// </summary>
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
            // Each pixel is 0.02 units, so a 32-pixel tile is 0.64, and y runs down into
            // negatives. Two rows give Bottom -1.28 and three columns give Right 1.92.
            Assert.Equal(-2 * 0.64f, map.Bottom, 3);
            Assert.Equal(3 * 0.64f, map.Right, 3);
            var tiles = map.Layers.Single(l => l.Name == "map").Items;
            // Empty cells are dropped: six cells minus the two zeros of the first row leave four
            // tiles.
            Assert.Equal(4, tiles.Count);
            // The index is the gid less firstgid, so gid 2 gives 1. The tile's centre is the
            // middle of column 1: 0.64 + 0.32 = 0.96 across and half a tile, -0.32, down.
            Assert.Equal(1, tiles[0].TileIndex);
            Assert.Equal(new Vector2(0.96f, -0.32f), tiles[0].TilePosition);
            // Horizontal flip; then horizontal and vertical; then diagonal and horizontal, a quarter turn.
            Assert.True(tiles[1].FlipX && !tiles[1].FlipY && tiles[1].Angle == Vector3.zero);
            Assert.Equal(0, tiles[2].TileIndex);
            Assert.True(tiles[2].FlipX && tiles[2].FlipY);
            Assert.Equal(2, tiles[3].TileIndex);
            Assert.True(!tiles[3].FlipX && !tiles[3].FlipY && tiles[3].Angle.z == -90f);

            // The Objects layer checks two more flag combinations: one comes out as a vertical
            // flip with a -90° turn, the other unflipped with a +90° turn.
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
            // Object x and y are scaled by 0.02 with y negated, so (64, 32) becomes (1.28, -0.64).
            Assert.Equal(new Vector2(1.28f, -0.64f), water.Position);
            // Polygon points stay relative to the object, so the third point (32, 16) becomes
            // (0.64, -0.32).
            Assert.Equal(new Vector2(0.64f, -0.32f), water.Points[2]);
            Assert.Equal("1", water.GetProperty<string>("Water"));
            // A property the object lacks yields null rather than an exception. An object without
            // a name attribute gets the empty string.
            Assert.Null(water.GetProperty<string>("Wall"));
            Assert.Equal("", water.Name);

            ObjectInfor box = items[1];
            Assert.Equal("box", box.Name);
            // An object with a size but no polygon gets its rectangle as four relative points,
            // clockwise from its origin: 32 by 64 pixels gives 0.64 wide and 1.28 down.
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
            // The active tile count after the first build is the baseline.
            int tiles = GamePlayManager.Instance.trnMap.GetComponentsInChildren<TileBase>().Length;
            Assert.True(tiles > 0);
            // Init builds the same level again. Equal counts with and without inactive children
            // mean the rebuild leaves no extra tiles under trnMap, whether shown or hidden.
            GamePlayManager.Instance.Init();
            Assert.Equal(tiles, GamePlayManager.Instance.trnMap.GetComponentsInChildren<TileBase>().Length);
            Assert.Equal(tiles, GamePlayManager.Instance.trnMap.GetComponentsInChildren<TileBase>(true).Length);
        }
    }

    [Fact]
    public void ALevelWithMoreSpidersThanBeforeGivesEachOneItsOwnWeb()
    {
        using (var game = new GameRun())
        {
            game.ToMapScreen();
            // Map index 0, level index 8 is level 1-9; the two-argument form counts from zero.
            game.PlayLevel(0, 8);
            game.Do("wait 2");
            // Level 3-1 as 1-9 with a second spider on a web path, which is a new copy.
            string tmx = Resources.Load<TextAsset>("level1-9").text.Replace("</map>", @"<objectgroup name='collEnemy'>
  <object id='5' x='400' y='80'><properties><property name='CollE' value='1'/></properties><polygon points='0,0 0,192'/></object>
 </objectgroup></map>");
            // The appended collEnemy polygon has two points, the kind the filter below takes as a
            // web path. Registering the text as level3-1 replaces that level's text.
            Resources.Register("level3-1", new TextAsset(tmx));
            // Init then builds map index 2, level index 0, which is the level 3-1 just registered.
            MapLevelManager.Instance.CurMap = 2;
            MapLevelManager.Instance.CurLevel = 0;
            GamePlayManager.Instance.Init();
            game.Do("wait 2");
            // Only spiders whose path has exactly two points are kept. Two distinct, active webs
            // mean the second spider got its own copy instead of sharing the first.
            var webs = GamePlayManager.Instance.trnMonster.GetComponentsInChildren<Spidey>().Where(s => s.points.Length == 2).Select(s => s.trnWeb).ToList();
            Assert.Equal(2, webs.Distinct().Count());
            Assert.All(webs, w => Assert.True(w.gameObject.activeInHierarchy));
            Assert.Empty(game.Errors);
        }
    }

    [Fact]
    public void AStompersDelayReadsTheSameWithACommaDecimalCulture()
    {
        using (var game = new GameRun())
        {
            game.ToMapScreen();
            CultureInfo culture = CultureInfo.CurrentCulture;
            // German formatting uses a comma as the decimal separator. It is set only while the
            // level is built, and the finally block restores it even if the build throws, so later
            // tests keep their culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                game.PlayLevel(1, 7);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // Level 2-8's stomper waits its Delay of 0.5 s, then holds 2.4 s before it drops 2.8 over 0.7 s.
            Transform stomper = GamePlayManager.Instance.trnCollObjects.GetComponentInChildren<MayDapDoc>().transform;
            float top = stomper.position.y;
            // The drop starts at 0.5 + 2.4 = 2.9 s, so at 3.3 s the stomper is 0.4 s into its 0.7
            // s fall and must be more than 1 below its start.
            game.Do("wait 3.3");
            Assert.True(stomper.position.y < top - 1f, stomper.position.y + " from " + top);
            Assert.Empty(game.Errors);
        }
    }

    [Fact]
    public void ACorruptAdsConfigOrSaveIsClosedAfterTheFailedRead()
    {
        // A fresh folder per run, named by a GUID, keeps runs from seeing each other's files.
        string data = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        // A truncated XML document and text that is not a save make both reads fail.
        File.WriteAllText(Path.Combine(data, "AppInfor.xml"), "<AppInfor>");
        File.WriteAllText(Path.Combine(data, "MapLevel.sk"), "not a save");
        // The ads config saved an hour ago is read from the device at start, the map save on the map screen.
        using (var game = new GameRun(data, setup: () => PlayerPrefs.SetString("DateTimeAffer", System.DateTime.Now.AddHours(-1).ToString("o"))))
        {
            // Starting the game reads the ads config and logs that failure as the only error so
            // far.
            Assert.Single(game.Errors);
            // Opening with FileShare.None throws while any other handle to the file is open, so
            // reaching the next line proves the failed read released it.
            using (File.Open(Path.Combine(data, "AppInfor.xml"), FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            // Waiting and tapping moves on to the map screen, whose failed save read adds the
            // second error; the same check then applies to that file.
            game.Do("wait 2", "tap");
            Assert.Equal(2, game.Errors.Count);
            using (File.Open(Path.Combine(data, "MapLevel.sk"), FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
        }
    }
}
