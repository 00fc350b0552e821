/*
 * Drives the map screen's shop, settings, store, Facebook backup and quest panels through GameRun
 * and checks the saved results in ObscuredPrefs and PlayerPrefs. AtMapScreen starts a game at the
 * map with a chosen coin balance, and Buy walks the shop to one item's Buy button. Tests then
 * check coins, ownership flags, the equipped weapon, ad state, backup contents from
 * GameBackupServer, and quest rows, some of them across a restart.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Coins are set once the map screen is up; the caller disposes the returned game.
    /// </summary>
    static GameRun AtMapScreen(int coins)
    {
        var game = new GameRun();
        game.ToMapScreen();
        ObscuredPrefs.SetInt("coin", coins);
        return game;
    }

    /// <summary>
    /// Opens the shop, chooses an item of a tab ("Weapons/Weapon1", "Outfits/Outfit1") and presses Buy.
    /// </summary>
    static void Buy(GameRun game, string item)
    {
        game.Do("click MapLv/UI/BtnShop", "wait 0.6");
        // Weapon items are reached without a tab click, while outfits need the Outfits tab first.
        if (item.StartsWith("Outfits")) game.Do("click MapLv/PanelShop/BtnOutfits", "wait 0.2");
        game.Do("click MapLv/PanelShop/" + item, "wait 0.5", "click MapLv/PanelShop/PopupShop/Box/BtnBuy", "wait 0.5");
    }

    [Fact]
    public void TheSettingsSlidersChangeTheVolumesAndKeepThemAfterARestart()
    {
        using (var game = AtMapScreen(0))
        {
            game.Do("click MapLv/UI/BtnSetting", "wait 0.6");
            Assert.True(game.Active("MapLv/PanelSetting"));
            // Music and sound get different values, so a swapped or shared value would fail the
            // checks.
            game.Do("slide MapLv/PanelSetting/SliderMusic 0.3", "slide MapLv/PanelSetting/SliderSound 0.6");
            Assert.Equal(0.3f, ManagerSound.Instance.Backgound.volume, 3);
            game.Do("click MapLv/PanelSetting/BtnBack", "wait 0.2");
            Assert.False(game.Active("MapLv/PanelSetting"));

            // After a restart both volumes come back from the saved settings, and so do the slider
            // positions in the reopened panel.
            game.Start();
            Assert.Equal(0.3f, ManagerSound.Instance.MusicVolume, 3);
            Assert.Equal(0.6f, ManagerSound.Instance.SoundVolume, 3);
            game.ToMapScreen();
            game.Do("click MapLv/UI/BtnSetting", "wait 0.6");
            Assert.Equal(0.3f, game.Find("MapLv/PanelSetting/SliderMusic").GetComponent<Slider>().value, 3);
            Assert.Equal(0.6f, game.Find("MapLv/PanelSetting/SliderSound").GetComponent<Slider>().value, 3);
        }
    }

    [Fact]
    public void ABoughtAndEquippedWeaponIsThrownInALevel()
    {
        using (var game = AtMapScreen(500))
        {
            Buy(game, "Weapons/Weapon1");
            // Weapon1 costs 300, taking 500 to 200. Owning it sets weapon1, and Use stores 1 as
            // the equipped weapon.
            Assert.Equal(200, ObscuredPrefs.GetInt("coin"));
            Assert.True(ObscuredPrefs.GetBool("weapon1"));
            game.Do("click MapLv/PanelShop/PopupShop/Box/BtnUse", "wait 0.5");
            Assert.Equal(1, ObscuredPrefs.GetInt("weapon"));
            game.Do("click MapLv/PanelShop/BtnBack", "wait 0.2");

            game.PlayLevel(1);
            game.RunTo(game.Find("Map/Item/WeaponItem").transform.position.x);
            game.Do("wait 0.5", "button Fire1");
            // The thrown weapon's sprite name confirms that the equipped weapon is the one used in
            // play.
            Assert.Equal("weapon1", Object.FindObjectOfType<Wepon>().GetComponent<SpriteRenderer>().sprite.name);
        }
    }

    [Fact]
    public void TooFewCoinsLeadToTheStoreWhichAnswersUnpaid()
    {
        using (var game = AtMapScreen(100))
        {
            // 100 coins cannot buy Weapon2, so it stays unowned and the buy-coin panel opens
            // instead.
            Buy(game, "Weapons/Weapon2");
            Assert.False(ObscuredPrefs.GetBool("weapon2"));
            Assert.True(game.Active("MapLv/PanelBuyCoin"));
            game.Do("click MapLv/PanelBuyCoin/BtnYes", "wait 0.3");
            Assert.True(game.Active("MapLv/PanelInapp"));
            // Pressing the store buttons changes nothing here: coins stay at 100 and NoAds stays
            // off.
            game.Do("click MapLv/PanelInapp/coin_pack_1", "wait 0.5", "click MapLv/PanelInapp/remove_ads", "wait 0.5");
            Assert.Equal(100, ObscuredPrefs.GetInt("coin"));
            Assert.False(ObscuredPrefs.GetBool("NoAds"));

            // Completing the coin pack adds 500, taking 100 to 600, and the panel's coin text
            // follows.
            game.Find("MapLv/PanelInapp/coin_pack_1").GetComponent<IAPButton>().CompletePurchaseForTest();
            Assert.Equal(600, ObscuredPrefs.GetInt("coin"));
            Assert.Equal("600", game.Find("MapLv/PanelInapp/Coin").GetComponent<Text>().text);
        }
    }

    [Fact]
    public void ABoughtRemoveAdsStopsTheAdsAndIsBackedUp()
    {
        using (var game = AtMapScreen(0))
        {
            // Logging in first gives the purchase a user to back up to, and BtnMoreCoin opens the
            // store.
            game.Do("click MapLv/BtnFacebook", "wait 0.3", "click MapLv/UI/BtnMoreCoin", "wait 0.3");
            // A subscription purchase sets NoAds, disables its own button and stores remove_ads in
            // the user's backup.
            game.Find("MapLv/PanelInapp/remove_ads").GetComponent<IAPButton>().CompletePurchaseForTest(ProductType.Subscription);
            Assert.True(ObscuredPrefs.GetBool("NoAds"));
            Assert.False(game.Find("MapLv/PanelInapp/remove_ads").GetComponent<Button>().interactable);
            Assert.Contains("remove_ads", GameBackupServer.Download(FB.StandInUserId));

            // With NoAds set, full-screen and banner requests leave both offline ad views hidden.
            ManagerAds.Instance.ShowFull();
            ManagerAds.Instance.ShowBanner();
            game.Do("wait 0.5");
            Assert.False(game.Active("ManagerAds/OffineAds(Clone)/FullHorizontal"));
            Assert.False(game.Active("ManagerAds/OffineAds(Clone)/BannerHorizontal"));
        }
    }

    [Fact]
    public void AfterALoginTheBackupBringsBackWhatThePrefsLost()
    {
        using (var game = AtMapScreen(1000))
        {
            game.Do("click MapLv/BtnFacebook", "wait 0.3");
            Assert.True(FB.IsLoggedIn);
            Buy(game, "Outfits/Outfit1");
            Assert.True(ObscuredPrefs.GetBool("skin1"));

            // DeleteAll wipes every PlayerPrefs key and skin1 goes with it, so ObscuredPrefs keeps
            // its values in PlayerPrefs.
            PlayerPrefs.DeleteAll();
            Assert.False(ObscuredPrefs.GetBool("skin1"));
            // The button toggles: the first press logs out, and the second logs in again and
            // restores skin1 from the backup. skin2 was never bought and stays false.
            game.Do("click MapLv/BtnFacebook", "wait 0.3");
            Assert.False(FB.IsLoggedIn);
            game.Do("click MapLv/BtnFacebook", "wait 0.3");
            Assert.True(ObscuredPrefs.GetBool("skin1"));
            Assert.False(ObscuredPrefs.GetBool("skin2"));
        }
    }

    [Fact]
    public void WithoutALoginAPurchaseOffersTheLoginPopupWhoseButtonLogsIn()
    {
        using (var game = AtMapScreen(1000))
        {
            // Buying while logged out opens the login popup. Logging in from it closes the popup
            // and backs up weapon1.
            Buy(game, "Weapons/Weapon1");
            Assert.True(game.Active("MapLv/GameBackup/FacebookLoginPopup"));
            game.Do("click MapLv/GameBackup/FacebookLoginPopup/BtnLogin", "wait 0.3");
            Assert.True(FB.IsLoggedIn);
            Assert.False(game.Active("MapLv/GameBackup/FacebookLoginPopup"));
            Assert.Contains("weapon1", GameBackupServer.Download(FB.StandInUserId));
        }
    }

    [Fact]
    public void TheLoginPopupClosesAfterALoginThatWaitedForTheSdk()
    {
        using (var game = AtMapScreen(1000))
        {
            Buy(game, "Weapons/Weapon1");
            // As on a device whose SDK is still starting when the button is pressed.
            typeof(FB).GetProperty(nameof(FB.IsInitialized)).SetValue(null, false);
            // IsInitialized is static, hence the null target. Forced false, it makes the login
            // wait for initialization, which must still end logged in with the popup closed.
            game.Do("click MapLv/GameBackup/FacebookLoginPopup/BtnLogin", "wait 0.3");
            Assert.True(FB.IsLoggedIn);
            Assert.False(game.Active("MapLv/GameBackup/FacebookLoginPopup"));
        }
    }

    [Fact]
    public void ADoneQuestPaysItsRewardOnceAndStaysClaimed()
    {
        using (var game = AtMapScreen(0))
        {
            game.Do("click MapLv/UI/BtnQuest", "wait 1");
            Transform rows = game.Find("MapLv/PanelQuest/Content").transform;
            // A fresh save lists four quests. The first asks for 100 coins, shows 0/100 and is not
            // yet claimable.
            Assert.Equal(4, rows.childCount);
            Assert.Equal("Collect 100 coins", rows.GetChild(0).Find("Info").GetComponent<Text>().text);
            Assert.Equal("0/100", rows.GetChild(0).Find("Bar/Progress").GetComponent<Text>().text);
            Assert.False(rows.GetChild(0).Find("BtnClaim").GetComponent<Button>().interactable);

            // Reaching 120 coins completes the first quest, and within 0.5 s a toast names it.
            ObscuredPrefs.SetInt("coin", 120);
            game.Do("wait 0.5");
            Assert.Equal("Collect 100 coins", game.Find("MapLv/Messages/Toast/Text").GetComponent<Text>().text);
            game.Do("click MapLv/PanelQuest/Content/Quest(Clone)/BtnClaim", "wait 1");
            // Claiming pays 50 once, taking 120 to 170, and hides the row. Exit then shrinks the
            // panel to zero scale.
            Assert.Equal(170, ObscuredPrefs.GetInt("coin"));
            Assert.False(rows.GetChild(0).gameObject.activeSelf);
            game.Do("click MapLv/PanelQuest/BtnExit", "wait 0.3");
            Assert.Equal(Vector3.zero, game.Find("MapLv/PanelQuest").transform.localScale);

            // After a restart the claimed quest is gone: three rows, with the 500-coin quest
            // first, and coins still at 170.
            game.Start();
            game.ToMapScreen();
            game.Do("click MapLv/UI/BtnQuest", "wait 1");
            rows = game.Find("MapLv/PanelQuest/Content").transform;
            Assert.Equal(3, rows.childCount);
            Assert.Equal("Collect 500 coins", rows.GetChild(0).Find("Info").GetComponent<Text>().text);
            Assert.Equal(170, ObscuredPrefs.GetInt("coin"));
        }
    }

    [Fact]
    public void ABoughtItemShowsTheBoughtButtonAndAPreviewAgainRunsItsWholeThrow()
    {
        using (var game = AtMapScreen(1000))
        {
            Buy(game, "Weapons/Weapon1");
            Image buy = game.Find("MapLv/PanelShop/PopupShop/Box/BtnBuy").GetComponent<Image>();
            Assert.Equal("bought", buy.sprite.name);
            // Choosing an unowned outfit shows buy again, and buying it turns the same image to
            // bought.
            game.Do("click MapLv/PanelShop/BtnOutfits", "click MapLv/PanelShop/Outfits/Outfit1", "wait 0.5");
            Assert.Equal("buy", buy.sprite.name);
            game.Do("click MapLv/PanelShop/PopupShop/Box/BtnBuy", "wait 0.5");
            Assert.True(ObscuredPrefs.GetBool("skin1"));
            Assert.Equal("bought", buy.sprite.name);

            game.Do("click MapLv/PanelShop/BtnWeapons", "click MapLv/PanelShop/Weapons/Weapon1", "wait 0.5");
            var player = game.Find("MapLv/PanelShop/BgPlayer/Player").GetComponent<SkeletonAnimation>();
            // The second throw's 1.6 s run outlasts the first one's, which no longer ends it.
            game.Do("click MapLv/PanelShop/PopupShop/Box/BtnPreview", "wait 0.3", "click MapLv/PanelShop/PopupShop/Box/BtnPreview", "wait 1.45");
            Assert.Equal("atk", player.AnimationName);
            game.Do("wait 0.3");
            Assert.Equal("di chuyen", player.AnimationName);
        }
    }

    [Fact]
    public void ADoneCoinQuestStaysClaimableWithMoreCoinsAfterALevel()
    {
        using (var game = AtMapScreen(0))
        {
            game.Do("click MapLv/UI/BtnQuest", "wait 1");
            // 120 coins complete the 100-coin quest while the panel is open, and the quest is left
            // unclaimed.
            ObscuredPrefs.SetInt("coin", 120);
            game.Do("wait 0.5", "click MapLv/PanelQuest/BtnExit", "wait 0.3");
            game.PlayLevel(1);
            game.Do("click GamePlay/HUD/UI/BtnPause", "wait 0.2", "click GamePlay/HUD/PanelPause/BtnMap", "wait 0.5");
            game.Do("click MapLv/UI/BtnQuest", "wait 1");
            Transform row = game.Find("MapLv/PanelQuest/Content").transform.GetChild(0);
            Assert.Equal("Collect 100 coins", row.Find("Info").GetComponent<Text>().text);
            // Progress is checked against whatever balance the level left, and the claim still
            // adds exactly 50.
            int coins = ObscuredPrefs.GetInt("coin");
            Assert.Equal(coins + "/100", row.Find("Bar/Progress").GetComponent<Text>().text);
            Assert.True(row.Find("BtnClaim").GetComponent<Button>().interactable);
            game.Do("click MapLv/PanelQuest/Content/Quest(Clone)/BtnClaim", "wait 1");
            Assert.Equal(coins + 50, ObscuredPrefs.GetInt("coin"));
        }
    }
}
