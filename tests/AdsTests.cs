using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class AdsTests
{
    [Fact]
    public void TheFirstStartDownloadsTheConfigAndTheMoreGamesIconsAndSavesThem()
    {
        using (var server = new ConfigServer())
        using (var game = new GameRun(configUrl: server.ConfigUrl))
        {
            game.Do("wait 0.5");
            Assert.Contains("API load thanh cong!", game.Log);
            Assert.Contains("UA-00000000-2", File.ReadAllText(Path.Combine(game.Data, "AppInfor.xml")));
            Assert.Contains("0000002", File.ReadAllText(Path.Combine(game.Data, "AdsInfor.xml")));
            Assert.Contains("Cave Jumper", File.ReadAllText(Path.Combine(game.Data, "MoreGame.xml")));
            var icon = new Texture2D(1, 1);
            icon.LoadImage(File.ReadAllBytes(Path.Combine(game.Data, "moreGameImage0.png")));
            Assert.Equal(128, icon.width);
            Assert.Contains(game.Log, l => l.StartsWith("GA: screen 'Start game' (tracking UA-00000000-2"));
            Assert.Contains(game.Log, l => l.StartsWith("OneSignal: StartInit appId=00000000-0000-0000-0000-000000000000"));
            Assert.Empty(game.Errors);
        }
    }

    [Fact]
    public void WithTheServerDownTheBundledConfigIsUsedAndWithinADayTheSavedOne()
    {
        using (var game = new GameRun())
        {
            game.Do("wait 0.5");
            Assert.Contains("API load failed!", game.Log);
            Assert.Contains("UA-00000000-1", File.ReadAllText(Path.Combine(game.Data, "AppInfor.xml")));
            game.Start();
            game.Do("wait 0.5");
            Assert.Contains("Load data from device", game.Log);
            Assert.Equal("UA-00000000-1", ManagerAds.Instance.AppInfor.Analytics);
            Assert.Empty(game.Errors);
        }
    }

    [Fact]
    public void AfterALevelTheInterstitialShowsAndLoadsAgain()
    {
        using (var game = new GameRun())
        {
            game.ToMapScreen();
            Assert.True(GoogleAds.Instance.IsFullReady());
            game.PlayLevel(1);
            game.FinishLevel();
            Assert.Contains(game.Log, l => l.StartsWith("AdMob interstitial shown"));
            Assert.False(game.Active("ManagerAds/OffineAds(Clone)/FullHorizontal"));
            game.Do("wait 0.5");
            Assert.True(GoogleAds.Instance.IsFullReady());
        }
    }

    [Fact]
    public void WithNoInterstitialTheOfflineFullAdShowsAnotherGame()
    {
        using (var game = new GameRun(setup: () => MobileAdsStandIn.AdsAvailable = false))
        {
            game.ToMapScreen();
            Assert.False(GoogleAds.Instance.IsFullReady());
            game.PlayLevel(1);
            game.FinishLevel();
            Assert.True(game.Active("ManagerAds/OffineAds(Clone)/FullHorizontal"));
            string name = game.Find("ManagerAds/OffineAds(Clone)/FullHorizontal/Name").GetComponent<UnityEngine.UI.Text>().text;
            Assert.Contains(name, new[] { "Space Runner", "Cave Jumper" });
            game.Do("click ManagerAds/OffineAds(Clone)/FullHorizontal/BtnInstall");
            Assert.Contains(game.Log, l => l.StartsWith("OpenURL: https://play.google.com/"));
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
            game.Do("click MapLv/BtnMoreGames", "wait 0.5");
            var items = Object.FindObjectOfType<MoreGame>().Moregames;
            Assert.All(items, i => Assert.True(i.enabled));
            Assert.NotEqual(items[0].Infor.GameName, items[1].Infor.GameName);
            game.Do("click ManagerAds/MoreGame(Clone)/Game1");
            Assert.Contains("OpenURL: " + items[0].Infor.GameLink, game.Log);
        }
    }
}
