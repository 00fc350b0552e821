/*
 * Builds the Home tab and the map screen with all its panels. Home is a HomeManager with a title
 * skeleton. MapLv puts a MapLvManager on a UI root 100 units along x, then builds the top bar, the
 * world buttons, the level map and each panel. The settings panel is built before the shop,
 * because the shop and the level map keep a reference to it. Three static tables drive the shop's
 * weapon and outfit items and the in-app purchase buttons. Panel roots are mostly built with a
 * false flag, and the quest row becomes a prefab of its own.
 */
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

// The Home tab and the map screen (MapLv) with its panels: settings, shop, in-app purchase, the
// buy-coin dialog, quests, intro, the Facebook backup popup and the message toast.
public static partial class Scene
{
    /// <summary>
    /// Each id matches its index in the table. The first weapon costs 0.
    /// </summary>
    static readonly (int id, string name, int price)[] Weapons = { (0, "Bone", 0), (1, "Axe", 300), (2, "Star", 800), (3, "Plasma", 1500) };
    static readonly (int id, string name, string skin, int price)[] Skins = { (0, "Astro", "Astro", 0), (1, "Ninja", "Ninja", 400), (2, "Robot", "Robot", 900), (3, "Gold", "Gold", 2000) };
    /// <summary>
    /// The "remove_ads" product gives 0 coins, which InappPanel labels "Remove ads" instead of a
    /// coin count.
    /// </summary>
    static readonly (string product, int coins)[] CoinPacks = { ("coin_pack_1", 500), ("coin_pack_2", 2000), ("coin_pack_3", 5000), ("remove_ads", 0) };

    static HomeManager Home()
    {
        GameObject go = Go("Home", null);
        HomeManager home = go.AddComponent<HomeManager>();
        home.skAni = Skeleton(Go("Title", go.transform), Data("home", "in:1.5", "stand"));
        return home;
    }

    static MapLvManager MapLv()
    {
        GameObject go = Ui("MapLv", null);
        // Offsets the map screen 100 units along x from Home's origin.
        go.transform.position = new Vector3(100, 0, 0);
        MapLvManager map = go.AddComponent<MapLvManager>();
        map.goUI = Ui("UI", go.transform);
        map.txtCoin = Label("Coin", map.goUI.transform);
        map.txtTitle = Label("Title", map.goUI.transform, "Select level");
        map.btnMoreCoin = Btn("BtnMoreCoin", map.goUI.transform);
        map.btnQuest = Btn("BtnQuest", map.goUI.transform);
        map.skAniButtonQuest = Skeleton(Go("QuestIcon", map.btnQuest.transform), Data("quest", "stand", "press:0.3"), "stand");
        map.bg = Img("Bg", go.transform);
        map.trnLevel = go.transform;
        // World buttons that MapLvManager.OnPointerClick reads by name through a raycast.
        int i = 0;
        foreach (string name in new[] { "BtnSetting", "BtnBack", "BtnShop" })
        {
            GameObject b = Body(name, map.goUI.transform, "Untagged", "UI", new Vector2(1, 1), false);
            // The post-increment spaces the buttons 2 apart. BtnSetting lands at x -6, BtnBack at
            // -4 and BtnShop at -2, all at y 4.
            b.transform.localPosition = new Vector3(-6 + 2 * i++, 4, 0);
        }

        // The level map is built first. It receives the settings and shop panels once those exist
        // below.
        MapLevelManager levels = LevelMap(go.transform);
        map.panelSetting = SettingPanel(go.transform).gameObject;
        // The settings panel is passed in so the shop's setting button reaches the same object the
        // map holds.
        map.panelShop = ShopPanel(go.transform, map.panelSetting).gameObject;
        map.panelInapp = InappPanel(go.transform).gameObject;
        levels.panelSetting = map.panelSetting;
        levels.panelShop = map.panelShop;

        GameObject buy = Ui("PanelBuyCoin", go.transform, false);
        Label("Text", buy.transform, "Not enough coins. Buy more?");
        map.btnYes = Btn("BtnYes", buy.transform);
        map.btnNo1 = Btn("BtnNo", buy.transform);
        // Both BtnNo and BtnClose are kept as separate ways to decline the purchase.
        map.btnNo2 = Btn("BtnClose", buy.transform);
        map.panelBuyCoin = buy;

        QuestPanel(go.transform);
        IntroPanel(go.transform);
        BackupAndMessages(go.transform);
        return map;
    }

