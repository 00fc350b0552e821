/*
 * Checks how the game gets its remote config and shows its ads. Each test drives one GameRun
 * through its commands, then reads what it logged and the files it wrote to its data folder. A
 * test that builds a ConfigServer passes that server's address, so the config and more-games files
 * are served from this machine and may be edited on the way. Without a server, the run points at a
 * closed port and the load fails. Restarts go through game.Start on the same data folder, which is
 * how the saved config and its date stamp are read back.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class AdsTests
{
    [Fact]
    public void TheFirstStartDownloadsTheConfigAndTheMoreGamesIconsAndSavesThem()
    {
        // The server is declared first, so the nested usings dispose the game before it and the
        // server stays up for the whole run.
        using (var server = new ConfigServer())
        using (var game = new GameRun(configUrl: server.ConfigUrl))
        {
            // Half a second of game time lets the download and the writing of its files finish
            // before they are read.
            game.Do("wait 0.5");
            Assert.Contains("API load thanh cong!", game.Log);
            // The served config's tracking id ends in -2 and the bundled one's in -1, so this
            // shows which config was saved.
            Assert.Contains("UA-00000000-2", File.ReadAllText(Path.Combine(game.Data, "AppInfor.xml")));
            Assert.Contains("0000002", File.ReadAllText(Path.Combine(game.Data, "AdsInfor.xml")));
            Assert.Contains("Cave Jumper", File.ReadAllText(Path.Combine(game.Data, "MoreGame.xml")));
            // Decoding the saved icon with LoadImage and finding it 128 pixels wide shows that
            // real image bytes were written, not an empty or error reply.
            var icon = new Texture2D(1, 1);
            icon.LoadImage(File.ReadAllBytes(Path.Combine(game.Data, "moreGameImage0.png")));
            Assert.Equal(128, icon.width);
            // Both services' start lines carry values from the served config, so they were set up
            // after the download.
            Assert.Contains(game.Log, l => l.StartsWith("GA: screen 'Start game' (tracking UA-00000000-2"));
            Assert.Contains(game.Log, l => l.StartsWith("OneSignal: StartInit appId=00000000-0000-0000-0000-000000000000"));
            Assert.Empty(game.Errors);
        }
    }

    [Fact]
    public void WithTheServerDownTheBundledConfigIsUsedAndWithinADayTheSavedOne()
    {
        // With no ConfigServer the config address is a closed local port, so the download fails.
        using (var game = new GameRun())
        {
            TheBundledConfigIsSavedAndReadAgainAfterARestart(game);
        }
    }

    /// <summary>
    /// The config failed to load: the bundled one is used and saved, and a restart within the day reads it
    /// from the device without errors.
    /// </summary>
    static void TheBundledConfigIsSavedAndReadAgainAfterARestart(GameRun game)
    {
        game.Do("wait 0.5");
        Assert.Contains("API load failed!", game.Log);
        Assert.Contains("UA-00000000-1", File.ReadAllText(Path.Combine(game.Data, "AppInfor.xml")));
        // Ads are still set up with the bundled config.
        Assert.NotNull(GoogleAds.Instance);
        // The restart uses the closed-port address again, so the config can only come from the
        // copy saved on the device within the day.
        game.Start();
        game.Do("wait 0.5");
        Assert.Contains("Load data from device", game.Log);
        // The manager's in-memory AppInfor holds the bundled id too, not just the file.
        Assert.Equal("UA-00000000-1", ManagerAds.Instance.AppInfor.Analytics);
        Assert.Empty(game.Errors);
    }

    [Fact]
    public void AfterALevelTheInterstitialShowsAndLoadsAgain()
    {
        using (var game = new GameRun())
        {
            game.ToMapScreen();
            // By the time the map screen is reached, an interstitial has loaded.
            Assert.True(GoogleAds.Instance.IsFullReady());
            game.PlayLevel(1);
            game.FinishLevel();
            Assert.Contains(game.Log, l => l.StartsWith("AdMob interstitial shown"));
            // The interstitial took the level-end slot, so the offline full ad stays hidden.
            Assert.False(game.Active("ManagerAds/OffineAds(Clone)/FullHorizontal"));
            game.Do("wait 0.5");
            // Another interstitial is requested after one is shown, and half a second later it is
            // ready for the next level end.
            Assert.True(GoogleAds.Instance.IsFullReady());
        }
    }

    [Fact]
    public void WithNoInterstitialTheOfflineFullAdShowsAnotherGame()
    {
        // The setup runs after the scene is built and before its first wait, so no interstitial is
        // ever loaded in this run.
        using (var game = new GameRun(setup: () => MobileAdsStandIn.AdsAvailable = false))
        {
            game.ToMapScreen();
            Assert.False(GoogleAds.Instance.IsFullReady());
            game.PlayLevel(1);
            game.FinishLevel();
            // With none ready, the level end opens the offline panel, which advertises a game from
            // the more-games list instead.
            Assert.True(game.Active("ManagerAds/OffineAds(Clone)/FullHorizontal"));
            string name = game.Find("ManagerAds/OffineAds(Clone)/FullHorizontal/Name").GetComponent<UnityEngine.UI.Text>().text;
            // Either of the two listed games passes.
            Assert.Contains(name, new[] { "Space Runner", "Cave Jumper" });
            game.Do("click ManagerAds/OffineAds(Clone)/FullHorizontal/BtnInstall");
            Assert.Contains(game.Log, l => l.StartsWith("OpenURL: https://play.google.com/"));
            // The wait lets the panel finish hiding before it is checked.
            game.Do("click ManagerAds/OffineAds(Clone)/FullHorizontal/BtnClose", "wait 0.5");
            Assert.False(game.Active("ManagerAds/OffineAds(Clone)/FullHorizontal"));
        }
    }

    [Fact]
    public void TheMoreGamesItemsShowTwoGamesThatOpenTheirLinks()
    {
        using (var game = new GameRun())
        {
            game.ToMapScreen();
            // Half a second lets the more-games panel open and fill its items.
            game.Do("click MapLv/BtnMoreGames", "wait 0.5");
            var items = Object.FindObjectOfType<MoreGame>().Moregames;
            Assert.All(items, i => Assert.True(i.enabled));
            Assert.NotEqual(items[0].Infor.GameName, items[1].Infor.GameName);
            // Game1 is the first slot, so its click must open the link of items[0].
            game.Do("click ManagerAds/MoreGame(Clone)/Game1");
            Assert.Contains("OpenURL: " + items[0].Infor.GameLink, game.Log);
        }
    }

    [Fact]
    public void AConfigReplyThatIsNotXmlFallsBackToTheBundledConfig()
    {
        // Every XML file the server sends is replaced by plain text, so a reply arrives but cannot
        // be parsed, and the game must treat it as a failed download.
        using (var server = new ConfigServer(xml => "Service unavailable"))
        using (var game = new GameRun(configUrl: server.ConfigUrl))
        {
            TheBundledConfigIsSavedAndReadAgainAfterARestart(game);
        }
    }

    [Fact]
    public void TheConfigDateIsReadAfterTheRegionChangesAndAsEarlierVersionsWroteIt()
    {
        // A region whose dates name the months in another language, as a device's own would.
        var region = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        // A .NET culture needs thirteen month names, the last one empty. The genitive names get
        // the same array, so day-month dates use these names too.
        region.DateTimeFormat.MonthNames = region.DateTimeFormat.MonthGenitiveNames = new[] { "tammikuu", "helmikuu",
            "maaliskuu", "huhtikuu", "toukokuu", "kesakuu", "heinakuu", "elokuu", "syyskuu", "lokakuu", "marraskuu", "joulukuu", "" };
        // With this pattern the month is spelled out, so a date written in this culture does not
        // parse in the invariant one.
        region.DateTimeFormat.ShortDatePattern = "d MMMM yyyy";
        // The culture is restored in the finally block, so later tests, which run one at a time,
        // start with the culture they expect.
        CultureInfo before = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = region;
            using (var game = new GameRun())
            {
                // The first start runs in the region culture and saves the config with its date
                // stamp.
                game.Do("wait 0.5");
                // The restart runs in the invariant culture. Finding the saved config still fresh
                // shows that the stamp the game wrote does not depend on the culture.
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                game.Start();
                game.Do("wait 0.5");
                Assert.Contains("Load data from device", game.Log);

                // Stamps in the device's culture, as earlier versions stored them: read in the same
                // culture, and counted as expired after the region changed.
                PlayerPrefs.SetString("DateTimeAffer", System.DateTime.Now.AddHours(-1).ToString());
                // The log is cleared so only this restart's messages count; the previous start
                // already logged the same line.
                game.Log.Clear();
                game.Start();
                game.Do("wait 0.5");
                Assert.Contains("Load data from device", game.Log);
                PlayerPrefs.SetString("DateTimeAffer", System.DateTime.Now.AddHours(-1).ToString(region));
                game.Log.Clear();
                game.Start();
                game.Do("wait 0.5");
                // The stamp is the same age but in another culture, so the game downloads again
                // instead of stopping with errors.
                Assert.Contains("update API data", game.Log);
                Assert.Empty(game.Errors);
            }
        }
        finally { CultureInfo.CurrentCulture = before; }
    }

    [Fact]
    public void AMoreGamesListWithOneUsableGameShowsItInOneSlot()
    {
        // The regex drops the images element that names cavejumper, so that game is left out and
        // Mores keeps one entry.
        using (var server = new ConfigServer(xml => Regex.Replace(xml, "<images>[^<]*cavejumper[^<]*</images>", "")))
        using (var game = new GameRun(configUrl: server.ConfigUrl))
        {
            game.ToMapScreen();
            Assert.Single(ManagerAds.Instance.Mores);
            // The click runs on another thread with 20 seconds allowed, so a click that never
            // returns fails the test instead of hanging it.
            Assert.True(Task.Run(() => game.Do("click MapLv/BtnMoreGames", "wait 0.5")).Wait(System.TimeSpan.FromSeconds(20)));
            var items = Object.FindObjectOfType<MoreGame>().Moregames;
            Assert.True(items[0].enabled);
            // The second slot has no game and stays disabled.
            Assert.False(items[1].enabled);
            Assert.Equal("Space Runner", items[0].Infor.GameName);
            Assert.Empty(game.Errors);
        }
    }
}
