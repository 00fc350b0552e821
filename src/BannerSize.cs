/// <summary>
/// Banner sizes offered by the ads kit; GoogleAds maps each to an AdSize.
/// </summary>
public enum BannerSize
{
    Banner,
    IABBanner,
    Leaderboard,
    MediumRectangle,
    SmartBanner
}