    static MapLevelManager LevelMap(Transform parent)
    {
        GameObject go = Ui("LevelMap", parent);
        MapLevelManager m = go.AddComponent<MapLevelManager>();
        // Index 0 is the empty star sprite and index 1 the full one.
        m.StarSprites = new[] { Sprite.Placeholder("level_star_empty"), Sprite.Placeholder("level_star_full") };
        m.BgSprite = Enumerable.Range(1, 4).Select(n => Sprite.Placeholder("map_bg" + n)).ToArray();
        m.ImgBg = Img("MapBg", go.transform);
        m.posBg = new[] { Vector3.zero, new Vector3(0, 1), new Vector3(0, 2), new Vector3(0, 3) };
        // There are four map titles, matching the four backgrounds, four positions and four
        // skeleton data assets.
        m.tileMaps = new[] { "Mutant Planet", "Acid Desert", "Frost Bite", "Coming Soon" };
        m.txtTile = Label("MapTitle", go.transform);
        m.DataSke = Enumerable.Range(1, 4).Select(n => Data("levelmap" + n, "stand", "level stage in", "level hide")).ToArray();
        m.ButtonNext = Btn("BtnNext", go.transform).gameObject;
        m.ButtonPre = Btn("BtnPrev", go.transform).gameObject;

        Transform levels = Ui("Levels2", go.transform).transform;
        m.LevelItems = new List<LevelItemUI>();
        // Builds 13 level items. Level is 0-based while the label shows i + 1, so item 12 is the
        // boss level, labelled 13.
        for (int i = 0; i < 13; i++)
        {
            GameObject item = Ui("Level" + (i + 1), levels);
            item.AddComponent<Image>();
            item.AddComponent<Button>();
            LevelItemUI ui = item.AddComponent<LevelItemUI>();
            ui.Level = i;
            ui.IsLevelBoss = i == 12;
            // The boss level's skeleton sits on a child named Boss. Every other level puts it on
            // the item itself.
            ui.skAni = ui.IsLevelBoss ? Ui("Boss", item.transform).AddComponent<SkeletonGraphic>() : item.AddComponent<SkeletonGraphic>();
            ui.StarsUi = new List<Image>();
            // Three star images per level, star1 to star3.
            for (int s = 1; s <= 3; s++)
            {
                ui.StarsUi.Add(Img("star" + s, item.transform, null, false));
            }
            Label("Number", item.transform, (i + 1).ToString());
            m.LevelItems.Add(ui);
        }
        Transform bosses = Ui("Bosses", levels).transform;
        m.Boss = Enumerable.Range(1, 3).Select(n => Img("Boss" + n, bosses, "boss" + n, false).gameObject).ToList();

        Transform positions = Ui("ListPos", go.transform).transform;
        m.LevelItemUiPos = new List<ListLevelPos>();
        for (int map = 0; map < 4; map++)
        {
            ListLevelPos pos = Ui("Map" + (map + 1), positions).AddComponent<ListLevelPos>();
            // Positions alternate up and down and sink 0.1 per map. For example, map 2 and level
            // index 3 give (-6 + 3, 1.5 - 0.2) = (-3, 1.3).
            pos.Pos = Enumerable.Range(0, 13).Select(i => new Vector3(-6f + i, (i % 2) * 1.5f - map * 0.1f, 0)).ToList();
            m.LevelItemUiPos.Add(pos);
        }
        return m;
    }

