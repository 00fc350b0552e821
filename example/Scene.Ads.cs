/*
 * Builds the ad objects. ManagerAds gets its own scene object with AdMob video turned off.
 * MoreGame, GAv4 and OffineAds are built and registered as prefabs under those names. OffineAds
 * gets a background plus two banners and two full-screen views, one of each per orientation. Each
 * view's install button, and the full views' close button, are wired to the view's own handler
 * with persistent listeners.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// ManagerAds on its own object, and the prefabs that its Init instantiates: MoreGame, GAv4 and
// OffineAds (the offline banner and full-screen ads).
public static partial class Scene
{
    static void Ads()
    {
        GameObject go = Go("ManagerAds", null);
        ManagerAds ads = go.AddComponent<ManagerAds>();
        ads.UseAdmobVideo = false;

        GameObject more = Ui("MoreGame", null);
        MoreGame moreGame = more.AddComponent<MoreGame>();
        // Two slots are built, Game1 and Game2, each with a Name label and a MoreGameItem. They
        // become the Moregames array in that order.
        moreGame.Moregames = Enumerable.Range(1, 2).Select(n =>
        {
            GameObject slot = Ui("Game" + n, more.transform);
            Label("Name", slot.transform);
            return slot.AddComponent<MoreGameItem>();
        }).ToArray();
        Prefab("MoreGame", more);

        // Prefab returns the object it registers, so the analytics component is added to the
        // registered object.
        Prefab("GAv4", Go("GAv4", null)).AddComponent<GoogleAnalyticsV4>();

        GameObject offline = Ui("OffineAds", null);
        ((RectTransform)offline.transform).sizeDelta = new Vector2(1280, 720);
        offline.AddComponent<CanvasScaler>();
        OfflineAds offlineAds = offline.AddComponent<OfflineAds>();
        offlineAds.Background = Img("Background", offline.transform, "banner_background", false).gameObject;
        // Index 0 is the horizontal banner and index 1 the vertical one. The full-screen views
        // below follow the same order.
        offlineAds.Banners = new[] { "BannerHorizontal", "BannerVertical" }.Select(name =>
        {
            GameObject b = Ui(name, offline.transform, false);
            ((RectTransform)b.transform).sizeDelta = new Vector2(1280, 100);
            OfflineBanner banner = b.AddComponent<OfflineBanner>();
            banner.ScrollImg = Img("Scroll", b.transform);
            banner.ImgRectTransform = (RectTransform)banner.ScrollImg.transform;
            // The scroll image is 1280x400 inside a banner 100 high.
            banner.ImgRectTransform.sizeDelta = new Vector2(1280, 400);
            banner.IconImg = Img("Icon", b.transform);
            banner.TextGameName = Label("Name", b.transform);
            // A persistent listener is kept with the button's event, as one set in the inspector
            // would be, rather than added at run time.
            Btn("BtnInstall", b.transform).onClick.AddPersistentListener(banner.OnButtonInstallClicked);
            return banner;
        }).ToArray();
        offlineAds.Fulls = new[] { "FullHorizontal", "FullVertical" }.Select(name =>
        {
            GameObject f = Ui(name, offline.transform, false);
            OffineFull full = f.AddComponent<OffineFull>();
            full.ScrollImg = Img("Scroll", f.transform);
            full.ImgRectTransform = (RectTransform)full.ScrollImg.transform;
            full.IconImg = Img("Icon", f.transform);
            full.TextGameName = Label("Name", f.transform);
            Btn("BtnInstall", f.transform).onClick.AddPersistentListener(full.OnButtonInstallClicked);
            Btn("BtnClose", f.transform).onClick.AddPersistentListener(full.ButtonCloseClick);
            return full;
        }).ToArray();
        Prefab("OffineAds", offline);
    }
}