    static PanelSetting SettingPanel(Transform parent)
    {
        GameObject go = Ui("PanelSetting", parent, false);
        PanelSetting panel = go.AddComponent<PanelSetting>();
        // The slider's new value v is not passed on. The panel's handler is called with no
        // argument.
        panel.sliderMusic = Slide("SliderMusic", go.transform, v => panel.ChangeMusic());
        panel.sliderSound = Slide("SliderSound", go.transform, v => panel.ChangeSound());
        panel.btnBack = Btn("BtnBack", go.transform);
        return panel;
    }

    static PanelShop ShopPanel(Transform parent, GameObject panelSetting)
    {
        GameObject go = Ui("PanelShop", parent);
        PanelShop shop = go.AddComponent<PanelShop>();
        shop.btnWepon = Btn("BtnWeapons", go.transform);
        shop.btnOutfix = Btn("BtnOutfits", go.transform);
        shop.btnMoreCoin = Btn("BtnMoreCoin", go.transform);
        shop.btnBack = Btn("BtnBack", go.transform);
        shop.btnRank = Btn("BtnRank", go.transform);
        shop.btnSetting = Btn("BtnSetting", go.transform);
        shop.panelSetting = panelSetting;
        shop.bgPlayer = Ui("BgPlayer", go.transform).transform;
        // The shop's preview figure uses the player's skeleton data, starting on "di chuyen".
        shop.skAni = Skeleton(Go("Player", shop.bgPlayer), PlayerData(), "di chuyen");
        shop.trnWepon = Ui("WeaponPoint", shop.bgPlayer).transform;
        shop.goWepon = Img("Weapon", shop.bgPlayer);
        shop.txtName = Label("Name", go.transform);
        shop.txtCoin = Label("Coin", go.transform);
        shop.txtWepon = Label("TabWeapons", shop.btnWepon.transform, "Weapons");
        shop.txtOutfix = Label("TabOutfits", shop.btnOutfix.transform, "Outfits");
        shop.wepon = Ui("Weapons", go.transform);
        // Each weapon becomes a button named "Weapon" plus its id, with name, price and a
        // description such as "Throws a bone".
        foreach (var w in Weapons)
        {
            Button b = Btn("Weapon" + w.id, shop.wepon.transform);
            ItemWeapon item = b.gameObject.AddComponent<ItemWeapon>();
            item.idWeapon = w.id;
            item.nameWeapon = w.name;
            item.price = w.price;
            item.Mota = "Throws a " + w.name.ToLower();
            // Reads the Image on the button's object for the item's picture.
            item.img = b.GetComponent<Image>();
            item.txtName = Label("Name", b.transform);
            item.txtPrice = Label("Price", b.transform);
        }
        // The outfits list is built with the false flag, unlike the weapons list above.
        shop.outfix = Ui("Outfits", go.transform, false);
        foreach (var s in Skins)
        {
            Button b = Btn("Outfit" + s.id, shop.outfix.transform);
            ItemOutfix item = b.gameObject.AddComponent<ItemOutfix>();
            item.idSkin = s.id;
            item.nameSkin = s.name;
            item.skinSpine = s.skin;
            item.price = s.price;
            item.Mota = s.name + " outfit";
            item.img = b.GetComponent<Image>();
            item.txtName = Label("Name", b.transform);
            item.txtPrice = Label("Price", b.transform);
        }

        GameObject popup = Ui("PopupShop", go.transform);
        PopupShop p = popup.AddComponent<PopupShop>();
        Transform box = Ui("Box", popup.transform).transform;
        // Index 0 of each pair is the buy or equip sprite, and index 1 the bought or equipped one.
        p.spriteBuy = new[] { Sprite.Placeholder("buy"), Sprite.Placeholder("bought") };
        p.spriteEquip = new[] { Sprite.Placeholder("equip"), Sprite.Placeholder("equipped") };
        p.btnBuy = Btn("BtnBuy", box);
        p.btnEquip = Btn("BtnUse", box);
        p.btnPriview = Btn("BtnPreview", box);
        p.btnExit = Btn("BtnExit", box);
        p.txtItemName = Label("Name", box);
        p.txtMota = Label("Description", box);
        p.txtPrice = Label("Price", box);
        return shop;
    }

    static PanelInap InappPanel(Transform parent)
    {
        GameObject go = Ui("PanelInapp", parent, false);
        PanelInap panel = go.AddComponent<PanelInap>();
        panel.txtCoin = Label("Coin", go.transform);
        panel.btnCancel = Btn("BtnCancel", go.transform);
        // Each pack's button is named after its product id, which is also the IAPButton's product
        // id.
        foreach (var pack in CoinPacks)
        {
            Button b = Btn(pack.product, go.transform);
            IAPButton iap = b.gameObject.AddComponent<IAPButton>();
            iap.productId = pack.product;
            ItemInap item = b.gameObject.AddComponent<ItemInap>();
            item.CoinValue = pack.coins;
            Label("Text", b.transform, pack.coins > 0 ? pack.coins + " coins" : "Remove ads");
        }
        return panel;
    }

    static void QuestPanel(Transform parent)
    {
        GameObject go = Ui("PanelQuest", parent, false);
        LoadData quests = go.AddComponent<LoadData>();
        quests.txtCoin = Label("Coin", go.transform);
        quests.btnExit = Btn("BtnExit", go.transform);
        quests.content = (RectTransform)Ui("Content", go.transform).transform;

        // The row is built with no parent, registered as "Prefabs/UI/Quest", and LoadData keeps
        // the ItemQuest on the registered object.
        GameObject row = Ui("Quest", null);
        ItemQuest item = row.AddComponent<ItemQuest>();
        item.txtInfo = Label("Info", row.transform);
        item.txtCoin = Label("Reward", row.transform);
        item.imgAvatar = Img("Avatar", row.transform, "quest");
        Transform bar = Ui("Bar", row.transform).transform;
        item.imgProgress = Img("Fill", bar);
        item.txtProgress = Label("Progress", bar);
        item.btnDone = Btn("BtnClaim", row.transform);
        quests.prefabQuest = Prefab("Prefabs/UI/Quest", row).GetComponent<ItemQuest>();
    }

    static void IntroPanel(Transform parent)
    {
        GameObject go = Ui("Intro", parent, false);
        // A black backdrop sits behind the story pages.
        go.AddComponent<Image>().color = Color.black;
        Intro intro = go.AddComponent<Intro>();
        intro.spriteIntro = Enumerable.Range(1, 4).Select(n =>
        {
            Image page = Img("Story" + n, go.transform, "story" + n);
            // Each story page starts with alpha 0, fully transparent.
            page.color = new Color(1, 1, 1, 0);
            return page;
        }).ToArray();
        intro.btnSkip = Btn("BtnSkip", go.transform);
    }

    static void BackupAndMessages(Transform parent)
    {
        GameObject backup = Go("GameBackup", parent);
        GameBackupController controller = backup.AddComponent<GameBackupController>();
        GameObject popup = Ui("FacebookLoginPopup", backup.transform);
        FacebookLoginPopup login = popup.AddComponent<FacebookLoginPopup>();
        login.btnLogin = Btn("BtnLogin", popup.transform);
        login.btnClose = Btn("BtnClose", popup.transform);
        login.txtLogin = Label("Text", login.btnLogin.transform, "Login");
        // The login popup is hidden once it is built and wired to the controller.
        popup.SetActive(false);
        controller.FacebookLoginPopup = login;
        // The map screen's Facebook button logs in, or out when signed in, and its more-games button shows the
        // studio's other games (inspector events).
        Btn("BtnFacebook", parent, () => FacebookController.Instance.OnButtonLoginClick());
        Btn("BtnMoreGames", parent, () => ManagerAds.Instance.ShowMoregamne());

        GameObject messages = Ui("Messages", parent);
        SKMessages toast = messages.AddComponent<SKMessages>();
        // The toast keeps its panel and text label for SKMessages to show.
        toast.panel = Ui("Toast", messages.transform);
        toast.txtMessage = Label("Text", toast.panel.transform);
    }
}
